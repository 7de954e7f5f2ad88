using UnityEngine;
using System;

/// <summary>
/// Time utils.
/// </summary>
public class TimeUtil
{
	/// <summary>
	/// Currents the time milliseconds.
	/// </summary>
	/// <returns>The time milliseconds.</returns>
	public static long CurrentTimeMilliseconds ()
	{
		// Counts only milliseconds since local midnight, so the value stays below 86,400,000 and
		// repeats every day; 13:05:02.250 gives 47,102,250.
		DateTime dt = DateTime.Now;
		long currentTimeMillis = dt.Hour * 60 * 60 * 1000
					+ dt.Minute * 60 * 1000
					+ dt.Second * 1000
					+ dt.Millisecond;
		return currentTimeMillis;
	}
}
