using System;

namespace com.torvazo.domain.units.weapons
{
	/// <summary>
	/// Settings of one weapon: bullet speed (units a second), range (units), damage and the seconds
	/// between shots.
	/// </summary>
	[Serializable]
	public class WeaponInfo
	{
		public float speed;
		public float hitRange;
		public float damage;
		public float reloadTime;
	}
}
