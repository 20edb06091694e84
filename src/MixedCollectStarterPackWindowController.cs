/// <summary>
/// Matches the premium-collect pack, but puts collect (amount[1]) in the first bonus slot and
/// premium (amount[0]) in the second. The perk comes from fixed perk amount[2] minus one.
/// </summary>
public class MixedCollectStarterPackWindowController : StarterPackWindowController, IClose {

    public override void SetBonuses() {
		bonuses[0].Init(UnitType.Collect, data.amount[1]);
        bonuses[1].Init(UnitType.Premium, data.amount[0]);

        FixedPerkData perk = FixedPerksContainer.Instance.GetFixedPerk((int)(data.amount[2] - 1f));
        perksBonuses.Init((PerkType)perk.perkId, perk.amount);
	}
}
