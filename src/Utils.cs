/*
 * Static helpers: a shared System.Random seeded from the milliseconds since midnight, and a
 * rectangle overlap test.
 */
using UnityEngine;
using System;

public class Utils
{
	private static System.Random random = new System.Random((int)TimeUtil.CurrentTimeMilliseconds());

	public static int Next ()
	{
		return random.Next();
	}
	
	public static int Next (int max)
	{
		return random.Next(max);
	}

	/// <summary>
	/// Compares only the x ranges, touching edges included; y and height are not read. Example: x 0
	/// width 10 against x 10 width 5 returns true.
	/// </summary>
	public static bool IntersectionRect(Rect first, Rect second)
	{
		if( (first.x<=second.x && second.x<=first.x+first.width)||
			(first.x<=second.x+second.width && second.x+second.width<=first.x+first.width)||
			(second.x<=first.x && first.x<=second.x+second.width)||
			(second.x<=first.x+first.width && first.x+first.width<=second.x+second.width)){
			return true;
		}
		return false;
	}
}
