using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generic pool of inactive instances of prefab, each held by its component of type T.
/// </summary>
public class BasePool<T> : MonoBehaviour where T : Component
{
	public GameObject prefab;
	public int poolCount;
	public Transform spawnParent;
	public bool autoLoad = true;

	protected List<T> pooledObjects = new List<T>();

	void Start()
	{
		if (autoLoad)
		{
			Load(poolCount);
		}
	}

	/// <summary>
	/// Skipped entirely when no prefab is assigned.
	/// </summary>
	void Load(int count)
	{
		if (prefab == null) return;
		for (int i = 0; i < count; i++)
		{
			AddNewObject(true);
		}
	}

	/// <summary>
	/// Добавление нового объекта в пул.
	/// </summary>
	/// <param name="cache"> Массив кэширован или нет. </param>
	/// <returns> Как initiated game object. </returns>
	protected virtual T AddNewObject(bool cache)
	{
		// Deactivated right after preloading, so a pooled object stays off until the caller of Pop
		// activates it. The cache flag is not read here.
		var gameObject = Instantiate(prefab, spawnParent) as GameObject;
		AssetGPULoader.Instance.PreLoadObject(gameObject);
		gameObject.SetActive(false);
		var poolItem = gameObject.GetComponent<T>();
		pooledObjects.Add(poolItem);
		return poolItem;
	}

	/// <summary>
	/// Берет первый элемент из массива и удаляет его из массива.
	/// </summary>
	public virtual T Pop()
	{
		// An empty pool grows by one object instead of failing.
		if (pooledObjects.Count == 0)
		{
			AddNewObject(false);
		}
		var result = pooledObjects.Pop(0);
		// A null entry, such as a destroyed object, is dropped, one more object is added, and the
		// pop is retried once.
		if (result == null)
		{
			AddNewObject(false);
		}
		else
		{
			return result;
		}
		result = pooledObjects.Pop(0);
		return result;
	}

	protected T PopRandom()
	{
		if (pooledObjects.Count == 0)
		{
			AddNewObject(false);
		}
		var result = pooledObjects.PopRandom();
		if (result == null)
		{
			AddNewObject(false);
		}
		else
		{
			return result;
		}
		result = pooledObjects.PopRandom();
		return result;
	}

	/// <summary>
	/// Вернуть в очередь.
	/// </summary>
	public virtual void Push(T obj)
	{
		// There is no duplicate check, so an object pushed twice can be popped twice.
		pooledObjects.Add(obj);
	}
}
