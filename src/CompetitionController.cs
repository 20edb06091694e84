/*
 * Runs the league list panel. Init builds twenty league entries from a template and then hides the
 * panel. Show blocks other panel animations, registers the panel with the back queue, refreshes
 * every league and slides the panel down to y 0 over 0.5 s. Close undoes these steps, slides the
 * panel up by the canvas height and uses the Hide coroutine to deactivate it once the slide ends.
 * NewLeagueAnimation plays the move from a finished league to the next one.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CompetitionController : MonoBehaviour, IGuiControl, IClose
{
	private List<LeagueController> leagueList;

	public Transform content;

	public GameObject template;

	private RectTransform rectTransform;

	private void Awake()
	{
		this.rectTransform = base.GetComponent<RectTransform>();
	}

	public void Init()
	{
		if (this.leagueList == null)
		{
			this.leagueList = new List<LeagueController>();
		}
		else
		{
			this.leagueList.Clear();
		}
		// Creates one entry per league, with indices 0 to 19.
		for (int i = 0; i < 20; i++)
		{
			GameObject entry = GameObject.Instantiate(this.template, this.content);
			entry.SetActive(value: true);
			LeagueController league = entry.GetComponent<LeagueController>();
			league.leagueIndex = i;
			league.Init();
			this.leagueList.Add(league);
		}
		// Entries are built while the panel is active, and the panel then stays hidden until Show.
		base.gameObject.SetActive(value: false);
	}

	public void OnHide()
	{
		MainCam.instance.EnableCamera();
		base.CancelInvoke("HideCam");
	}

	private void HideCam()
	{
		MainCam.instance.DisableCamera();
	}

	public void OnShow()
	{
		base.Invoke("HideCam", 0.6f);
	}

	public void Show()
	{
		OnShow();
		NitroPanel.instance.nitroParticle.SetActive(value: false);
		ProgressBarController.instance.cashSoft.gameObject.SetActive(value: false);
		ProgressBarController.instance.cashCollect.gameObject.SetActive(value: false);
		ProgressBarController.instance.BlockAnimation = true;
		NitroPanel.instance.animationBlock = true;
		GUIController.instance.AddToBackQueue(base.gameObject);
		base.gameObject.SetActive(value: true);
		RefreshList();
		GUIController.instance.tournamentProgress.Hide();
		// Killing tweens and stopping the pending Hide coroutine stops a Close still in progress
		// from deactivating the panel after it has been reopened.
		this.rectTransform.DOKill();
		base.StopCoroutine("Hide");
		this.rectTransform.DOLocalMoveY(0f, 0.5f);
		// Lockers are hidden only after 0.35 s of the 0.5 s slide.
		base.StartCoroutine("HideLockers");
		GameController.Instance.AddFullScreenWindow();
	}

	private IEnumerator HideLockers()
	{
		yield return new WaitForSeconds(0.35f);
		MenuPanel.instance.HideLockers();
	}

	public void NewLeagueAnimation(int finishedLeague)
	{
		StartCoroutine(NewLeagueCoro(finishedLeague));
	}

	private IEnumerator NewLeagueCoro(int finishedLeague)
	{
		yield return new WaitForSeconds(0.5f);
		// Runs only when the next league exists, which means finishedLeague is at most Count - 2.
		if (finishedLeague < this.leagueList.Count - 1)
		{
			// Example with finishedLeague 3: leagues 0 and 1 are dimmed and the list scrolls to
			// 900. League 2 gets its tenth tournament marked green and plays its deactivation.
			// League 3 then plays its activation and starts its first tournament's animation.
			for (int i = 0; i < finishedLeague - 1; i++)
			{
				this.leagueList[i].setAlphaToHalf();
			}
			// Scrolls 450 units per league so that the league being deactivated sits at the top.
			this.content.localPosition = new Vector3(0f, 450 * (finishedLeague - 1));
			this.leagueList[finishedLeague - 1].RefreshButton();
			this.leagueList[finishedLeague - 1].listController.setGreen(9);
			this.leagueList[finishedLeague - 1].currentProgressArrow.SetActive(value: false);
			this.leagueList[finishedLeague - 1].listController.tournamentsList[9].animation.Stop();
			this.leagueList[finishedLeague - 1].listController.tournamentsList[9].animHolder.SetActive(value: false);
			this.leagueList[finishedLeague - 1].leagueAnimations.Play("LeagueDeactivaion");
			this.leagueList[finishedLeague].leagueAnimations.Play("LeagueActivaion");
			this.leagueList[finishedLeague].listController.tournamentsList[0].animHolder.SetActive(value: true);
			this.leagueList[finishedLeague].listController.tournamentsList[0].animation.Play();
		}
	}

	public void Close()
	{
		OnHide();
		ProgressBarController.instance.BlockAnimation = false;
		NitroPanel.instance.animationBlock = false;
		GUIController.instance.RemoveFromBakcQueue();
		this.rectTransform.DOKill();
		// Slides the panel up by the full canvas height, which takes it off screen.
		this.rectTransform.DOLocalMoveY(GUIController.instance.mainCanvas.rect.height, 0.5f);
		StartCoroutine("Hide");
		NitroPanel.instance.nitroParticle.SetActive(value: true);
		MenuPanel.instance.SetLockers();
		GameController.Instance.RemoveFullScreenWindow();
	}

	private IEnumerator Hide()
	{
		yield return new WaitForSeconds(0.5f);
		base.gameObject.SetActive(value: false);
		GUIController.instance.tournamentProgress.Show();
	}

	private void RefreshList()
	{
		for (int i = 0; i < this.leagueList.Count; i++)
		{
			this.leagueList[i].Refresh();
		}
	}
}
