/*
 * Reports the mission as complete at all times. Start adds a DarkLightBehaviour to the game
 * controller's object. CreateLight builds a point light that follows the tank.
 */
using UnityEngine;
using System;

public class SpaceSpecialMission : ISpecialMissionController
{
	private float timeToLightining = 8f;
	
	private static SpaceSpecialMission _instance;			

	public SpaceSpecialMission()
	{
	}

	#region ISpecialMissionController implementation	

	public event Action OnInitialized;

	public static SpaceSpecialMission Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SpaceSpecialMission();
			}
			return _instance;
		}
	}

	public void Reset()
	{		
	}

	public void Start()
	{
		// AddComponent runs on every call, so calling Start twice adds two behaviours.
		GameFacade.instance.gameController.gameObject.AddComponent<DarkLightBehaviour>();
	}

	private GameObject CreateLight()
	{
		GameObject lightGameObj = new GameObject();
		lightGameObj.name = "PointLight";
		Light lightComp = lightGameObj.AddComponent<Light>();
		lightComp.type = LightType.Point;
		// These products give a range of 3.36 and an intensity of 2.4.
		lightComp.range = 2f*1.68f;
		lightComp.intensity = 2f*1.2f;    
		// Parenting the light to the tank makes it move with the tank.
		lightGameObj.transform.parent = GameFacade.instance.gameController.tankController.transform;
		return lightGameObj;
	}
	#endregion

	public bool CompleteSpecialLevel()
	{
		// No progress is tracked, so Reset has nothing to clear.
		return true;
	}
}
