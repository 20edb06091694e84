/*
 * Drives one league card, identified by leagueIndex, where each league spans 50 stages split into
 * ten tournaments of five stages each. Init sets the title, the description and the best-stage
 * arrow, then Refresh updates the tournament icons, the reward button and the current-stage arrow.
 * The reward unlocks once the higher of the current and best stage passes the league's last stage.
 * Collecting it is recorded in player prefs, so the reward can be claimed only once per league.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeagueController : MonoBehaviour
{

    public int leagueIndex;

    public LeagueTitleController titleController;
    public LeagueListController listController;
    public LeagueDescription description;

    public Button collectButton;
    public GameObject textButton;
    public GameObject completeButton;

    public Animation cashAnimation;

    public Animation leagueAnimations;
    /// <summary>
    /// Cached from player prefs by RefreshButton and read by CollectReward.
    /// </summary>
    bool collected = false;
    public GameObject currentProgressArrow;
    public GameObject bestProgressArrow;

    public void Init()
    {
        titleController.Init(leagueIndex);
        description.Init(leagueIndex);

        setBestArrow();
        Refresh();
    }

    public void RefreshButton()
    {
        // The key is per league, for example "League2_Reward_Collected".
        collected = PlayerPrefsController.GetBool("League" + leagueIndex + "_Reward_Collected", false);
        if (!collected)
        {
            int currentStage = StagesDataController.LoadCurrentStageNumber();
            // Uses the higher of the current and best stage, so the reward stays available after
            // the current stage drops.
            if (currentStage < PlayerPrefsController.GetInt("Best_stage", 0))
                currentStage = PlayerPrefsController.GetInt("Best_stage", 0);
            // League leagueIndex covers stages leagueIndex*50+1 to (leagueIndex+1)*50. For
            // leagueIndex 2, the reward unlocks from stage 151.
            if (currentStage > ((leagueIndex + 1) * 50))
            {
                collectButton.interactable = true;
                collectButton.image.sprite = SpriteHolder.instance.greenButtonSprite;
            }
            else
            {
                collectButton.interactable = false;
                collectButton.image.sprite = SpriteHolder.instance.grayButtonSprite;

            }
        }
        else
        {
            // Once collected, the button stays green but can't be clicked, and the complete marker
            // replaces the text.
            collectButton.image.sprite = SpriteHolder.instance.greenButtonSprite;
            textButton.SetActive(false);
            completeButton.SetActive(true);
            collectButton.interactable = false;
        }
        
    }
    public void Refresh()
    {
        cashAnimation.Stop();

        listController.RefreshList(CalculateTournamentIndex());
        RefreshButton();
        setCurrentArrow();

    }

    int CalculateTournamentIndex()
    {
        int currentStage = StagesDataController.LoadCurrentStageNumber();
       
        int tournamentNumber;
        // There are five stages per tournament and ten tournaments per league, so stage 73 gives
        // (72/5)%10 = 4. Past the league, 11 marks every tournament as passed. At or below the
        // league's first stage, -1 marks none as reached. Only the current stage is used here,
        // unlike the reward check.
        tournamentNumber = ((currentStage - 1) / 5) % 10;
        if (currentStage > ((leagueIndex + 1) * 50))
        {
            tournamentNumber = 11;
        }
        if (currentStage <= (leagueIndex * 50))
        {
            tournamentNumber = -1;
        }

        if (tournamentNumber > -1)
        {

            // The idle icon animation plays for any league that has been reached.
            leagueAnimations.Play("LeagueIconIdle");
        }
        return tournamentNumber;
    }

    public void CollectReward()
    {
        if (!collected)
        {
            int currentStage = StagesDataController.LoadCurrentStageNumber();
            if (currentStage < PlayerPrefsController.GetInt("Best_stage", 0))
                currentStage = PlayerPrefsController.GetInt("Best_stage", 0);
            // Repeats the unlock check so the reward is granted only when the stage condition
            // holds.
            if (currentStage > ((leagueIndex + 1) * 50))
            {
                cashAnimation.Play();
                // The collected flag is saved before the premium reward is added.
                PlayerPrefsController.SetBool("League" + leagueIndex + "_Reward_Collected", true);
                PlayerAmountController.Instance.PremiumAmount += LeagueReward.Instance.GetLeaguedata(leagueIndex).amount;
                textButton.SetActive(false);
                collectButton.interactable = false;
                completeButton.SetActive(true);
            }
        }
    }

    public void setBestArrow()
    {
        // The best-stage arrow is shown only after at least one ascend.
        if (PlayerDataController.AscendsCount < 1)
            return;

        int bestStage= PlayerPrefsController.GetInt("Best_stage", 0);
        // The arrow is placed only when the best stage falls inside this league.
        if(bestStage> ((leagueIndex + 1) * 50) || bestStage <= (leagueIndex * 50))
        {
            return;
        }
        int tournamentNumber;
        tournamentNumber = ((bestStage - 1) / 5) % 10;

        // The arrow is reparented onto the tournament's icon and placed just to its left. For
        // example, best stage 73 in league 1 lands on the fifth icon.
        bestProgressArrow.transform.SetParent(listController.tournamentsList[tournamentNumber].image.gameObject.transform);
        bestProgressArrow.transform.localPosition = new Vector3(-30f, -1f, 0f);
        bestProgressArrow.SetActive(true);

    }

    public void setCurrentArrow()
    {
        // Uses the same placement as setBestArrow, but with the current stage and without the
        // ascend check.
        int currentStage = StagesDataController.LoadCurrentStageNumber();
        if (currentStage > ((leagueIndex + 1) * 50) || currentStage <= (leagueIndex * 50))
        {
            return;
        }
        int tournamentNumber;
        tournamentNumber = ((currentStage - 1) / 5) % 10;

        currentProgressArrow.transform.SetParent(listController.tournamentsList[tournamentNumber].image.gameObject.transform);
        currentProgressArrow.transform.localPosition = new Vector3(-30f, -1f, 0f);
        currentProgressArrow.SetActive(true);
    }

    IEnumerator CollectAnim()
    {
        cashAnimation.Play();
        yield return new WaitForSeconds(cashAnimation.clip.length);
    }

    public void setAlphaToHalf()
    {
		// Dims the title and the list to 0.4 alpha. Both objects need a CanvasGroup.
		titleController.GetComponent<CanvasGroup>().alpha = 0.4f;
        listController.GetComponent<CanvasGroup>().alpha = 0.4f;
    }
}
