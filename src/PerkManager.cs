using System.Collections.Generic;

// Counts of the perks the player holds, one entry for each PerkType but None, saved as "Perk<id>".
public class PerkManager
{
    private const string perkLabel = "Perk";
    private static PerkManager instance;
    private Dictionary<PerkType, int> perks = new Dictionary<PerkType, int>();

    private PerkManager()
    {
        Load();
    }

    public static PerkManager Instance
    {
        get
        {
            if (instance == null)
                instance = new PerkManager();
            return instance;
        }
    }

    public Dictionary<PerkType, int> Perks
    {
        get { return perks; }
    }

    public void Load()
    {
        perks.Clear();
        for (PerkType type = 0; type < PerkType.None; type++)
        {
            perks.Add(type, PlayerPrefsController.GetInt(perkLabel + (int)type, 0));
        }
    }

    public int GetCount(PerkType type)
    {
        return perks[type];
    }

    public void Add(PerkType type, int count)
    {
        perks[type] += count;
        PlayerPrefsController.SetInt(perkLabel + (int)type, perks[type]);
    }

    // Spends one perk and gives its reward.
    public void Use(PerkType type)
    {
        Add(type, -1);
        PerkRewards.Reward(type);
    }
}
