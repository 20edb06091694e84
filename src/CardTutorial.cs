/*
 * Runs the card tutorial. `Steps` switches on TutorialController's current step to show popups,
 * fades and finger targets for the cards panel, packs, album and card upgrade. In the
 * CardAnimation step, `InstantiateBox` spawns an iron box and grants a fixed set of cards, so the
 * later album steps have cards to show. The UpgradeCard and CloseAlbum steps both work on the
 * first normal card viewer in the album. Finish restarts the game and time that CloseAlbum
 * stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardTutorial : TutorialClass
{
    public GameObject fullFade;
    public GameObject cardsPanelFade;
    public GameObject cardsPackFade;
    public GameObject buyPackFade;
    public GameObject openAlbumFade;
    public GameObject upgradeCardFade;
    public GameObject albumFade;
    public RectTransform cardMask;
    public CardAlbumController album;

    void Start()
    {
        makeStepOnClose = true;
        makeActionOnCLose = true;
        blockTap = false;
    }

    public void Steps()
    {
        switch (TutorialController.GetStep())
        {
            case TutorialStep.StartCards:
                {
                    blockTap = true;
                    // `blockTap` is set and the full fade shown while `UnlockMenuAndStartTut` runs
                    // with 3 and the first popup key.
                    StartCoroutine(UnlockMenuAndStartTut(3, "tutorial_part6_1"));
                    fullFade.SetActive(true);
                    break;
                }
            case TutorialStep.CollectInfo:
                {
                    ShowInfoPopup("tutorial_part6_2", true);
                    fullFade.SetActive(true);
                    fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                    break;
                }
            case TutorialStep.CardsPanel:
                {
                    ShowInfoPopup("tutorial_part6_3", true);
                    cardsPanelFade.SetActive(true);
                    fingerMover.setTarget(FingerMover.FingerTarget.OpenBooster);
                    break;
                }
            case TutorialStep.CardPacks:
                {
                    ShowInfoPopup("tutorial_part6_4", true);
                    MenuPanel.instance.Show(MenuPanelEnum.CardsMenu, true, false);
                    cardsPackFade.SetActive(true);
                    fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                    break;
                }
            case TutorialStep.IronPack:
                {
                    ShowInfoPopup("tutorial_part6_5", true);
                    buyPackFade.SetActive(true);
                    fingerMover.setTarget(FingerMover.FingerTarget.BuyPack);
                    break;
                }
            case TutorialStep.CardAnimation:
                {
                    blockTap = true;

                    // The full fade is given a black colour with alpha 0, so it stays active while
                    // the box animation plays but cannot be seen.
                    Color a = Color.black;
                    a.a = 0;
                    fullFade.GetComponent<UnityEngine.UI.Image>().color = a;
                    fullFade.SetActive(true);
                    StartCoroutine("InstantiateBox");

                    break;
                }
            case TutorialStep.OpenAlbum:

                StartCoroutine("OpenAlbumCoroutine");

                break;
            case TutorialStep.UpgradeCard:
                {
                    ShowInfoPopup("tutorial_part6_7", true);
                    upgradeCardFade.SetActive(true);
                    // Fits the upgrade mask to the first normal card's upgrade button, using
                    // `MaskPosition`'s size and offset factors.
                    upgradeCardFade.GetComponent<MaskPosition>().setFromTransform(album.GetNormalCardViewer(0).upgradeButton);
                    album.Show();
                    fingerMover.setTarget(FingerMover.FingerTarget.UpgradeCard);
                    break;
                }

            case TutorialStep.CloseAlbum:
                {
                    ShowInfoPopup("tutorial_part6_8", true);
                    // Stops the game while the album tutorial finishes. The Finish step starts it
                    // again.
                    GameController.Instance.StopGame();
                    CardItem card = album.GetNormalCardViewer(0);
                    // Upgrades the first normal card directly, then centres `cardMask` on that
                    // card for the close-album step.
                    card.UpgradeCard();
                    cardMask.position = card.transform.position;
                    albumFade.SetActive(true);
                    fingerMover.setTarget(FingerMover.FingerTarget.CloseAlbum);
                    break;
                }

            case TutorialStep.Finish:
                GameController.Instance.StartGame();
                GUIController.instance.CloseAllWindows();
                // Time scale and the time smoother are both restarted here, alongside `StartGame`.
                Time.timeScale = 1;
                MIVEFEN.TimeSmoother.instance.ForceStart();
                break;
        }
    }

    public override void MakeAction()
    {

    }

    IEnumerator OpenAlbumCoroutine()
    {
        // Waits 0.2 seconds of scaled time before reopening the cards menu with the album hint.
        yield return new WaitForSeconds(0.2f);
        MenuPanel.instance.Show(MenuPanelEnum.CardsMenu, true, false);
        ShowInfoPopup("tutorial_part6_6", true);
        openAlbumFade.SetActive(true);
        fingerMover.setTarget(FingerMover.FingerTarget.OpenAlbum);
    }

	IEnumerator InstantiateBox()
	{
		// Waits 0.1 seconds of scaled time, then spawns an iron box through the box controller.
		yield return new WaitForSeconds(0.1f);
		GameController.Instance.boxController.InstantiateBox(BoxType.Iron);

        // The granted cards are fixed: five Normal cards at index 0, one Normal at index 1 and one
        // Rare at index 0, seven in all.
        List<CardInformations> addedCards = new List<CardInformations>();
		addedCards.Add(new CardInformations(CardType.Normal, 0));
		addedCards.Add(new CardInformations(CardType.Normal, 0));
		addedCards.Add(new CardInformations(CardType.Normal, 0));
		addedCards.Add(new CardInformations(CardType.Normal, 0));
		addedCards.Add(new CardInformations(CardType.Normal, 0));
		addedCards.Add(new CardInformations(CardType.Normal, 1));
		addedCards.Add(new CardInformations(CardType.Rare, 0));

		for (int i = 0; i < addedCards.Count; i++)
		{
			CardManager.Instance.AddCard(addedCards[i].type, addedCards[i].index);
		}

        // The same list is handed to `GameController`, and `canOpenBox` is set so the box can be
        // opened.
        GameController.Instance.addedCards = addedCards;
        GameController.Instance.canOpenBox = true;
        // Sets the Tutorial_Cards_Received preference to true after the cards are added.
        PlayerPrefsController.SetBool("Tutorial_Cards_Received", true);
    }
	public override void DeactiveFades()
    {
        fullFade.SetActive(false);
        cardsPanelFade.SetActive(false);
        cardsPackFade.SetActive(false);
        buyPackFade.SetActive(false);
        albumFade.SetActive(false);
        upgradeCardFade.SetActive(false);
        openAlbumFade.SetActive(false);
        
    }
}
