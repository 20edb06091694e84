/*
 * Builds and refreshes the skills menu. Init creates one SkillItem row per skill, using the loop
 * index as the skill id, and Show refreshes every row and the cash label. While the menu is open
 * it listens for soft-currency changes so buttons and cash track the balance. Close removes those
 * handlers, so Show and Close must be called in pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkillItemsController : MenuObject
{
	public static SkillItemsController instance;
	List<SkillItem> skills;
	public GameObject skillItemPrefab;
	public AscendPaneController	ascendPane;
	public ScrollRect ScrollView;
	public VerticalLayoutGroup	verticalLayoutGroup;
	public TextManager cash;
	public SkillInfoPane skillInfo;
	public AscendButtonController	ascendButton;

	public override void Show()
	{
		base.Show();
		RefreshButtons();
		RefreshSoftValue();
		RefreshSkills();
		ascendButton.Refresh();

		// Every Show adds both handlers again, so two Shows without a Close make them run twice
		// per change.
		PlayerAmountController.Instance.SoftAction += RefreshButtons;
		PlayerAmountController.Instance.SoftAction += RefreshSoftValue;
	}

	void Awake()
	{
		instance = this;
		skills = new List<SkillItem>();
	}

	public override void Close()
	{
		base.Close();
		PlayerAmountController.Instance.SoftAction -= RefreshButtons;
		PlayerAmountController.Instance.SoftAction -= RefreshSoftValue;
	}

	public void Init()
	{
		for (int i = 0; i < SkillsDataContainer.Instance.GetSkillsCount(); i++)
		{
			var item = Instantiate(skillItemPrefab);
			var itemRec = item.GetComponent<RectTransform>();
			itemRec.SetParent(verticalLayoutGroup.transform);

			// SetParent keeps the world transform by default, which can leave a local scale other
			// than one, so the scale is reset here.
			item.transform.localScale = new Vector3(1,1,1);

			SkillItem script = item.GetComponent<SkillItem>();
			script.Init(i);
			script.skillInfo = skillInfo;
			skills.Add(script);
		}
		RefreshSoftValue();
		RefreshButtons();
	}

	public SkillItem GetSkillItem(int index)
	{
		// Rows were added in skill order, so the index equals the skill id.
		return skills[index];
	}

	public void RefreshSoftValue()
	{
		cash.SetText("{0}  " + PlayerAmountController.Instance.SoftAmount.GetAmount(), IconIndex.Cash);
	}

	public void RefreshButtons()
	{
		for (int i = 0; i < skills.Count; i++)
		{
			skills[i].Refresh();
		}
	}

	public void RefreshSkills()
	{
		for (int i = 0; i < skills.Count; i++)
		{
			skills[i].UpdateValues();
		}
	}

	public void AscendReset(bool force = false)
	{
		ascendPane.Show(force);
	}
}
