/*
 * Keeps a single completion flag. One DestroyRadar call completes the mission, and Reset clears
 * the flag on the same instance.
 */
using UnityEngine;
using System;

public class SnowSpecialMission : ISpecialMissionController
{
	private static SnowSpecialMission _instance;
	private bool _completeMission;	

	private SnowSpecialMission()
	{
	}

	#region ISpecialMissionController implementation
	public event Action OnInitialized;

	public static SnowSpecialMission Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SnowSpecialMission();
			}
			return _instance;
		}
	}

	public bool CompleteSpecialLevel ()
	{
		return _completeMission;
	}

	public void Reset ()
	{
		_completeMission = false;
	}
	#endregion

	/// <summary>
	/// Nothing counts radars here, so the first call completes the mission.
	/// </summary>
	public void DestroyRadar()
	{
		_completeMission = true;
	}
}
