/*
 * Shows the ascend reward and league bonuses for the number of stages the player has completed.
 * Show fills its texts from AscendManager, blocks progress-bar animation, hides the menu lockers,
 * blurs the scene and joins the GUI back queue. Close undoes each of those steps, so the two
 * methods must stay paired.
 */
using UnityEngine;
using UnityEngine.UI;

public class AscendPaneController : MonoBehaviour, IClose
{
    public Text grandPrix;
    public Text tournament;
    public Text bonus;

    public LocalizedLabel racesLabel;
    public LocalizedLabel grandPrixLabel;
    public LocalizedLabel tournamentLabel;
    public TextManager stages;
    public TextManager amountBonus;
    public AscendPopup ascendPopup;

    public MenuAnimPrefabAscendScript carAnimation;

    public void Show(bool force = false)
    {
        // Passing force skips the opening animation.
        if (!force)
            GetComponent<Animation>().Play();

        gameObject.SetActive(true);
        carAnimation.Show();

        ProgressBarController.instance.BlockAnimation = true;
        // The stage count is the current stage number minus one, i.e. the stages already
        // completed.
        int stage = StagesManager.LoadCurrentStage().stageNumber - 1;
        BigNumber bonusAmnt = AscendManager.CalculateAscendRewardByStages(stage);
        amountBonus.SetText("{0}" + bonusAmnt.GetAmount(), IconIndex.Ascend);
        stages.SetText("{0}" + stage, IconIndex.Ascend);
        grandPrix.text = string.Format("x{0}", AscendManager.GetGrandPrixBonus(stage).ToString());
        tournament.text = string.Format("x{0}", AscendManager.GetTournamentBonus(stage).ToString());
        bonus.text = string.Format("+{0}%", (AscendManager.GetAscendBonus() * 100).ToString());

        racesLabel.localizationParams[0] = stage.ToString();
        racesLabel.Refresh();
        // The league index uses integer division by 50, so stage 120 selects "main_league2_title".
        grandPrixLabel.localizationId = "main_league" + (stage / 50) + "_title";
        grandPrixLabel.Refresh();
        // This is the tournament number within the current league. For stage 120 it is 24 - 20 =
        // 4.
        tournamentLabel.localizationParams[0] = ((stage / 5) - 10 * (stage / 50)).ToString();
        tournamentLabel.Refresh();

        GUIController.instance.AddToBackQueue(gameObject);
        MenuPanel.instance.HideLockers();
		GameController.Instance.addBlurOnWindow();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        carAnimation.Close();

        GUIController.instance.RemoveFromBakcQueue();
        ProgressBarController.instance.BlockAnimation = false;
        MenuPanel.instance.SetLockers();
		GameController.Instance.removeBlurOnWindow();
    }

    public void ShowAscendPopup()
    {
        ascendPopup.Show();
    }
}
