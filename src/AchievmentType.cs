/// <summary>
/// Achievement kinds; the menu reports LevelsStar with its count of levels having three or more
/// stars.
/// </summary>
public enum AchievmentType {
		None,
		Tanks,
		Mission,
		Boss,
		LevelsStar,
		Helicopter,
		Planes,
		HealthPack,
		Robots,
		Soldiers,
		Shotgun,
		Flamethrower,
		Missile,
		Point,
		TimePlay,
		MissionInTime
	}
