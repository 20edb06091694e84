using System.Collections.Generic;
using UnityEngine;

// chances holds the draw weight of each car, index = car id - 1.
public class CarBlueprintsSO : ScriptableObject
{
    public List<float> chances;
}

public class CarBlueprintsController : SOContainer<CarBlueprintsController, CarBlueprintsSO>
{
    public CarBlueprintsController()
    {
        contentName = "CarBlueprintsSO";
    }

    // Adds one blueprint to a car drawn by weight and returns its id (from 1).
    public int RandomBlueprintReward()
    {
        float total = 0f;
        foreach (float chance in data.chances)
        {
            total += chance;
        }
        float rand = Random.Range(0f, total);
        int id = 1;
        while (id < data.chances.Count && rand >= data.chances[id - 1])
        {
            rand -= data.chances[id - 1];
            id++;
        }
        CarManager.Instance.AddBlueprints(id, 1);
        return id;
    }
}
