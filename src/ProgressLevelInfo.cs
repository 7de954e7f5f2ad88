/*
 * Turns the parsed progress plist into per-location lists of LevelProgressInfo and per-location
 * star totals, and writes level results back. The constructor maps every LevelType except eNone to
 * its plist key, then for each location reads an array of level tables holding stars and
 * highScore. SaveLevelResult edits the kept plist table in place and saves the whole table to
 * persistent storage; the lists and totals built at construction are not updated, so they reflect
 * the new result only after a fresh Parse.
 */
using System.Collections;
using System.Collections.Generic;
using com.torvazo.domain.level;
using UnityEngine;

public class ProgressLevelInfo {
	private Hashtable _plistHashtable;
	private Dictionary<LevelType, List<LevelProgressInfo>> _levelProgress = new Dictionary<LevelType, List<LevelProgressInfo>>();
	private Dictionary<LevelType, int> _levelsStars = new Dictionary<LevelType, int> ();
	private Dictionary<LevelType, string> nameHashtable = new Dictionary<LevelType, string>();

	public ProgressLevelInfo(Hashtable hashtable) {
		_plistHashtable = hashtable;
		nameHashtable.Add(LevelType.eJungle, "Jungle");
		nameHashtable.Add(LevelType.eDesert, "Desert");
		nameHashtable.Add(LevelType.eSnow, "Snow");
		nameHashtable.Add(LevelType.eCity, "City");
		nameHashtable.Add(LevelType.eWarZone, "WarZone");
		nameHashtable.Add(LevelType.eSpace, "Space");
        nameHashtable.Add(LevelType.eMars, "Mars");
		InitLevel(LevelType.eJungle);
		InitLevel(LevelType.eDesert);
		InitLevel(LevelType.eSnow);
		InitLevel(LevelType.eCity);
		InitLevel(LevelType.eWarZone);
		InitLevel(LevelType.eSpace);
        InitLevel(LevelType.eMars);
	}
		

	private void InitLevel(LevelType type) {
		// Each location key must exist and hold an ArrayList; a missing key yields null, and
		// ParseLevelsInfo then fails when it reads Count.
		ArrayList level = (ArrayList)_plistHashtable[nameHashtable[type]];
		ParseLevelsInfo(level, type);
	}

	private void ParseLevelsInfo(ArrayList hashtable, LevelType type) {
		List<LevelProgressInfo> info = new List<LevelProgressInfo> ();
		int starInLevel = 0;
		for(int i = 0; i < hashtable.Count; i++) {
			LevelProgressInfo progress = GetInfoAboutLevel((Hashtable)hashtable[i]);
			info.Add(progress);
			starInLevel += progress.stars;
		}
		// Add throws on a repeated location; the constructor parses each location exactly once.
		_levelsStars.Add(type, starInLevel);
		_levelProgress.Add (type, info);
	}


	private LevelProgressInfo GetInfoAboutLevel(Hashtable level) {
		// Both values must be boxed ints; unboxing any other type, such as a long, throws
		// InvalidCastException.
		int stars = (int)level["stars"];
		int highScore = (int)level["highScore"];
		return new LevelProgressInfo() { highScore = highScore, stars = stars};
	}

	public void SaveLevelResult(int stars, int highscore) {
		LevelType type = GameFacade.globalValues.currentLevelType;
		int index = GameFacade.globalValues.currentLevel;
		ArrayList level = (ArrayList)_plistHashtable[nameHashtable[type]];
		// currentLevel is one-based, so level 1 edits entry 0.
		Hashtable currentLevelInfo = (Hashtable) level[index - 1];
		currentLevelInfo["stars"] = stars;
		currentLevelInfo["highScore"] = highscore;
		PListManager.SavePlistToFile(Application.persistentDataPath + "/ProgressGame.txt", _plistHashtable);
	}
			
	public Dictionary<LevelType, List<LevelProgressInfo>> levelProgress { get { return _levelProgress; } }

	public int GetLevelStars(LevelType type) {
		return _levelsStars[type];
	}
}
