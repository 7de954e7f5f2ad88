/*
 * Serializable set of scene references for an enemy vehicle: render object, turret, muzzle point,
 * bullet and shot-particle prefabs, and the obstacle probe point. It also starts and stops the
 * track sprites and particles that play while the vehicle moves.
 */
using UnityEngine;using System.Collections;using System;
[Serializable]
public class EnemyVehicleView
{
	public GameObject renderObject
	{
		get
		{
			return _renderObject;
		}
	}
	public GameObject turret
	{
		get 
		{
			return _turret;
		}
	}
	public Vector3 turretStartPosition
	{
		get 
		{
			// Returns the muzzle's world position at call time, so it follows the turret as it
			// moves.
			return _turretStartPosition.position;
		}
	}
	public GameObject bullet
	{
		get 
		{
			return _bullet;
		}
	}
	public Transform spherePos
	{
		get 
		{
			return _spherePos;
		}
	}
	public GameObject bulletShoots
	{
		get 
		{
			return _bulletShoots;
		}
	}
	
	[SerializeField] private GameObject _renderObject;
	[SerializeField] private GameObject _turret;
	[SerializeField] private Transform _turretStartPosition;
	[SerializeField] private GameObject _bullet;
	[SerializeField] private GameObject _bulletShoots;
	[SerializeField] private Transform _spherePos;
	
	[SerializeField] private GameObject cats;
	[SerializeField] private GameObject catsParticles;
	
	
	public void playMoveAnimation()
	{
		// Only direct children of cats are visited. Children without a tk2dAnimatedSprite are
		// skipped.
		foreach(Transform t in cats.transform) {
			if(t.GetComponent<tk2dAnimatedSprite>() != null) {
				t.GetComponent<tk2dAnimatedSprite>().Play();
			}
		}
		
		foreach(Transform t in catsParticles.transform) {
			if(t.particleSystem != null) {
				// Emission is switched instead of stopping the system, so particles already
				// emitted live out their lifetime.
				t.particleSystem.enableEmission = true;
			}
		}
	}
	
	public void stopMoveAnimation()
	{
		
		foreach(Transform t in cats.transform) {
			if(t.GetComponent<tk2dAnimatedSprite>() != null) {
				t.GetComponent<tk2dAnimatedSprite>().Stop();
			}
		}
		
		foreach(Transform t in catsParticles.transform) {
			if(t.particleSystem != null) {
				t.particleSystem.enableEmission = false;
			}
		}
	}
	
}
