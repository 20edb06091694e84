/*
 * Fills the starter-pack rewards: Ascend and Premium amounts from data.amount[0] and [1], plus a
 * fixed perk found by one-based amount[2].
 */
using UnityEngine;

public class AscendMixedStarterPackWindowController : StarterPackWindowController, IClose
{
    public override void SetBonuses()
    {
        bonuses[0].Init(UnitType.Ascend, data.amount[0]);
        bonuses[1].Init(UnitType.Premium, data.amount[1]);

        var fixedPerk = FixedPerksContainer.Instance.GetFixedPerk((int)(data.amount[2] - 1));
        perksBonuses.Init((PerkType)fixedPerk.perkId,fixedPerk.amount);
    }
}
