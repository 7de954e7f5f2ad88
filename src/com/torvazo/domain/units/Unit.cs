using com.torvazo.domain.units.weapons;
using UnityEngine;

namespace com.torvazo.domain.units
{
	/// <summary>
	/// A unit's model: its speed and weapon; update runs each frame the game is not paused.
	/// </summary>
	public class Unit
	{
		public float speed;
		public Weapon weapon;

		public virtual void update()
		{
			if (weapon != null)
			{
				weapon.reload(Time.deltaTime);
			}
		}
	}
}
