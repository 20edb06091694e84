// Loads the car asset. Car ids are 1-based.
public class CarContainer : SOContainer<CarContainer, CarsSO>
{
    /// <summary>
    /// Sets the content name this container's asset is loaded by.
    /// </summary>
    public CarContainer()
    {
        contentName = "CarsSO";
    }

    /// <summary>
    /// Also the highest valid car id, since ids start at 1.
    /// </summary>
    public int GetCarsCount()
    {
        return data.cars.Count;
    }

    public CarData GetCar(int id)
    {
        // Id 1 reads index 0, so id 0 or one past the count throws.
        return data.cars[id - 1];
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
