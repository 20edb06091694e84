using UnityEngine;

// Car paint colours by index and the number of traffic car models. Loads on first use.
public class OpponentCarContainer : SOContainer<OpponentCarContainer, OpponentCarsSO>
{
    public OpponentCarContainer()
    {
        contentName = "OpponentCarsSO";
        Load();
    }

    public Color GetCarColor(int index)
    {
        return data.colors[index];
    }

    public int GetCarModelIndex()
    {
        return Random.Range(0, data.carModelsCount);
    }
}
