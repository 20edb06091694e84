using UnityEngine;

// One boss car per stage (0-based); the list repeats past its end.
public class BossCarContainer : BaseSOContainer
{
    private static BossCarContainer instance;

    public static BossCarContainer GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new BossCarContainer();
            }
            return instance;
        }
    }

    private BossCarsSO bossesData;

    public BossCarContainer()
    {
        contentName = "boss_cars";
    }

    public override void Load()
    {
        if (bossesData == null)
        {
            bossesData = Resources.Load<BossCarsSO>("ScriptableObjects/BossCarsSO");
        }
        init = true;
    }

    public BossCarData GetBoss(int stage)
    {
        return bossesData.bosses[stage % bossesData.bosses.Count];
    }
}
