/*
 * Counts the trucks still active in a level. The mission completes once RemoveTruck brings the
 * count to zero or below. The CompleteMission setter lets other code set or clear the flag
 * directly, without touching the count.
 */
using UnityEngine;
using System;
using com.torvazo.domain.level;

namespace torvazo.controllers.SpecialMission
{
	public class WarZoneSpecialMission : ISpecialMissionController
	{
		private bool _completeMission;

		#region ISpecialMissionController
		private static WarZoneSpecialMission _instance;
		public event Action OnInitialized;	

		private int _truckCount;

		private WarZoneSpecialMission()
		{

		}

		public static WarZoneSpecialMission Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new WarZoneSpecialMission();
				}
				return _instance;
			}
		}

		#endregion

		#region Mission Implementation

		public bool CompleteMission {
			set {
				this._completeMission = value;
			}
		}

		/// <summary>
		/// Clears the flag and the truck count, so a restarted level counts its own trucks.
		/// </summary>
		public void Reset()
		{
			this._completeMission = false;
			_truckCount = 0;
		}

		public bool CompleteSpecialLevel()
		{
			return _completeMission;
		}

		public void AddTruck(){
			_truckCount ++;
		}

		public void RemoveTruck(){
			_truckCount--;
			// The less-or-equal check means extra removals still complete the mission: two
			// AddTruck then three RemoveTruck calls leave -1, and the flag is set.
			if (_truckCount <= 0){
				_completeMission = true;
			}
		}
		#endregion
	}
}
