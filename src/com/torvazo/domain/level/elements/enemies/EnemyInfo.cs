using System.Globalization;
using System.Xml;
using com.torvazo.domain.level.elements;
using com.torvazo.domain.level.elements.obstacles;

namespace com.torvazo.domain.level.elements.enemies
{
	/// <summary>
	/// An enemy layer of a level: its grid position and type, named as the EnemyType member without
	/// the leading "e" and with a lower-case first letter, for example "soldier" or "tank3".
	/// </summary>
	public class EnemyInfo : ElementInfo
	{
		/// <summary>
		/// Unknown marks a layer name that is no enemy.
		/// </summary>
		public enum EnemyType
		{
			Unknown,
			Enemy
		}

		public com.torvazo.domain.level.elements.enemies.EnemyType type;

		public EnemyInfo(int x, int y) : base(x, y)
		{
		}

		public static EnemyInfo Create(XmlNode layer)
		{
			string[] position = layer.Attributes["position"].Value.Split(',');
			EnemyInfo info = new EnemyInfo((int)float.Parse(position[0], CultureInfo.InvariantCulture), (int)float.Parse(position[1], CultureInfo.InvariantCulture));
			info.type = (com.torvazo.domain.level.elements.enemies.EnemyType)System.Enum.Parse(typeof(com.torvazo.domain.level.elements.enemies.EnemyType), ObstacleInfo.MemberName(layer.Attributes["name"].Value));
			return info;
		}

		public static EnemyType getType(string name)
		{
			if (ObstacleInfo.Defined(typeof(com.torvazo.domain.level.elements.enemies.EnemyType), ObstacleInfo.MemberName(name)))
			{
				return EnemyType.Enemy;
			}
			return EnemyType.Unknown;
		}
	}
}
