/*
 * Counts the blueprints a level hides and the ones the player has found. Each AddPlanNeed or
 * FindPlan call sends found and total to the UI. The mission completes when the remaining count
 * falls to exactly zero.
 */
using UnityEngine;
using System;

public class DesertSpecialMission : ISpecialMissionController
{
	private static DesertSpecialMission _instance;
	private bool _completeMission;
	private int _planNeed;
	private int _maxPlan;
	private int _planFind;

	private DesertSpecialMission()
	{

	}
	#region ISpecialMissionController implementation
	public event Action OnInitialized;

	public static DesertSpecialMission Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new DesertSpecialMission();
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
		_completeMission = false;
		// Reset keeps the same instance and only zeroes the counters.
		_planNeed = 0;
		_maxPlan = 0;
		_planFind = 0;
	}
	#endregion

	public void FindPlan()
	{
		_planNeed--;
		_planFind++;
		Debug.Log("hiden plans = "+_planNeed);
		GameFacade.instance.gameController.uiController.BlueprintLeft(_planFind, _maxPlan);
		// This is an exact check: for example, two AddPlanNeed calls followed by two FindPlan
		// calls complete the mission on the second find.
		if (_planNeed == 0)
		{
			_completeMission = true;
		}
	}

	public void AddPlanNeed()
	{
		_planNeed++;
		_maxPlan++;		
		GameFacade.instance.gameController.uiController.BlueprintLeft(_planFind, _maxPlan);
		Debug.Log("Plans need = "+_planNeed);
	}
}
