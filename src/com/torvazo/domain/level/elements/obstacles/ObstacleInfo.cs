using System;
using System.Globalization;
using System.Xml;
using com.torvazo.domain.level.elements;

namespace com.torvazo.domain.level.elements.obstacles
{
	/// <summary>
	/// An obstacle layer of a level: its grid position and type. The layer name is the enum member
	/// name without the leading "e" and with a lower-case first letter, for example "jungleTree".
	/// </summary>
	public class ObstacleInfo : ElementInfo
	{
		/// <summary>
		/// Which enum a layer name belongs to; Unknown marks a name that is no obstacle.
		/// </summary>
		public enum ObstacleType
		{
			Unknown,
			Common,
			Desert,
			City,
			WarZone,
			Space,
			Mars
		}

		public com.torvazo.domain.level.elements.obstacles.ObstacleType type;
		public ObstacleDesert obstacleDesert;
		public ObstacleCity obstacleCity;
		public ObstacleWarZone obstacleWarZone;
		public ObstacleSpace obstacleSpace;
		public ObstacleMars obstacleMars;

		public ObstacleInfo(int x, int y) : base(x, y)
		{
		}

		public static ObstacleInfo Create(XmlNode layer)
		{
			string name = layer.Attributes["name"].Value;
			string[] position = layer.Attributes["position"].Value.Split(',');
			ObstacleInfo info = new ObstacleInfo((int)float.Parse(position[0], CultureInfo.InvariantCulture), (int)float.Parse(position[1], CultureInfo.InvariantCulture));
			string member = MemberName(name);
			switch (getType(name))
			{
				case ObstacleType.Common:
					info.type = Parse<com.torvazo.domain.level.elements.obstacles.ObstacleType>(member);
					break;
				case ObstacleType.Desert:
					info.type = com.torvazo.domain.level.elements.obstacles.ObstacleType.eDesertObstacle;
					info.obstacleDesert = Parse<ObstacleDesert>(member);
					break;
				case ObstacleType.City:
					info.type = com.torvazo.domain.level.elements.obstacles.ObstacleType.eCityObstacle;
					info.obstacleCity = Parse<ObstacleCity>(member);
					break;
				case ObstacleType.WarZone:
					info.type = com.torvazo.domain.level.elements.obstacles.ObstacleType.eWarZoneObstacle;
					info.obstacleWarZone = Parse<ObstacleWarZone>(member);
					break;
				case ObstacleType.Space:
					info.type = com.torvazo.domain.level.elements.obstacles.ObstacleType.eSpaceObstacle;
					info.obstacleSpace = Parse<ObstacleSpace>(member);
					break;
				case ObstacleType.Mars:
					info.type = com.torvazo.domain.level.elements.obstacles.ObstacleType.eMarsObstacle;
					info.obstacleMars = Parse<ObstacleMars>(member);
					break;
			}
			return info;
		}

		/// <summary>
		/// The broad types come first; of the location enums the current location's is tried
		/// first, so a name two locations share (tankDefence, spaceStation1) goes to the current one.
		/// </summary>
		public static ObstacleType getType(string name)
		{
			string member = MemberName(name);
			if (Defined(typeof(com.torvazo.domain.level.elements.obstacles.ObstacleType), member) && !member.EndsWith("Obstacle"))
			{
				return ObstacleType.Common;
			}
			ObstacleType[] order = { LocationType(GameFacade.globalValues.currentLevelType), ObstacleType.Desert, ObstacleType.City, ObstacleType.WarZone, ObstacleType.Space, ObstacleType.Mars };
			foreach (ObstacleType location in order)
			{
				if (location != ObstacleType.Unknown && Defined(EnumOf(location), member))
				{
					return location;
				}
			}
			return ObstacleType.Unknown;
		}

		private static ObstacleType LocationType(LevelType levelType)
		{
			switch (levelType)
			{
				case LevelType.eDesert: return ObstacleType.Desert;
				case LevelType.eCity: return ObstacleType.City;
				case LevelType.eWarZone: return ObstacleType.WarZone;
				case LevelType.eSpace: return ObstacleType.Space;
				case LevelType.eMars: return ObstacleType.Mars;
			}
			return ObstacleType.Unknown;
		}

		private static Type EnumOf(ObstacleType location)
		{
			switch (location)
			{
				case ObstacleType.Desert: return typeof(ObstacleDesert);
				case ObstacleType.City: return typeof(ObstacleCity);
				case ObstacleType.WarZone: return typeof(ObstacleWarZone);
				case ObstacleType.Space: return typeof(ObstacleSpace);
			}
			return typeof(ObstacleMars);
		}

		internal static string MemberName(string name)
		{
			return name.Length == 0 ? "" : "e" + char.ToUpperInvariant(name[0]) + name.Substring(1);
		}

		internal static bool Defined(Type enumType, string member)
		{
			return member != "eNone" && Enum.IsDefined(enumType, member);
		}

		private static T Parse<T>(string member)
		{
			return (T)Enum.Parse(typeof(T), member);
		}
	}
}
