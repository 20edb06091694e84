/*
 * Builds and maintains the scrolling list of ascend rows and the field for hiring a new member.
 * Init creates one row per ascend from AscendManager and subscribes three refresh handlers to
 * PlayerAmountController.AscendAction, which OnDestroy removes again. The private list
 * ascendTeamMemberItems tracks the rows. Removal paths rebuild that list from the layout's
 * children, and the sell path rebuilds it one frame after the row is destroyed. New rows are added
 * either directly at the top of the list or through AddNewAscend, a staged reveal that blocks
 * scrolling until the player taps the row. Selling plays a clip on the row before destroying it,
 * with animActive true until the list is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class AscendTeamMemberItemsController : MenuObject
{
    /// <summary>
    /// Holds the controller that ran Awake most recently.
    /// </summary>
    public static AscendTeamMemberItemsController instance;

    public GameObject ascendTeamMemberItemPrefab;

    public GameObject hireNewMemberField;
    public GameObject scrollView;
    public VerticalLayoutGroup verticalLayoutGroup;

    public TextManager hireNewAscendMemberCost;
    public Image hireNewAscendMemberButtonImage;

    public InfoPopupController infoPopup;

    public TextManager ascendValue;

    public AudioSource buyNewCrewSound;

    public GameObject holder;
    public GameObject unlockFade;

    private bool canHireNew = true;

    public HireTheCrewCardsScript hireNewMemberAnim;
    /// <summary>
    /// Set true when a sell by id starts, and set back to false by SellAscendAnim once the list has
    /// been rebuilt.
    /// </summary>
    [HideInInspector] public bool animActive = false;

    /// <summary>
    /// The order depends on how a row was added: the AscendBase overload inserts at the front,
    /// while the id overload and AddNewAscend append. SellAscendAnim uses indices into this list.
    /// </summary>
    private List<AscendTeamMemberItem> ascendTeamMemberItems = new List<AscendTeamMemberItem>();

    /// <summary>
    /// Meant to run once, because each call creates another set of rows and subscribes the handlers
    /// again.
    /// </summary>
    public void Init()
    {
        List<AscendBase> ascends = AscendManager.GetAscends();
        for (int i = 0; i < ascends.Count; i++)
        {
            AddAscendTeamMemberItem(ascends[i]);
        }
        UpdateHireMemberField();
        // After this, any change to the ascend balance refreshes the balance text, every row's
        // cost state and the hire field.
        PlayerAmountController.Instance.AscendAction += RefreshAscendValue;
        PlayerAmountController.Instance.AscendAction += RefreshAscendMembers;
        PlayerAmountController.Instance.AscendAction += UpdateHireMemberField;
        RefreshAscendValue();
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Removes the same three handlers so the event does not call into a destroyed controller.
    /// </summary>
    private void OnDestroy()
    {
        PlayerAmountController.Instance.AscendAction -= RefreshAscendValue;
        PlayerAmountController.Instance.AscendAction -= RefreshAscendMembers;
        PlayerAmountController.Instance.AscendAction -= UpdateHireMemberField;
    }

    public void HireNewAscendMember()
    {
        if (AscendManager.CanBuyNewAscend())
        {
            // The result of BuyNewAscend goes straight to the hire animation, and only after
            // CanBuyNewAscend has allowed the purchase.
            hireNewMemberAnim.StartAnim(AscendManager.BuyNewAscend());
        }
    }

    IEnumerator WaitForHiringNewMember()
    {
        yield return new WaitForSeconds(1f);
        canHireNew = true;
    }

    /// <summary>
    /// Rebuilds the list in hierarchy order from the active rows under the layout group, because
    /// GetComponentsInChildren skips inactive objects by default. A row destroyed earlier in the
    /// same frame is still found here.
    /// </summary>
    void RefreshAscends()
    {
        ascendTeamMemberItems = new List<AscendTeamMemberItem>();
        AscendTeamMemberItem[] childList = verticalLayoutGroup.GetComponentsInChildren<AscendTeamMemberItem>();
        foreach (AscendTeamMemberItem child in childList)
        {
            ascendTeamMemberItems.Add(child);
        }
    }

    public void RefreshAscendValue()
    {
        // The literal "{0}" is kept ahead of two spaces and the balance, and passed to SetText
        // with the ascend icon index.
        ascendValue.SetText(string.Format("{0}  {1}", "{0}", PlayerAmountController.Instance.AscendAmount.GetAmount()), IconIndex.Ascend);
    }

    /// <summary>
    /// SetParent puts the row last under the layout, but the list inserts it at index 0, so for
    /// rows added this way the list order is the reverse of the on-screen order.
    /// </summary>
    public void AddAscendTeamMemberItem(AscendBase ascend)
    {
        GameObject ascendTeamMemberItemClone = Instantiate(ascendTeamMemberItemPrefab) as GameObject;
        ascendTeamMemberItemClone.SetActive(true);
        RectTransform rectTransform = ascendTeamMemberItemClone.GetComponent<RectTransform>();
        rectTransform.SetParent(verticalLayoutGroup.transform);
        // Resets the scale after reparenting so the row keeps its prefab size inside the layout.
        ascendTeamMemberItemClone.transform.localScale = new Vector3(1, 1, 1);
        AscendTeamMemberItem ascendTeamMemberItem = ascendTeamMemberItemClone.GetComponent<AscendTeamMemberItem>();
        ascendTeamMemberItem.Init(ascend);
        ascendTeamMemberItem.InfoPopup = infoPopup;
        ascendTeamMemberItems.Insert(0, ascendTeamMemberItem);
        UpdateHireMemberField();
    }

    /// <summary>
    /// Places the row at the top of the layout and turns off the reveal-only objects and the
    /// waiting flag, so it appears already unlocked; the new order is then saved.
    /// </summary>
    public void AddAscendTeamMemberItem(int id)
    {
        GameObject template = Instantiate(ascendTeamMemberItemPrefab) as GameObject;
        template.SetActive(true);

        AscendTeamMemberItem scendTeamMemberItem = template.GetComponent<AscendTeamMemberItem>();
        scendTeamMemberItem.Init(AscendManager.GetAscendBaseById(id));

        RectTransform _rectTransform = template.GetComponent<RectTransform>();
        _rectTransform.SetParent(verticalLayoutGroup.transform);
        template.transform.SetSiblingIndex(0);
        scendTeamMemberItem.textToUnlock.SetActive(false);
        scendTeamMemberItem.newMemberParticle.SetActive(false);
        scendTeamMemberItem.waitingForTap = false;
        scendTeamMemberItem.transform.localScale = Vector3.one;
        scendTeamMemberItem.InfoPopup = infoPopup;

        ascendTeamMemberItems.Add(scendTeamMemberItem);

        UpdateHireMemberField();
        AscendManager.SaveAscendOrder();
    }

    /// <summary>
    /// Shows a newly hired member as a locked row: the list cannot scroll, the background is
    /// blurred and faded, the texts are hidden, the wait sound loops and the portrait is black. The
    /// row is then moved to the top of the list and the coroutine waits for the reveal tap. Init
    /// runs after HideTexts and does not show the texts again, so they stay hidden.
    /// </summary>
    IEnumerator AddNewAscend(int id)
    {
        scrollView.GetComponent<ScrollRect>().enabled = false;

        GameObject temp = Instantiate(ascendTeamMemberItemPrefab) as GameObject;
        RectTransform _rectTransform = temp.GetComponent<RectTransform>();

        temp.transform.SetParent(holder.transform);
        temp.transform.localPosition = Vector3.zero;
        Animation itemAnimation = temp.GetComponent<Animation>();
        itemAnimation.Play("New_member_waiting_for_tap_anim");
        GameController.Instance.addBlurOnWindow();
        unlockFade.SetActive(true);
        temp.SetActive(true);
        AscendTeamMemberItem item = temp.GetComponent<AscendTeamMemberItem>();
        item.HideTexts();
        item.textToUnlock.SetActive(true);
        item.waitingForTap = true;
        item.audioSource.clip = item.waitSound;
        item.audioSource.loop = true;
        item.audioSource.Play();
        item.Init(AscendManager.GetAscendBaseById(id));
        item.teamMemberPortrait.color = Color.black;
        // Jumps to the top, then moves the scroll view down by 0, 20, …, 140 units across eight
        // frames before snapping it back to its start.
        scrollView.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        Vector3 scrollViewRect = scrollView.transform.localPosition;
        for (int i = 0; i < 141; i += 20)
        {
            scrollView.transform.localPosition = scrollViewRect - new Vector3(0, i, 0);
            yield return null;
        }
        scrollView.transform.localPosition = scrollViewRect;
        _rectTransform.SetParent(verticalLayoutGroup.transform);
        temp.transform.SetSiblingIndex(0);

        // Polls once per frame until the row's ShowPopup clears waitingForTap.
        while(item.waitingForTap)
        {
            yield return null;
        }

        item.textToUnlock.SetActive(false);
        unlockFade.SetActive(false);
        GameController.Instance.removeBlurOnWindow();
        item.ShowTexts();
        itemAnimation.Play("New_member");
        item.audioSource.Stop();
        item.audioSource.loop = false;
        item.audioSource.clip = item.newMember;
        item.audioSource.Play();
        item.teamMemberPortrait.color = Color.white;
        item.InfoPopup = infoPopup;

        // The row only joins the tracked list and scrolling only comes back after the reveal, and
        // the new order is then saved.
        ascendTeamMemberItems.Add(item);
        scrollView.GetComponent<ScrollRect>().enabled = true;
        UpdateHireMemberField();
        AscendManager.SaveAscendOrder();
    }

    /// <summary>
    /// Rows are matched by reference to the AscendBase. Because Destroy is deferred, RefreshAscends
    /// still picks up the destroyed row, so it is taken out of the rebuilt list again afterwards.
    /// If nothing matches, only the refresh and the hire field update run.
    /// </summary>
    public void RemoveAscendTeamMemberItem(AscendBase ascend)
    {
        int removeType = 0;
        bool found = false;
        foreach (AscendTeamMemberItem ascendTeamMemberItem in ascendTeamMemberItems)
        {
            if(ascendTeamMemberItem.ascendBase == ascend)
            {
                found = true;
                break;
            }
            removeType++;
        }
        AscendTeamMemberItem removedItem = null;
        if(found)
        {
            removedItem = ascendTeamMemberItems[removeType];
            ascendTeamMemberItems[removeType].Remove();
            ascendTeamMemberItems.Remove(ascendTeamMemberItems[removeType]);
        }
        RefreshAscends();
        if (removedItem != null)
        {
            ascendTeamMemberItems.Remove(removedItem);
        }
        UpdateHireMemberField();
    }

    /// <summary>
    /// Rows are matched by upgradeid, and the matching list index is passed to the sell coroutine.
    /// </summary>
    public void RemoveAscendTeamMemberItem(int id)
    {
        animActive = true;
        int removeType = 0;
        bool found = false;
        foreach (AscendTeamMemberItem ascendTeamMemberItem in ascendTeamMemberItems)
        {
            if (ascendTeamMemberItem.ascendBase.upgradeid == id)
            {
                found = true;
                break;
            }
            removeType++;
        }
        if(found)
        {
            StartCoroutine("SellAscendAnim", removeType);
        }
    }

    /// <summary>
    /// The index must keep pointing at the same row while the clip plays, since the list is only
    /// rebuilt at the end.
    /// </summary>
    IEnumerator SellAscendAnim(int index)
    {
        ascendTeamMemberItems[index].animations.Play("sale_member_anim");
        ascendTeamMemberItems[index].audioSource.clip = ascendTeamMemberItems[index].sellMember;
        ascendTeamMemberItems[index].audioSource.Play();
        // Waits for the full length of the sale clip before the row is destroyed.
        yield return new WaitForSeconds(ascendTeamMemberItems[index].animations.GetClip("sale_member_anim").length);
        ascendTeamMemberItems[index].Remove();
        UpdateHireMemberField();
        // Waits one frame so the deferred Destroy has finished before RefreshAscends collects the
        // remaining children.
        yield return null;
        RefreshAscends();
        animActive = false;
    }

    /// <summary>
    /// Runs Init again on every row whose upgradeid matches and reassigns the popup.
    /// </summary>
    public void UpdateAscendTeamMemberItem(int id)
    {
        foreach (AscendTeamMemberItem ascendTeamMemberItem in ascendTeamMemberItems)
        {
            if(ascendTeamMemberItem.ascendBase.upgradeid == id)
            {
                ascendTeamMemberItem.Init(AscendManager.GetAscendBaseById(id));
                ascendTeamMemberItem.InfoPopup = infoPopup;
            }
        }
    }

    /// <summary>
    /// When nothing is left to hire, the field is hidden and the scroll view's offsets are set to
    /// zero so it fills its parent. If GetNewAscendCost returns false, the button's sprite and text
    /// keep their previous values.
    /// </summary>
    void UpdateHireMemberField()
    {
        if(AscendManager.GetNotOwnedAscendUpgradesIds().Count == 0)
        {
            hireNewMemberField.SetActive(false);
            scrollView.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            scrollView.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        }
        else
        {
            hireNewMemberField.SetActive(true);
            BigNumber cost;
            if (AscendManager.GetNewAscendCost(out cost))
            {
                // Green with the normal icon when the balance covers the cost, gray otherwise.
                if (cost <= PlayerAmountController.Instance.AscendAmount)
                {
                    hireNewAscendMemberButtonImage.sprite = SpriteHolder.instance.greenButtonSprite;
                    hireNewAscendMemberCost.SetText(string.Format("{0}{1}", "{0}", cost.GetAmount()), IconIndex.Ascend);
                }
                else
                {
                    hireNewAscendMemberButtonImage.sprite = SpriteHolder.instance.grayButtonSprite;
                    hireNewAscendMemberCost.SetText(string.Format("{0}{1}", "{0}", cost.GetAmount()), IconIndex.GrayAscend);
                }
            }
        }
    }

    void RefreshAscendMembers()
    {
        for (int i = 0; i < ascendTeamMemberItems.Count; i++)
        {
            ascendTeamMemberItems[i].UpdateAscendValues();
        }
    }

    /// <summary>
    /// Restarts the waiting animation and sound for any row still waiting for its reveal tap, since
    /// Close stops every row's audio.
    /// </summary>
    public override void Show()
    {
        base.Show();
        RefreshAscendMembers();
        UpdateHireMemberField();
        AscendTeamMemberItem[] childList = verticalLayoutGroup.GetComponentsInChildren<AscendTeamMemberItem>();
        foreach (AscendTeamMemberItem child in childList)
        {
            if(child.waitingForTap == true)
            {
                child.animations.Play("New_member_waiting_for_tap_anim");
                child.audioSource.Play();
            }
        }
    }

    /// <summary>
    /// Resets scale, particles, glows and audio on every active row so no effect keeps running
    /// while the menu is closed.
    /// </summary>
    public override void Close()
    {
        base.Close();
        AscendTeamMemberItem[] childList = verticalLayoutGroup.GetComponentsInChildren<AscendTeamMemberItem>();
        foreach (AscendTeamMemberItem child in childList)
        {
            child.transform.localScale = Vector3.one;
            child.newMemberParticle.SetActive(false);
            child.upgradeParticle.SetActive(false);
            child.upgradeGlows.SetActive(false);
            child.audioSource.Stop();
        }
    }
}
