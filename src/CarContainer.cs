using UnityEngine;

// Loads the car asset. Car ids are 1-based.
public class CarContainer : BaseSOContainer
{
    private static CarContainer instance;

    public static CarContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CarContainer();
            }
            return instance;
        }
    }

    private CarsSO carsData;

    public CarContainer()
    {
        contentName = "cars";
    }

    public override void Load()
    {
        if (carsData == null)
        {
            carsData = Resources.Load<CarsSO>("ScriptableObjects/CarsSO");
        }
        init = true;
    }

    public int GetCarsCount()
    {
        return carsData.cars.Count;
    }

    public CarData GetCar(int id)
    {
        return carsData.cars[id - 1];
    }

    public int GetBlueprint(int id)
    {
        return GetCar(id).blueprints;
    }

    public int GetCost(int id)
    {
        return GetCar(id).cost;
    }
}
