/*
 * Runs the daily reward panel. Refresh numbers the list elements from day 1, marks days before
 * DailyManager's last daily as rewarded and copies the active day's icon and text into the header.
 * SetDaily chooses and highlights the active day. Show opens the panel only when a new daily is
 * available and the tutorial is not waiting for a turn. Close and the collect animation both undo
 * the blocks that Show applied. The collect path always unblocks the nitro and progress
 * animations, but Close does so only when the menu panel is not showing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DailyController : MonoBehaviour, IClose
{
	private int activeDaily;

	public DailyElement[] list;

	public Text dailyName;

	public Animation buttonAnim;

	public Image dailyImage;

	public Text dailyText;

	private int lastRefreshDaily = -1;

	private void Start()
	{
		Refresh();
		SetDaily();
	}

	public void Refresh()
	{
		for (int i = 0; i < this.list.Length; i++)
		{
			this.list[i].day = i + 1;
			this.list[i].Refresh();
			// For example, if GetLastDaily returns 3, elements 0 to 2 (days 1 to 3) are marked as
			// rewarded.
			if (i < DailyManager.Instance.GetLastDaily())
			{
				this.list[i].SetRewarded();
			}
		}
		// activeDaily comes from SetDaily; before SetDaily runs it is 0, so the first element is
		// used.
		this.dailyImage.sprite = this.list[this.activeDaily].icon.sprite;
		this.dailyText.text = this.list[this.activeDaily].rewardText.text;
	}

	public void Show()
	{
		if (TutorialController.GetStep() != TutorialStep.WaitForTurn && DailyManager.Instance.NewDaily())
		{
			Refresh();
			base.gameObject.SetActive(value: true);
			GUIController.instance.AddToBackQueue(base.gameObject);
			GameController.Instance.AddFullScreenWindow();
			NitroPanel.instance.animationBlock = true;
			ProgressBarController.instance.BlockAnimation = true;
			GUIController.instance.tournamentProgress.Hide();
			MenuPanel.instance.HideLockers();
		}
	}

	public void Close()
	{
		base.gameObject.SetActive(value: false);
		DailyManager.Instance.canShowDaily = false;
		GUIController.instance.tournamentProgress.Show();
		GUIController.instance.RemoveFromBakcQueue();
		// The daily button stays visible only while a daily can still be collected.
		if (!DailyManager.Instance.CanCollectDaily())
		{
			GUIController.instance.dailyButton.SetActive(value: false);
		}
		else
		{
			GUIController.instance.dailyButton.SetActive(value: true);
		}
		MenuPanel.instance.SetLockers();
		GameController.Instance.RemoveFullScreenWindow();
		if (!MenuPanel.instance.isShow)
		{
			NitroPanel.instance.animationBlock = false;
			ProgressBarController.instance.BlockAnimation = false;
		}
	}

	public void SetDaily()
	{
		// GetActiveDaily is 1-based. A result of 0 makes activeDaily -1, and the list is then left
		// as it is.
		this.activeDaily = DailyManager.Instance.GetActiveDaily() - 1;
		if (this.activeDaily >= 0)
		{
			this.list[this.activeDaily].SetActive();
			this.dailyImage.sprite = this.list[this.activeDaily].icon.sprite;
			this.dailyText.text = this.list[this.activeDaily].rewardText.text;
			this.list[this.activeDaily].GetComponent<Animation>().Play("Collect_content_anim");
		}
	}

	public void CollectDaily()
	{
		StartCoroutine("DailyAnim");
	}

	private IEnumerator DailyAnim()
	{
		// The reward is collected and its button hidden before the animation starts, so a second
		// tap during the animation finds nothing to collect.
		DailyManager.Instance.CollectDaily();
		GUIController.instance.dailyButton.SetActive(value: false);
		this.buttonAnim.Play();
		this.list[this.activeDaily].GetComponent<Animation>().Play("Collect_Press_content_anim");
		// The panel closes only once the press animation clip has finished playing.
		yield return new WaitForSeconds(this.list[this.activeDaily].GetComponent<Animation>().GetClip("Collect_Press_content_anim").length);
		base.gameObject.SetActive(value: false);
		NitroPanel.instance.animationBlock = false;
		ProgressBarController.instance.BlockAnimation = false;
		GUIController.instance.tournamentProgress.Show();
		GUIController.instance.RemoveFromBakcQueue();
		MenuPanel.instance.SetLockers();
		GameController.Instance.RemoveFullScreenWindow();
	}
}
