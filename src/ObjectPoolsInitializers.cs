/*
 * On Start, registers one pool per PoolType value, pairing enum order with pathObjects order.
 * Every pool gets size pathObjectsPoolSizes.
 */
using UnityEngine;

public class ObjectPoolsInitializers : MonoBehaviour {

	public GameObject[] pathObjects;
	public int pathObjectsPoolSizes;

	public static ObjectPoolsInitializers Instance;
	/// <summary>
	/// Steps through pathObjects in step with the enum, so it needs one entry per PoolType.
	/// </summary>
	int i;
	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		InitializeObjectPools();
	}

	void InitializeObjectPools()
	{
		foreach (PoolType type in System.Enum.GetValues(typeof(PoolType)))
		{
			ObjectPoolManager.Instance.CreatePool(type,GetPool( pathObjects[i], pathObjectsPoolSizes));
			i++;
		}
	}
	public ObjectPool GetPool( GameObject poolGameObject, int poolSize)
	{
		return new ObjectPool(poolGameObject,poolSize,go => { });
		
	}


}
