/*
 * Keeps one LevelInfo behind a static instance and refills it for each level. loadLevel clears it
 * and turns the level type and index into a single resource number by adding a per-type offset in
 * tens. It then loads the field from "Field/L" and the elements from "Levels/LO" followed by that
 * number, and records a boss index in the global values. A level type without a case leaves
 * LevelInfo empty and the boss index unchanged.
 */
using com.torvazo.domain.level.elements.obstacles;
using com.torvazo.domain.level.elements.enemies;
using UnityEngine;

namespace com.torvazo.domain.level
{
	public class LevelsInfo
	{
		private LevelInfo levelInfo;

		private LevelsInfo ()
		{
			levelInfo = new LevelInfo();
		}
				
		private static LevelsInfo _instance = new LevelsInfo();
		
		public static LevelsInfo instance
		{
			get { return _instance; }
		}
	
		/// <summary>
		/// The same object comes back on each call, so a reference kept from earlier shows
		/// whichever level was loaded last.
		/// </summary>
		public LevelInfo getLevelInfo() 
		{			
			return levelInfo; 
		}

		public void loadLevel(LevelType levelType, int levelIndex) 
		{
			levelInfo.clear();
		
			switch (levelType)  
			{
				case LevelType.eJungle:
				{
						loadLevelFiles(levelIndex);
						GameFacade.globalValues.bossIndex = 1 ;
						break;
				}
				case LevelType.eDesert:
				{
					loadLevelFiles(levelIndex + 10 );
					GameFacade.globalValues.bossIndex = 2;
					break;
				}
			
				case LevelType.eSnow:
				{
					// For example, eSnow with levelIndex 3 loads number 23 ("Field/L23" and
					// "Levels/LO23") and sets bossIndex 3. Numbers from different types stay apart
					// only while a type's indices span fewer than ten values.
					loadLevelFiles(levelIndex + 20 );
					GameFacade.globalValues.bossIndex = 3;
					break;
				}
				case LevelType.eCity:
				{
					loadLevelFiles(levelIndex + 30 );
					GameFacade.globalValues.bossIndex = 4;
					break;
				}
				case LevelType.eWarZone:
				{
					loadLevelFiles(levelIndex + 40 );
					GameFacade.globalValues.bossIndex = 5;
					break;
				}
				case LevelType.eSpace:
				{
					loadLevelFiles(levelIndex + 50 );
					GameFacade.globalValues.bossIndex = 6;
					break;
				}
				case LevelType.eMars:
				{
					loadLevelFiles(levelIndex + 60 );
					// For Mars the boss follows the index, so levelIndex 2 gives bossIndex 6.
					GameFacade.globalValues.bossIndex = levelIndex + 4;
					break ;
				}

			}
		}
		
		/// <summary>
		/// The field is parsed before the obstacles.
		/// </summary>
		private void loadLevelFiles(int levelIndex) 
		{
			loadField(levelIndex); 
			loadObstacles(levelIndex); 
		}
		
		private void loadField( string path ) 
		{
			TextAsset textAsset = (TextAsset)Resources.Load( path );
			levelInfo.parseField( textAsset.text );
		}

		private void loadObstacles(int levelIndex ) 
		{
			string path = "Levels/LO" + levelIndex;
			// The resource must exist, because Resources.Load returns null for a missing path and
			// reading text then throws.
			TextAsset textAsset = (TextAsset)Resources.Load( path );
			levelInfo.parseElements( textAsset.text ) ;
		}	
		
		private void loadObstacles(string path) 
		{
			TextAsset textAsset = (TextAsset)Resources.Load( path );
			levelInfo.parseElements( textAsset.text ) ;
		}
		
		private void loadField(int levelIndex ) 
		{
			string path = "Field/L" + levelIndex;
			TextAsset textAsset = (TextAsset)Resources.Load( path );
			levelInfo.parseField( textAsset.text );
		}
	}
}
