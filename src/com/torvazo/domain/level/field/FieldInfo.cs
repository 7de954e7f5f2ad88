using System;
using System.Collections.Generic;

namespace com.torvazo.domain.level.field
{
	/// <summary>
	/// The tile rows of a level: one line of comma-separated tile ids per row, bottom row first.
	/// </summary>
	public class FieldInfo
	{
		private List<List<int>> lines = new List<List<int>>();

		public void parse(string infoString)
		{
			foreach (string line in infoString.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
			{
				List<int> tiles = new List<int>();
				foreach (string tile in line.Split(','))
				{
					tiles.Add(int.Parse(tile.Trim()));
				}
				lines.Add(tiles);
			}
		}

		/// <summary>
		/// Rows count from the bottom; past the field there is no row and null is returned.
		/// </summary>
		public List<int> getTiles(int lineIndex)
		{
			if (lineIndex < 0 || lineIndex >= lines.Count)
			{
				return null;
			}
			return lines[lineIndex];
		}

		public int getFieldLength()
		{
			return lines.Count;
		}

		public void clear()
		{
			lines.Clear();
		}
	}
}
