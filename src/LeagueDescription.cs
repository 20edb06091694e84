/*
 * Fills the league's description lines with its ascend and collect multipliers and its first-time
 * reward amount, each paired with an icon.
 */
using UnityEngine;

public class LeagueDescription : MonoBehaviour
{
    const string colorHash = "<#89B5D6>";
    const string colorEnd = "</color>";

    public TextManager ascendMultiplier;
    public TextManager collectMultiplier;
    public TextManager firstReward;

    public void Init(int index)
    {
        LeagueData data = LeagueReward.Instance.GetLeaguedata(index);
        // Keeps a literal "{0}" at the front, followed by the colored localized bonus label and a
        // colon. SetText receives this text together with the icon index. For example, a
        // multiplier of 2 yields that prefix plus " x2".
        string bonus1 = string.Format("{0}{1}{2}:{3}", "{0}", colorHash, LocalizationManager.GetText("game_progress_bonus1"), colorEnd);
        ascendMultiplier.SetText(string.Format("{0} x{1}", bonus1,data.ascendMultiplier), IconIndex.Ascend);
        collectMultiplier.SetText(string.Format("{0} x{1}", bonus1, data.collectMultiplier), IconIndex.Collect);
        firstReward.SetText(string.Format("{0} {1}", "{0}", data.amount.ToString()), IconIndex.Premium);

    }

}
