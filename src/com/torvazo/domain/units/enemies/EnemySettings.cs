using System.Collections.Generic;
using System.Xml;
using com.torvazo.domain.level.elements.enemies;
using com.torvazo.domain.units.weapons;

namespace com.torvazo.domain.units.enemies
{
	/// <summary>
	/// Settings of one enemy kind: speed, the distances at which it fires, works and stops, its
	/// health and its weapon.
	/// </summary>
	public class EnemySetting
	{
		public int speed;
		public float minDistanceFire;
		public float maxDistanceWork;
		public float minDistanceToPlayerStop;
		public float health;
		public WeaponInfo weaponInfo;
	}

	/// <summary>
	/// Every enemy kind's settings, read once from Resources/enemies.
	/// </summary>
	public class EnemySettings
	{
		private static EnemySettings _instance = new EnemySettings();
		public Dictionary<EnemyType, EnemySetting> enemySettings = new Dictionary<EnemyType, EnemySetting>();

		private EnemySettings()
		{
		}

		public static EnemySettings instance
		{
			get { return _instance; }
		}

		public void Load()
		{
			if (enemySettings.Count > 0)
			{
				return;
			}
			foreach (XmlNode node in WeaponsInfo.ReadNodes("enemies", "enemy"))
			{
				EnemySetting setting = new EnemySetting();
				setting.speed = (int)WeaponsInfo.Value(node, "speed");
				setting.minDistanceFire = WeaponsInfo.Value(node, "minDistanceFire");
				setting.maxDistanceWork = WeaponsInfo.Value(node, "maxDistanceWork");
				setting.minDistanceToPlayerStop = WeaponsInfo.Value(node, "minDistanceToPlayerStop");
				setting.health = WeaponsInfo.Value(node, "health");
				setting.weaponInfo = WeaponsInfo.Read(node["weapon"]);
				enemySettings[(EnemyType)System.Enum.Parse(typeof(EnemyType), node.Attributes["type"].Value)] = setting;
			}
		}
	}
}
