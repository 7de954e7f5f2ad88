/*
 * Serializable data for one enemy vehicle. It holds tuning values, which ImportInfo overwrites for
 * typed vehicles, together with runtime state that EnemyVehicleBehaviour reads and writes each
 * frame: distance, fire timer, state, sleep flag and obstacle count.
 */
using UnityEngine;using System.Collections;using System;
[Serializable]
public class EnemyVehicleModel
{	
	public int speed = 1;
	public int countObstacleRegister
	{
		get
		{
			return _countObstacleRegister;
		}
		/*хак который убирает проблему с минусовымы значениями '_countObstacleRegister' */
		set
		{
			// The setter accepts a value only if the old count plus the value is not negative.
			// From 0, setting -1 gives -1 and is refused, so the count stays 0. From 1, setting 0
			// gives 1 and is accepted.
			if(_countObstacleRegister + value >= 0)
				_countObstacleRegister = value;
		}
	}
	private int _countObstacleRegister;
	public float distanceToPlayer { get; set; }
	public float minDistanceToPlayerStop = 0.5f;
	public float lastFireTime { get; set; }
	public Vector3 _rotateTarget { get; set; }
	public EnemyVehicleBehaviour.State currentState = EnemyVehicleBehaviour.State.Idle;
	public com.torvazo.domain.units.weapons.WeaponType weaponType;	
	public com.torvazo.domain.units.weapons.WeaponInfo weapon;
	public float minDistanceFire;
	public float maxDistanceWork;
	public bool sleep = true;
	public int point;
}
