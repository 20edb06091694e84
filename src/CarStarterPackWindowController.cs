/*
 * Starter-pack window that also shows a car. amount[0] is a Premium amount, amount[1] is a
 * one-based fixed-perk index, and amount[2] is a car index used both for the animation and for the
 * three car bonus views.
 */
using UnityEngine;

public class CarStarterPackWindowController : StarterPackWindowController, IClose
{
    public StarterpackCarAnimationController carAnimation;
    public CarBonusView[] carBonuses;

    public override void Show(int index)
    {
        // Render texture slot 1 is prepared before showing and released only after closing, so
        // Show and Close must come in pairs.
        GlobalRenderTexture.instance.PrepareRT(1);
        base.Show(index);
        carAnimation.Show((int)data.amount[2]);        
    }

    public override void Close()
    {
        base.Close();
        carAnimation.Close();
        GlobalRenderTexture.instance.ReleaseRT(1);
    }

    public override void SetBonuses()
    {
        bonuses[0].Init(UnitType.Premium, data.amount[0]);

        var fixedPerk = FixedPerksContainer.Instance.GetFixedPerk((int)(data.amount[1] - 1));
        perksBonuses.Init((PerkType)fixedPerk.perkId, fixedPerk.amount);

        var carData = CarContainer.Instance.GetCar((int)data.amount[2]);
        SetCarBonuses(carData);
    }

    /// <summary>
    /// Each of the three views gets the matching bonus from carData and is marked active by that
    /// bonus's type.
    /// </summary>
    private void SetCarBonuses(CarData carData)
    {
        carBonuses[0].Init(carData.bonus1);
        carBonuses[0].SetBonusActive(carData.bonus1.type);
        
        carBonuses[1].Init(carData.bonus2);
        carBonuses[1].SetBonusActive(carData.bonus2.type);

        carBonuses[2].Init(carData.bonus3);
        carBonuses[2].SetBonusActive(carData.bonus3.type);
    }
}
