/*
 * Holds the parsed data of one level: a tile field kept by FieldInfo and lists of obstacles and
 * enemies read from a layer XML. parseElements walks each layer element, classifies it by its name
 * attribute with obstacles checked first, and hands the node to the matching Create method; layers
 * that match neither are skipped. The lists are returned directly, so callers see later parses and
 * clear, which empties them in place for reuse.
 */
using System.Collections.Generic;
using System.Xml;
using com.torvazo.domain.level.field;
using com.torvazo.domain.level.elements.enemies;
using com.torvazo.domain.level.elements.obstacles;
namespace com.torvazo.domain.level
{
	public class LevelInfo 
	{
		private FieldInfo fieldInfo;
		private List<ObstacleInfo> obstaclesInfo;
		private List<EnemyInfo> enemiesInfo;

		private string _level ;

		public LevelInfo ()
		{
			fieldInfo = new FieldInfo ();
			obstaclesInfo = new List<ObstacleInfo>();
			enemiesInfo = new List<EnemyInfo>();

		}
		
		public string level
		{
			get
			{
				return _level ;
			}
		}

		public List<int> getTiles( int lineIndex )
		{
			return fieldInfo.getTiles( lineIndex );
		}
		
		public List<ObstacleInfo> getObstacles()
		{
			return obstaclesInfo;
		}
		
		public List<EnemyInfo> getEnemies()
		{
			return enemiesInfo;
		}
		
		public int getFieldLength()
		{
			return fieldInfo.getFieldLength();
		}

		public void parseField( string infoString )
		{
			fieldInfo.parse( infoString );
		}

		public void parseElements(string infoString)
		{
			// _level keeps the raw XML text last passed in, not a name, and clear leaves it
			// unchanged.
			_level = infoString;
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(infoString);

			XmlNodeList nodeList = document.GetElementsByTagName("layer");
			
			foreach(XmlNode elementInfo in nodeList) 
			{
				// Each layer needs a name attribute; without one the indexer yields null and
				// reading Value throws.
				string name = elementInfo.Attributes["name"].Value;
				if (IsObstacle(name))
				{
					obstaclesInfo.Add( ObstacleInfo.Create(elementInfo));
					// continue makes a name known to both types count as an obstacle only.
					continue;
				}
				if (IsEnemy(name))
				{
					enemiesInfo.Add( EnemyInfo.Create(elementInfo));
				}
			}
		}
		private bool IsObstacle(string name)
		{
			if( ObstacleInfo.getType(name) != ObstacleInfo.ObstacleType.Unknown ) 
			{
				return true;
			}
			return false;
		}

		private bool IsEnemy(string name)
		{
			if( EnemyInfo.getType(name) != EnemyInfo.EnemyType.Unknown ) 
			{
				return true;
			}
			return false;
		}	
	
		public void clear() 
		{
			fieldInfo.clear();
			obstaclesInfo.Clear();
			enemiesInfo.Clear();
		}
	}
}
