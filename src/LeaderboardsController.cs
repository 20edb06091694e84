/*
 * Shows a friends leaderboard panel that slides in and out with tweens. Show opens it only when
 * the player is logged in to the social account. It then hides other HUD parts, blocks their
 * animations, slides the panel to Y 0 and rebuilds the list from the friends data. Close reverses
 * these steps and slides the panel up by the canvas height, deactivating it once the half-second
 * tween has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LeaderboardsController : MonoBehaviour, IClose
{
    public GameObject listParent;
    public GameObject element;
    public int maxElementsInList;

    private RectTransform rectTransform;
    /// <summary>
    /// Rows created by CreateList. They are destroyed and cleared on each rebuild.
    /// </summary>
    private List<FriendElement> elements = new List<FriendElement>();


    void Awake()
    {
        rectTransform=GetComponent<RectTransform>();
    }

    private void ClearList()
    {
        for (int i = 0; i < elements.Count; i++)
            Destroy(elements[i].gameObject);
        elements.Clear();
    }

    public void CreateList()
    {
        ClearList();

        List<PlayfabManager.FacebookFriendData> copy = PlayfabManager.Instance.GetFriends();
        for (int i = 0; i < copy.Count; i++)
        {
            // Each row is a copy of the template object, numbered from 1 in the order the friends
            // are returned.
            GameObject item = (GameObject)Instantiate(element, listParent.transform);
            item.SetActive(true);
            FriendElement scr = item.GetComponent<FriendElement>();
            scr.Number = i+1;
            scr.FriendName = copy[i].name;
            // Uses the lower-left 50 by 50 pixel area of the avatar texture.
            scr.image.sprite = Sprite.Create(copy[i].avatar, new Rect(0f, 0f, 50f, 50f), new Vector2());
            // The first line of the score is the localized title of the friend's best league, and
            // the second line names the tournament.
            string score = LocalizationManager.GetText(string.Format("main_league{0}_title", copy[i].maxGP));
            score += "\n";
            score += "Tournament ";
            score += copy[i].maxTournament;
            scr.Score = score;

            elements.Add(scr);
        }

    }

    public void Show()
    {
		if (SocialMedia.Logged) {
			NitroPanel.instance.nitroParticle.SetActive(false);
			ProgressBarController.instance.cashSoft.gameObject.SetActive (false);
			ProgressBarController.instance.cashCollect.gameObject.SetActive (false);
			gameObject.SetActive (true);
			GameController.Instance.AddFullScreenWindow ();
			GUIController.instance.AddToBackQueue (gameObject);

			ProgressBarController.instance.BlockAnimation = true;
			NitroPanel.instance.animationBlock = true;

			// Stops any running tween so that the slide from an earlier Close doesn't fight this
			// one.
			rectTransform.DOKill (false);
			rectTransform.DOLocalMoveY (0f, 0.5f);

			GUIController.instance.tournamentProgress.Hide ();

			// Cancels a pending Hide from an earlier Close, which would otherwise deactivate the
			// panel just after it opened.
			StopAllCoroutines ();
			StartCoroutine ("HideLockers");
			CreateList ();
		} 
		else {
			GUIController.instance.failPopup.Show("Not logged to facebook",null);
		}
    }

    IEnumerator HideLockers()
    {
        yield return new WaitForSeconds(0.35f);
        MenuPanel.instance.HideLockers();
    }

    public void InvateFriends()
    {
        SocialMedia.InviteFacebookFriends();
    }

    public void Close()
    {
        GUIController.instance.RemoveFromBakcQueue();

        ProgressBarController.instance.BlockAnimation = false;
        NitroPanel.instance.animationBlock = false;

        rectTransform.DOKill(false);
        rectTransform.DOLocalMoveY(GUIController.instance.mainCanvas.rect.height, 0.5f);

        // Hide waits 0.5 s to match the slide tween, then deactivates the panel and shows
        // tournament progress again.
        StartCoroutine("Hide");
        NitroPanel.instance.nitroParticle.SetActive(true);
        MenuPanel.instance.SetLockers();
        GameController.Instance.RemoveFullScreenWindow();
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
        GUIController.instance.tournamentProgress.Show();
    }


}
