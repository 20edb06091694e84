// One boss car per stage (0-based); the list repeats past its end.
public class BossCarContainer : SOContainer<BossCarContainer, BossCarsSO>
{
    public static BossCarContainer GetInstance
    {
        get { return Instance; }
    }

    public BossCarContainer()
    {
        contentName = "BossCarsSO";
    }

    public BossCarData GetBoss(int stage)
    {
        return data.bosses[stage % data.bosses.Count];
    }
}
