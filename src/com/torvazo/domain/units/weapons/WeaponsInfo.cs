/*
 * Reads the player's weapon settings from an XML text asset into a dictionary keyed by WeaponType.
 * The internal helpers also serve EnemySettings: ReadNodes loads a Resources file and picks out
 * its elements by tag, Value parses one numeric attribute, and Read builds a WeaponInfo.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace com.torvazo.domain.units.weapons
{
	/// <summary>
	/// The player's weapons, one per WeaponType, read from Resources/weapons.
	/// </summary>
	public class WeaponsInfo
	{
		private static WeaponsInfo _instance = new WeaponsInfo();
		public Dictionary<WeaponType, WeaponInfo> weaponsInfo = new Dictionary<WeaponType, WeaponInfo>();

		private WeaponsInfo()
		{
		}

		public static WeaponsInfo instance
		{
			get { return _instance; }
		}

		public void Load()
		{
			// A file with no weapon elements leaves the dictionary empty, so each later call reads
			// the file again.
			if (weaponsInfo.Count > 0)
			{
				return;
			}
			foreach (XmlNode node in ReadNodes("weapons", "weapon"))
			{
				// A type attribute that names no WeaponType throws. When two nodes share a type,
				// the later one wins.
				weaponsInfo[(WeaponType)System.Enum.Parse(typeof(WeaponType), node.Attributes["type"].Value)] = Read(node);
			}
		}

		internal static XmlNodeList ReadNodes(string file, string tag)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(((TextAsset)Resources.Load(file)).text);
			return document.GetElementsByTagName(tag);
		}

		internal static float Value(XmlNode node, string name)
		{
			// The invariant culture reads "0.5" as 0.5 whatever the device locale is. A missing
			// attribute throws NullReferenceException.
			return float.Parse(node.Attributes[name].Value, CultureInfo.InvariantCulture);
		}

		internal static WeaponInfo Read(XmlNode node)
		{
			WeaponInfo info = new WeaponInfo();
			info.speed = Value(node, "speed");
			info.hitRange = Value(node, "hitRange");
			info.damage = Value(node, "damage");
			info.reloadTime = Value(node, "reloadTime");
			return info;
		}
	}
}
