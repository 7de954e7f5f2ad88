/*
 * Base MonoBehaviour whose OnDestroy calls the overridable dealloc. It adds helpers that run
 * updateBehaviour on every BaseBehaviour of a GameObject and that register this object with
 * GameFacade's gameController.
 */
using UnityEngine;

public class BaseBehaviour : MonoBehaviour, IDealloc
{
	public virtual void dealloc()
	{
	}

	public virtual void Start()
	{
	}

	public void OnDestroy()
	{
		dealloc();
	}

	public virtual void updateBehaviour ()
	{
	}

	protected void updateBehavioursForObject (GameObject unit)
	{
		if (unit == null) {
			return;
		}
		BaseBehaviour[] behaviours = unit.GetComponents <BaseBehaviour>();
		foreach (BaseBehaviour behaviour in behaviours) {
			behaviour.updateBehaviour ();
		}
	}

	protected void registerBehaviour ()
	{
		GameFacade.instance.gameController.registerBehaviour (gameObject);
	}
}
