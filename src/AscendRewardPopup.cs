/*
 * Shows the ascend summary from prefs: the stages reached, the tournaments in the current league,
 * the league title and the reward. GetReward credits the reward and plays the cash animation. Any
 * Close, whether collected or not, stores -10 under the reward key.
 */
using I2.Loc;
using System.Collections;
using UnityEngine;

public class AscendRewardPopup : MonoBehaviour, IClose
{
    public LocalizedLabel rewardText;
    public LocalizedLabel congratulations;
    public LocalizedLabel GP_text;
    public LocalizedLabel tournamentText;
    public LocalizedLabel RacesText;

    public TextManager rewardValue;
    public Animation cashAnim;
    public MenuAnimPrefabAscendScript carAnim;

    private float reward;
    private int stageNumber;
    public void Show()
    {
        carAnim.Show();
        // Defaults are 100 and 53 when the keys are missing.
        reward = PlayerPrefsController.GetFloat("Ascend_Reward", 100f);
        stageNumber = PlayerPrefsController.GetInt("Stages_to_Ascend", 53);
        congratulations.localizationId = string.Format("skills_resetgame_title");
        RacesText.localizationId = string.Format("gameoptions_statistics_race");
        RacesText.Refresh();
        RacesText.text = stageNumber + " " + RacesText.text; 
        tournamentText.localizationId = string.Format("gameoptions_statistics_tournament");
        tournamentText.Refresh();
        // Stages divided by 5, minus 10 for each full 50: 53 gives 10 − 10 = 0 and 73 gives 14 −
        // 10 = 4.
        tournamentText.text = (stageNumber / 5 - ((stageNumber / 50) * 10)).ToString() + " " + tournamentText.text;
        // League index is stage divided by 50: 53 gives main_league1_title.
        GP_text.localizationId = string.Format("main_league{0}_title", stageNumber / 50);
        GP_text.Refresh();
        rewardText.localizationId = string.Format("skills_resetgame_description");
        rewardText.Refresh();
        // The outer format keeps a literal {0} before the reward, producing "{0} 100" for a reward
        // of 100.
        rewardValue.SetText(string.Format("{0} {1}", "{0}", reward), IconIndex.Ascend);
        GameController.Instance.addBlurOnWindow();
        gameObject.SetActive(true);
    }

    public void Close()
    {
        GameController.Instance.removeBlurOnWindow();
        gameObject.SetActive(false);
        carAnim.Close();
        PlayerPrefsController.SetFloat("Ascend_Reward", -10f);
    }

    public void GetReward()
    {
        // Credited before Close, which overwrites the stored reward.
        PlayerAmountController.Instance.AscendAmount += reward;
        // Runs on the anchor, since Close deactivates this popup and would end its own coroutine.
        StaticCoroutineAnchor.StartCoro(PlayAnim());
        Close();
    }

    private IEnumerator PlayAnim()
    {
        cashAnim.gameObject.SetActive(true);
        cashAnim.Play();
        yield return new WaitForSeconds(cashAnim.clip.length);
        cashAnim.gameObject.SetActive(false);
    }
}
