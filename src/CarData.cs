// blueprints is how many unlock the car; cost is the premium price of one blueprint.
[System.Serializable]
public class CarData
{
    public string name;
    public int blueprints;
    public int cost;
    public BonusData bonus1;
    public BonusData bonus2;
    public BonusData bonus3;
}
