/// <summary>
/// One level's saved result, star count and high score, built by ProgressLevelInfo.
/// </summary>
public struct LevelProgressInfo {
	public int stars;
	public int highScore;
}
