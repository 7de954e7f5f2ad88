/*
 * Loads the limousine route points from the current level's XML and tracks whether the limousine
 * mission has been finished. The constructor parses the points, so the first call to Instance
 * builds the route for whichever level LevelsInfo reports at that moment. Reset clears the flag
 * and the points and drops the instance, so the next call to Instance parses the level again.
 * LimusineFinish sets the flag that CompleteSpecialLevel returns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class CitySpecialMission : ISpecialMissionController
{
	private static CitySpecialMission _instance;
	private bool _completeMission;
	private Dictionary<int, Vector3> _limousineDots;

	private CitySpecialMission()
	{
		ParsePoints(com.torvazo.domain.level.LevelsInfo.instance.getLevelInfo().level);
	}

	#region ISpecialMissionController implementation
	public event Action OnInitialized;

	public Dictionary<int, Vector3> LimousineDots
	{
		get
		{
			return _limousineDots;
		}
	}

	public static CitySpecialMission Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CitySpecialMission();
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
		// After this line the old instance keeps an empty dictionary, so callers must get Instance
		// again instead of keeping a reference.
		_limousineDots.Clear();
		_instance = null;
	}
	#endregion

	public void LimusineFinish()
	{
		_completeMission = true;
	}

	public void ParsePoints(string Level)
	{
		_limousineDots = new Dictionary<int, Vector3>();
		XmlDocument document = new XmlDocument();		
		document.LoadXml(Level);			
        XmlNodeList layers = document.GetElementsByTagName("layer");
		foreach (XmlNode layerNode in layers)
		{			
			// Only layers whose name is a whole number from 0 to 99 become route points, and the
			// name is used as the point's key.
			if (IsDot(layerNode.Attributes["name"].Value))
			{				
				var splitted = layerNode.Attributes["position"].Value.Split(new char[]{','});
				var pointNumber = int.Parse(layerNode.Attributes["name"].Value);
				// A position of "12,34" gives (12, 34, 0); int.Parse throws on fractional or
				// missing parts.
				var point = new Vector3(int.Parse(splitted[0]), int.Parse(splitted[1]), 0);
				// If two layers have the same number, the first one parsed is kept.
				if (!_limousineDots.ContainsKey(pointNumber))
				{
					_limousineDots.Add(pointNumber, point);
				}
			}
		}
	}

	public bool IsDot(string name)
	{
		// The match is exact string equality, so "05" or "100" is not a point.
		for (int i=0;i<100;i++)
		{
			if (name.Equals(i.ToString()))
			{
				return true;
			}
		}
		return false;
	}
}
