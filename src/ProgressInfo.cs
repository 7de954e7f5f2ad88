/*
 * Process-wide singleton wrapping one ProgressLevelInfo; Parse must run first, since every other
 * call reads the wrapped object, and each later Parse replaces the previous progress.
 */
using System.Collections;
using System.Collections.Generic;
using com.torvazo.domain.level;

public class ProgressInfo {
    private ProgressInfo(){}
    private static ProgressInfo _instance = new ProgressInfo();
    private ProgressLevelInfo _progressLevelInfo;
    public static ProgressInfo instance { get {return _instance;} }

    public void Parse(Hashtable hashTable) {
        _progressLevelInfo = new ProgressLevelInfo(hashTable);
    }

    public void SaveLevelResult(int stars, int highscore) {
       _progressLevelInfo.SaveLevelResult(stars, highscore);
    }

    /// <summary>
    /// Throws KeyNotFoundException for eNone, which parsing never fills.
    /// </summary>
    public List<LevelProgressInfo> GetLevelsInfo(LevelType type) {
        return _progressLevelInfo.levelProgress[type];
    }

	public int GetCurrentStars(LevelType type) {
		return _progressLevelInfo.GetLevelStars(type);
	}
}
