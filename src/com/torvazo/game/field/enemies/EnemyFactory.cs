/*
 * Singleton factory that maps an EnemyType to a prefab path under Resources, then instantiates and
 * returns a new object. It returns null for a type with no case. Limo variants reuse ordinary
 * enemy prefabs and get a LimoTargerSelect component added to the new instance. The limo flag is
 * instance state that the switch sets and the limo branch clears before returning. FieldView sets
 * the returned object's parent and position.
 */
using UnityEngine;
using com.torvazo.domain.level.elements.enemies;

namespace com.torvazo.game.field.enemies {
	public class EnemyFactory {
		
		private EnemyFactory() {}
		
		/// <summary>
		/// Created once when the class is first used; the private constructor stops any other
		/// instance.
		/// </summary>
		private static EnemyFactory _instance = new EnemyFactory();
		
		public static EnemyFactory instance {
			get {
				return _instance;
			}
		}
		/// <summary>
		/// Carries the choice from the switch to the code after it, and is cleared before returning
		/// so the next call starts false.
		/// </summary>
		private bool limo = false;
		public GameObject GetEnemy(EnemyType type) {
			// Loads the prefab from Resources on every call; an EnemyType with no case leaves it
			// null.
			GameObject prefab = null;
			switch (type) {
			case EnemyType.eSoldier:
				prefab = Resources.Load("prefabs/enemy/soldier") as GameObject;
				break;
			case EnemyType.eQuadbike:
				prefab = Resources.Load("prefabs/enemy/bike") as GameObject;
				break;
			case EnemyType.eTank1:
				prefab = Resources.Load("prefabs/enemy/tankEnemy1") as GameObject;
				break;
			case EnemyType.eTank2:
				prefab = Resources.Load("prefabs/enemy/tankEnemy2") as GameObject;
				break;
			case EnemyType.eTank3:
				prefab = Resources.Load("prefabs/enemy/tankEnemy3") as GameObject;
				break;
			case EnemyType.eTank4:
				prefab = Resources.Load("prefabs/enemy/tankEnemy4") as GameObject;
				break;
			case EnemyType.eTank5:
				prefab = Resources.Load("prefabs/enemy/tankEnemy5") as GameObject;
				break;
			case EnemyType.eTank6:
				prefab = Resources.Load("prefabs/enemy/tankEnemy6") as GameObject;
				break;
			case EnemyType.eTank7:
				prefab = Resources.Load("prefabs/enemy/tankEnemy7") as GameObject;
				break;
			case EnemyType.eTank8:
				prefab = Resources.Load("prefabs/enemy/tankEnemy8") as GameObject;
				break;
			case EnemyType.eTank9:
				prefab = Resources.Load("prefabs/enemy/tankEnemy9") as GameObject;
				break;
			case EnemyType.eTank10:
				prefab = Resources.Load("prefabs/enemy/tankEnemy10") as GameObject;
				break;
			case EnemyType.eStandSold:
				prefab = Resources.Load("prefabs/enemy/standsold") as GameObject;
				break;
			case EnemyType.eStandHeli:
				prefab = Resources.Load("prefabs/enemy/standheli") as GameObject;
				break;
			case EnemyType.eHelicopter:
				prefab = Resources.Load("prefabs/enemy/heli") as GameObject;
				break;
			case EnemyType.eJet:
				prefab = Resources.Load("prefabs/enemy/plane") as GameObject;
				break;
			case EnemyType.eRobot:
				prefab = Resources.Load("prefabs/enemy/robot") as GameObject;
				break;
			case EnemyType.eAlien:
				prefab = Resources.Load("prefabs/enemy/Alien") as GameObject;
				break;
			// Limo variants load the plain enemy prefabs. The exceptions are eLimoSoldier, which
			// uses soldier2, and eLimoTank2 and eLimoTank3, which use tankEnemy1 and tankEnemy2.
			case EnemyType.eLimoSoldier:
				prefab = Resources.Load("prefabs/enemy/soldier2") as GameObject;
				limo = true;
				break;
			case EnemyType.eLimoBike:
				prefab = Resources.Load("prefabs/enemy/bike") as GameObject;
				limo = true;
				break;
			case EnemyType.eLimoTank2:
				prefab = Resources.Load("prefabs/enemy/tankEnemy1") as GameObject;
				limo = true;
				break;
			case EnemyType.eLimoTank3:
				prefab = Resources.Load("prefabs/enemy/tankEnemy2") as GameObject;
				limo = true;
				break;
			case EnemyType.eLimoStandSold:
				prefab = Resources.Load("prefabs/enemy/standsold") as GameObject;
				limo = true;
				break;
			case EnemyType.eLimoRobot:
				prefab = Resources.Load("prefabs/enemy/robot") as GameObject;
				limo = true;
				break;
			case EnemyType.eMountedCannon:
				prefab = Resources.Load("prefabs/enemy/cannon") as GameObject;
				break;
			}
			// The component is added to the new instance, not to the loaded prefab.
			if(limo){
			GameObject enemy = GameObject.Instantiate(prefab) as GameObject;
				enemy.AddComponent<LimoTargerSelect>();
				limo = false;
				return enemy;
			}
			if(prefab != null) {
				return GameObject.Instantiate(prefab) as GameObject;
			}
			return null;
		}
	}
}
