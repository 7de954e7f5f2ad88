namespace com.torvazo.domain.units.weapons
{
	/// <summary>
	/// A weapon of one type with its settings; it can fire again once its reload time has passed.
	/// </summary>
	public class Weapon
	{
		private WeaponInfo info;
		private float timeSinceFire;

		public Weapon(WeaponType type, WeaponInfo info)
		{
			this.type = type;
			this.info = info;
			timeSinceFire = info.reloadTime;
		}

		public WeaponType type { get; private set; }
		public float speed { get { return info.speed; } }
		public float hitRange { get { return info.hitRange; } }
		public float damage { get { return info.damage; } }

		public bool canFire()
		{
			return timeSinceFire >= info.reloadTime;
		}

		public void fire()
		{
			timeSinceFire = 0;
		}

		public void reload(float seconds)
		{
			timeSinceFire += seconds;
		}
	}
}
