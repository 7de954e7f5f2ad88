/*
 * Counts occupied prisons. AddPrison raises the count and RemovePrison lowers it, and the mission
 * completes when the count comes back to zero.
 */
using UnityEngine;
using System;

public class JungleSpecialMission : ISpecialMissionController
{
	private static JungleSpecialMission _instance;
	private bool _completeMission;
	private int _prisonFull=0;
	
	private JungleSpecialMission()
	{
	}

	#region ISpecialMissionController implementation	
	public event Action OnInitialized;

	public static JungleSpecialMission Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new JungleSpecialMission();
			}
			return _instance;
		}
	}

	public bool CompleteSpecialLevel()
	{
		return _completeMission;
	}

	public void Reset()
	{
		_prisonFull = 0;
		_completeMission = false;
	}
	#endregion

	public void RemovePrison()
	{
		_prisonFull--;
		Debug.Log("_prisonFull = "+_prisonFull);
		// Equality, not less-or-equal: three adds then three removes complete on the third
		// removal.
		if (_prisonFull == 0)
		{
			_completeMission = true;
		}
	}
	
	public void AddPrison()
	{
		_prisonFull++;
	}
}
