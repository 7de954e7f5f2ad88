/*
 * Singleton that turns an obstacle description into a scene object. getObstacle switches on the
 * obstacle type and either loads a fixed prefab from Resources or delegates to a per-environment
 * helper that switches on that environment's sub-type. It then instantiates the loaded prefab, and
 * radar obstacles are also registered with the enemy counter. A type with no match yields null and
 * nothing is created. The tile-collider getters only load a prefab by path built from a tile id,
 * leaving instantiation to the caller.
 */
using UnityEngine;

using com.torvazo.domain.level.elements.obstacles;

namespace com.torvazo.game.field.obstacles
{
	public class ObstaclesFactory
	{
		
		/// <summary>
		/// Created eagerly; the private constructor makes instance the only way to get one.
		/// </summary>
		private static ObstaclesFactory _instance = new ObstaclesFactory();
        public static ObstaclesFactory instance { get { return _instance; } }
        private ObstaclesFactory() { }		
		
		public GameObject getObstacle(ObstacleInfo info)
		{
			ObstacleType type = info.type;
			GameObject obs = null; 
			// Set only for the radar, marking the result to be counted among the enemies.
			bool atack = false;
			switch (type) 
			{
				case ObstacleType.eJungleTree:
					obs = Resources.Load ("prefabs/field/obstacles/JungleTree") as GameObject;
					break;
				case ObstacleType.ePrisoner:
					obs = Resources.Load ("prefabs/field/special/prisoner") as GameObject;
					break;
				case ObstacleType.ePrison:
					obs = Resources.Load ("prefabs/field/special/prison") as GameObject;
					break;
				case ObstacleType.eHealthPack:
					obs = Resources.Load ("prefabs/items/healthPack") as GameObject;
					break;
				case ObstacleType.eSeparator:
					obs = Resources.Load ("prefabs/items/separator") as GameObject;
					break;
				case ObstacleType.eRadar:
					obs = Resources.Load ("prefabs/field/special/radar") as GameObject;
					atack = true;
					break;
				case ObstacleType.eDesertObstacle:
					obs = GetDesertObstacle(info.obstacleDesert);
					break;
				case ObstacleType.eCityObstacle:
					obs = GetCityObstacle(info.obstacleCity);
					break;
				case ObstacleType.eWarZoneObstacle:
					obs = GetWarZoneObstacle(info.obstacleWarZone);
					break;
				case ObstacleType.eSpaceObstacle:
					obs = GetSpaceObstacle(info.obstacleSpace);
					break;
				case ObstacleType.eMarsObstacle:
					obs = GetMarsObstacle(info.obstacleMars);
					break;
			}
			
			// Resources.Load returns a prefab, so Instantiate is needed to get a scene copy. A
			// null prefab, from an unmatched type or a missing asset, returns null.
			if (obs != null)
			{
				GameObject res = Object.Instantiate(obs) as GameObject;
				if (atack)
				{
					// Registered after instantiation so the enemy counter holds the live copy, not
					// the prefab.
					EnemiesCountController.instance.AddEnemies(res);
				}
				return res;
			}
			return null;
		}
		
		public GameObject GetCityObstacle(ObstacleCity type)
		{
			// Returns the prefab only; the caller instantiates it.
			GameObject result = null;
			switch (type) 
			{
				case ObstacleCity.eBuilding1:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building1") as GameObject;
					break;
				case ObstacleCity.eBuilding2:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building2") as GameObject;
					break;
				case ObstacleCity.eBuilding3:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building3") as GameObject;
					break;
				case ObstacleCity.eBuilding4:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building4") as GameObject;
					break;
				case ObstacleCity.eBuilding5:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building5") as GameObject;
					break;
				case ObstacleCity.eBuilding6:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building6") as GameObject;
					break;
				case ObstacleCity.eBuilding7:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building7") as GameObject;
					break;
				case ObstacleCity.eBuilding8:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building8") as GameObject;
					break;
				case ObstacleCity.eBuilding9:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building9") as GameObject;
					break;
				case ObstacleCity.eBuilding10:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building10") as GameObject;
					break;
				case ObstacleCity.eBuilding11:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building11") as GameObject;
					break;
				case ObstacleCity.eBuilding12:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building12") as GameObject;
					break;
				case ObstacleCity.eBuilding13:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building13") as GameObject;
					break;
				case ObstacleCity.eBuilding14:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building14") as GameObject;
					break;
				case ObstacleCity.eBuilding15:
					result = Resources.Load ("prefabs/field/obstacles/buildings/building15") as GameObject;
					break;
				case ObstacleCity.eLimousine:
					result = Resources.Load ("prefabs/field/special/city/limousine") as GameObject;
					break;
				case ObstacleCity.eGrass1:
					result = Resources.Load ("prefabs/field/obstacles/buildings/grass1") as GameObject;
					break;
				case ObstacleCity.eGrass2:
					result = Resources.Load ("prefabs/field/obstacles/buildings/grass2") as GameObject;
					break;
				case ObstacleCity.eGrass3:
					result = Resources.Load ("prefabs/field/obstacles/buildings/grass3") as GameObject;
					break;
			}
			// Values with no named case fall back to cars. Enum values 1 through 10 map to "car"
			// plus the value, because minCarIndex - 1 is 0, so value 4 loads car4. Values outside
			// that range stay null.
			if (result == null)
			{
				int minCarIndex = 1;
				int maxCarIndex = 10;
				int currentTypeIndex = (int)type;
				if (minCarIndex <= currentTypeIndex && currentTypeIndex <= maxCarIndex)
				{
					result = Resources.Load ("prefabs/field/special/city/car" + (currentTypeIndex + minCarIndex - 1).ToString()) as GameObject;
				}
			}
			return result;
		}
		
