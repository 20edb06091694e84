/*
 * Pools opponent cars. Each pooled OpponentController gets its own copy of carModelPrefab under
 * carParent, plus a reference back to this pool so the car can later be returned here.
 * GetCarInSpawn takes a car from the pool, detaches it, places it at the spawn point and activates
 * it; Push reverses that.
 */
using UnityEngine;

public sealed class CarPool : BasePool<OpponentController>
{
	public Car carModelPrefab;

	public sealed override void Push(OpponentController opponent)
	{
		opponent.transform.parent = spawnParent;
		opponent.gameObject.SetActive(false);
		base.Push(opponent);
	}

	/// <summary>
	/// Получить машину в точке c трансформом spawnPoint.
	/// </summary>
	/// <param name="spawnPoint"> Trasform spawnpoint. </param>
	/// <returns> Машинка. </returns>
	public OpponentController GetCarInSpawn(Transform spawnPoint)
	{
		var opponent = Pop();
		// Unparenting first means position and rotation are set in world space, not relative to
		// spawnParent.
		opponent.transform.parent = null;
		opponent.transform.position = spawnPoint.position;
		opponent.transform.rotation = spawnPoint.rotation;
		opponent.gameObject.SetActive(true);
		return opponent;
	}

	/// <summary>
	/// Replaces the base creation to also build and wire the car model; the object is deactivated
	/// only after setup, and cache is not read.
	/// </summary>
	protected sealed override OpponentController AddNewObject(bool cache)
	{
		var gameObject = Instantiate(prefab, spawnParent) as GameObject;
		AssetGPULoader.Instance.PreLoadObject(gameObject);
		var poolItem = gameObject.GetComponent<OpponentController>();
		poolItem.carPool = this;
        pooledObjects.Add(poolItem);
		var car = Instantiate(carModelPrefab);
		poolItem.carData = car;
		var carGameObject = car.gameObject;
		carGameObject.transform.parent = poolItem.carParent.transform;
		carGameObject.transform.localPosition = Vector3.zero;
		poolItem.body = car.body;
		poolItem.carBody = car.transform;
		gameObject.SetActive(false);
		return poolItem;
	}
}
