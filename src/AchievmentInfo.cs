/*
 * Mutable record of one achievement's text, progress, target, completion flag and type.
 */
using UnityEngine;

public class AchievmentInfo
{
	public string nameAchievment;
	public string terms;
	public int progress;
	public int termsDone;
	public bool done;
	public AchievmentType type;
}
