/*
 * Scene-wide access point, set in Awake, for the tap-text pool and the traffic and truck car
 * pools. Traffic cars come from a randomly chosen pool. Returned cars go to their own carPool, so
 * ReturnOpponentCar and ReturnTruck behave the same way.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePrefabHolder : MonoBehaviour
{
	public static GamePrefabHolder instance;

	public TapTextPool tapTextPool;


	// обычные машинки
	public List<CarPool> trafficCars;

	public CarPool truck;

	private void Awake()
	{
		instance = this;
	}

	public TapText GetTapText()
	{
		return tapTextPool.Pop();
	}

	internal void ReturnTapText(TapText tapText)
	{
		tapTextPool.Push(tapText);
	}

    public OpponentController GetOpponentCar(Transform spawnPoint)
    {
        return trafficCars.Random().GetCarInSpawn(spawnPoint);
    }

    public void ReturnOpponentCar(OpponentController car)
	{
		var pool = car.carPool;
		pool.Push(car);
	}

	public OpponentController GetTruck(Transform spawnPoint)
	{
		return truck.GetCarInSpawn(spawnPoint);
	}

	public void ReturnTruck(OpponentController car)
	{
		var pool = car.carPool;
		pool.Push(car);
	}
}
