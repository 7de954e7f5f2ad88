/*
 * Reuses inactive clones of one prototype instead of instantiating one per request. The
 * constructor fills a queue with count inactive clones. GetGameObject hands out the oldest queued
 * clone, and DestroyObject deactivates an object and queues it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool {
	
	Queue<GameObject> stackGO = new Queue<GameObject>();
	private GameObject _prototype;
	private bool _lockCount;

	public GameObjectPool(GameObject prototype, int count)
	{
		_prototype = prototype;
		stackGO.Clear ();		
		for(int i = 0; i < count; i++){
			stackGO.Enqueue(InitNewGO());
		}
	}
	
	public GameObjectPool(GameObject prototype, int count, bool lockCount) : this(prototype, count)
	{
		_lockCount = lockCount;
	}	
	
	/// <summary>
	/// Objects come back inactive, so callers activate them. When the queue is empty, a locked pool
	/// returns null instead of growing.
	/// </summary>
	public GameObject GetGameObject() {
		GameObject result = null;
		if(stackGO.Count > 0){
			result = stackGO.Dequeue();
		}
		else if(!_lockCount){
			result = InitNewGO();
		}
		return result;
	}
	
	public void DestroyObject(GameObject go) {
		go.SetActive(false); 
		// The Contains check keeps an object returned twice from being queued twice, at the cost
		// of a linear scan.
		if(!stackGO.Contains(go)) {
			stackGO.Enqueue(go);			
		}
	}

	public GameObject InitNewGO()
	{
		GameObject go = Object.Instantiate(_prototype) as GameObject;
		go.SetActive(false);
			return go;
	}
}
