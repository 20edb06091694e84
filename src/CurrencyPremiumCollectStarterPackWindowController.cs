/// <summary>
/// Fills the window's two currency bonus slots and one perk slot from the pack data: premium from
/// amount[0], collect from amount[1], and the fixed perk at index amount[2] minus one. Close only
/// defers to the base class.
/// </summary>
public class CurrencyPremiumCollectStarterPackWindowController : StarterPackWindowController, IClose {
	public override void Show(int index) {
        base.Show(index);

        SetBonuses();
    }

    public override void Close() {

        base.Close();
    }

    public override void SetBonuses() {
        bonuses[0].Init(UnitType.Premium, data.amount[0]);
        bonuses[1].Init(UnitType.Collect, data.amount[1]);

        FixedPerkData perk = FixedPerksContainer.Instance.GetFixedPerk((int)(data.amount[2] - 1f));
        perksBonuses.Init((PerkType)perk.perkId, perk.amount);
    }
}