		public GameObject GetDesertObstacle(ObstacleDesert type)
		{
			// Desert sub-types map one to one to prefabs; anything unmatched returns null.
			GameObject result = null;
			switch (type)
			{
				case ObstacleDesert.eDesertTree:
					result = Resources.Load ("prefabs/field/obstacles/DesertTree") as GameObject;
					break;
				case ObstacleDesert.eBluePrint:
					result = Resources.Load ("prefabs/field/special/desert/bluePrint") as GameObject;
					break;
				case ObstacleDesert.eDesertStone:
					result = Resources.Load ("prefabs/field/special/desert/desertStone") as GameObject;
					break;
				case ObstacleDesert.eDesertSpecialStone1:
					result = Resources.Load ("prefabs/field/special/desert/desertStone1") as GameObject;
					break;
				case ObstacleDesert.eDesertSpecialStone2:
					result = Resources.Load ("prefabs/field/special/desert/desertStone2") as GameObject;
					break;
				case ObstacleDesert.eDesertSpecialStone3:
					result = Resources.Load ("prefabs/field/special/desert/desertStone3") as GameObject;
					break;
				case ObstacleDesert.eDesertSpecialStone4:
					result = Resources.Load ("prefabs/field/special/desert/desertStone4") as GameObject;
					break;
				case ObstacleDesert.eDesertSpecialStone5:
					result = Resources.Load ("prefabs/field/special/desert/desertStone5") as GameObject;
					break;
				case ObstacleDesert.eDesertSpecialStone6:
					result = Resources.Load ("prefabs/field/special/desert/desertStone6") as GameObject;
					break;
			}
			return result;
		}
		
		/// <summary>
		/// These three helpers have default private access, so only getObstacle in this class calls
		/// them.
		/// </summary>
		GameObject GetWarZoneObstacle(ObstacleWarZone type)
		{
			GameObject result = null;
			switch (type)
			{
				case ObstacleWarZone.eTankDefence:
					result = Resources.Load ("prefabs/field/obstacles/TankDefence") as GameObject;
					break;
				case ObstacleWarZone.eMissileSilo:
					// The missile silo sub-type loads the truck prefab.
					result = Resources.Load ("prefabs/field/special/warzone/truck") as GameObject;
					break;
			}
			return result;
		}
		
		GameObject GetSpaceObstacle(ObstacleSpace type)
		{
			GameObject result = null;
			switch (type)
			{
				case ObstacleSpace.eSpaceStation1:
					result = Resources.Load ("prefabs/field/obstacles/space/SpaceStation1") as GameObject;
					break;
				case ObstacleSpace.eSpaceStation2:
					result = Resources.Load ("prefabs/field/obstacles/space/SpaceStation2") as GameObject;
					break;
				case ObstacleSpace.eTankDefence:
					// Space uses the same TankDefence prefab path as the war zone.
					result = Resources.Load ("prefabs/field/obstacles/TankDefence") as GameObject;
					break;
			}
			return result;
		}
		
		GameObject GetMarsObstacle(ObstacleMars type)
		{
			GameObject result = null;
			switch (type)
			{
				// Mars reuses the space station prefabs from the space folder.
				case ObstacleMars.eSpaceStation1:
					result = Resources.Load ("prefabs/field/obstacles/space/SpaceStation1") as GameObject;
					break;
				case ObstacleMars.eSpaceStation2:
					result = Resources.Load ("prefabs/field/obstacles/space/SpaceStation2") as GameObject;
					break;
			}
			
			return result;
		}
		
		public GameObject GetWarZoneTileCollider(string tileId)
		{
			// The path is the environment folder plus "colliderTile" and the id, so id "12" gives
			// colliderTile12. The prefab is returned uninstantiated, or null if it is absent.
			GameObject result = Resources.Load("prefabs/field/obstacles/warzone/colliderTile" + tileId) as GameObject;
			
			return result;
		}
		
		public GameObject GetSpaceTileCollider(string tileId)
		{
			GameObject result = Resources.Load("prefabs/field/obstacles/space/colliderTile" + tileId) as GameObject;
			
			return result;
		}
		
		public GameObject GetMarsTileCollider(string tileId)
		{
			GameObject result = Resources.Load("prefabs/field/obstacles/mars/colliderTile" + tileId) as GameObject;
			
			return result;
		}
		
	}
}
