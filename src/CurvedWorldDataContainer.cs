using UnityEngine;

// Random road bends for the Curved World track.
public class CurvedWorldDataContainer : BaseSOContainer
{
    private static CurvedWorldDataContainer instance;

    public static CurvedWorldDataContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CurvedWorldDataContainer();
            }
            return instance;
        }
    }

    private CurvedWorldSO data;

    public CurvedWorldDataContainer()
    {
        contentName = "curved_world";
    }

    public override void Load()
    {
        if (data == null)
        {
            data = Resources.Load<CurvedWorldSO>("ScriptableObjects/CurvedWorldSO");
        }
        init = true;
    }

    public float InitialTimeRand()
    {
        return Random.Range(data.initialTime.x, data.initialTime.y);
    }

    public float RandTime()
    {
        return Random.Range(data.turnTime.x, data.turnTime.y);
    }

    public Vector2 RotateTrack()
    {
        return new Vector2(Random.Range(-data.maxBend.x, data.maxBend.x), Random.Range(-data.maxBend.y, data.maxBend.y));
    }
}
