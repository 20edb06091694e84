/*
 * Configures the base rater with the session number, the winStages counter twice, a fixed 10, a
 * gate that blocks the prompt once ShowRater is true in prefs, and an action that counts each
 * showing and opens the window.
 */
using UnityEngine;
using MIVEFEN.Rater.Standard;

public class StandardRater : StandardRaterBase<StandardRater>
{
    public int winStages;

    public override void Init()
    {
        winStages = 1;
        
        Init(() => 
        {
            return AdRewardController.Instance.GetSessionNumber();
        }, () =>
        {
            return winStages;
        }, () =>
        {
            return winStages;
        }, () =>
        {
            return 10;
        }, () =>
        {
            return CanShowRaterWindow();
        }, () =>
        {
            ShowRaterWindow();
        });
    }

    private bool CanShowRaterWindow()
    {
        if (PlayerPrefsController.GetBool("ShowRater",false))
        {
            return false;
        }        
        return true;
    }

    private void ShowRaterWindow()
    {
        int count = PlayerPrefsController.GetInt("ShowRaterCount", 0);
        count++;
        PlayerPrefsController.SetInt("ShowRaterCount",count);
        // winStages goes back to 1 after each showing, as in Init.
        winStages = 1;
        GUIController.instance.ShowRater();
    }
}
