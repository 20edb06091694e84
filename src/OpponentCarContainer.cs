using UnityEngine;

// Car paint colours by index and the number of traffic car models. Loads on first use.
public class OpponentCarContainer : BaseSOContainer
{
    private static OpponentCarContainer instance;

    public static OpponentCarContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new OpponentCarContainer();
                instance.Load();
            }
            return instance;
        }
    }

    private OpponentCarsSO carsData;

    public OpponentCarContainer()
    {
        contentName = "opponent_cars";
    }

    public override void Load()
    {
        if (carsData == null)
        {
            carsData = Resources.Load<OpponentCarsSO>("ScriptableObjects/OpponentCarsSO");
        }
        init = true;
    }

    public Color GetCarColor(int index)
    {
        return carsData.colors[index];
    }

    public int GetCarModelIndex()
    {
        return Random.Range(0, carsData.carModelsCount);
    }
}
