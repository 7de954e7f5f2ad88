/*
 * Keeps one shared set of achievements, built when the type is first used. The constructor
 * registers twenty entries through SetInfo; each entry loads its saved progress from PlayerPrefs,
 * goes into a list, and goes into a dictionary keyed by a medal id. Game code reports progress by
 * AchievmentType. AddAchievmentProgress adds to the count and SetAchievment overwrites it. In both
 * cases an entry is marked done once its progress reaches termsDone, and the new value is saved
 * straight back to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievmentController
{
	/// <summary>
	/// Holds the entries in registration order; both progress methods walk this list and match on
	/// type.
	/// </summary>
	private List<AchievmentInfo> _allAchievment = new List<AchievmentInfo>();

	public AchievmentInfo tankKilla = new AchievmentInfo();
	public AchievmentInfo warmingUp = new AchievmentInfo();
	public AchievmentInfo youreFired = new AchievmentInfo();
	public AchievmentInfo medalOfHonour = new AchievmentInfo();
	public AchievmentInfo choopperSuey = new AchievmentInfo();
	public AchievmentInfo topGun = new AchievmentInfo();
	public AchievmentInfo doctorDoom = new AchievmentInfo();
	public AchievmentInfo iKilledRobot = new AchievmentInfo();
	public AchievmentInfo lousyBoyfriend = new AchievmentInfo();
	public AchievmentInfo killFrenzy = new AchievmentInfo();
	public AchievmentInfo mvp = new AchievmentInfo();
	public AchievmentInfo lordOfWar = new AchievmentInfo();
	public AchievmentInfo norris = new AchievmentInfo();
	public AchievmentInfo getSomeFreshAir = new AchievmentInfo();
	public AchievmentInfo ultimateTank = new AchievmentInfo();
	public AchievmentInfo advancedFighter = new AchievmentInfo();
	public AchievmentInfo speedDemon = new AchievmentInfo();
	public AchievmentInfo driveByKilla = new AchievmentInfo();
	public AchievmentInfo hellOnEarth = new AchievmentInfo();
	public AchievmentInfo fragmeister = new AchievmentInfo();

	/// <summary>
	/// Keyed by the first SetInfo argument, e.g. "top_gun", not by the display name; the getter
	/// returns this same dictionary object.
	/// </summary>
	private Dictionary <string, AchievmentInfo> _achievmentByMedalName = new Dictionary<string, AchievmentInfo>();

	public Dictionary<string, AchievmentInfo> achievmentByMedalName {
		get {
			return _achievmentByMedalName;	
		}
	}

	/// <summary>
	/// Private, so _instance is the only object, and creating it loads all saved progress at once.
	/// </summary>
	private AchievmentController ()
	{
		InitAchievment ();
	}

	private static AchievmentController _instance = new AchievmentController ();
	
	public static AchievmentController instance {
		get {
			return _instance;
		}
	}

	/// <summary>
	/// Must run once per instance: a repeated call appends the entries to the list again and then
	/// Dictionary.Add throws on the first repeated key. Lord of War shares AchievmentType.Boss with
	/// Youre fired!, so Boss updates advance both; the three LevelsStar entries also move together.
	/// </summary>
	public void InitAchievment ()
	{
		SetInfo ("tank_taycon",tankKilla, "Tank Killa", "Destroy  10 Tanks", 10, AchievmentType.Tanks);
		SetInfo ("warming_up",warmingUp, "Warming up", "You played 5 missions", 5, AchievmentType.Mission);
		SetInfo ("your'e_fired",youreFired , "Youre fired!", "You killed the first boss", 1, AchievmentType.Boss);
		SetInfo ("medal_of_honor", medalOfHonour, "Medal of honour", "You finished 10 levels with" + System.Environment.NewLine +"3 stars", 10, AchievmentType.LevelsStar);
		SetInfo ("chopper_chop_suey", choopperSuey, "Chopper chop Suey", "You destroyed 100 helicopters", 100, AchievmentType.Helicopter);
		SetInfo ("top_gun", topGun, "Top Gun", "You have survived 100 plane's" +System.Environment.NewLine+"bombings", 100, AchievmentType.Planes);
		SetInfo ("doctor_doom", doctorDoom, "Doctor Doom", "You picked up 100 health packs", 100, AchievmentType.HealthPack);
		SetInfo ("i_killed_robot", iKilledRobot, "I, killed Robot", "You destroyed 100 robots", 100, AchievmentType.Robots);
		SetInfo ("lousy_boyfriend", lousyBoyfriend, "Lousy Boyfriend", "You played for 5 hours in total", 1800, AchievmentType.TimePlay);
		SetInfo ("kill_frenzy", killFrenzy,"Kill Frenzy", "You finished 20 levels with"+ System.Environment.NewLine +"3 stars", 20, AchievmentType.LevelsStar);
		SetInfo ("mvp", mvp ,"MVP", "You reached 100,000 Points"+System.Environment.NewLine+"in total", 100000, AchievmentType.Point);
		SetInfo ("lord_of_war", lordOfWar ,"Lord of War", "You own all the tanks", 7, AchievmentType.Boss);
		SetInfo ("brother_in_arms", norris,"Norris", "Kill 500 Soldiers", 500, AchievmentType.Soldiers);
		SetInfo ("get_some_fresh_air", getSomeFreshAir ,"Get some fresh air", "You played for 10 hours in total", 3600, AchievmentType.TimePlay);
		SetInfo ("ultimate_tank_fighter", ultimateTank, "Ultimate Tank Fighter", "You achieved 3 Stars in all levels", 63, AchievmentType.LevelsStar);
		SetInfo ("advanced_fighter", advancedFighter, "Advanced fighter", "You played 100 games", 100, AchievmentType.Mission);
		SetInfo ("speed_demon", speedDemon, "Speed demon", "You finished 10 levels in" + System.Environment.NewLine + "20 minutes", 10, AchievmentType.MissionInTime);
		SetInfo ("drive_by_killa", driveByKilla, "Drive-by-Killa", "You killed 100 enemies" + System.Environment.NewLine + "with the Shotgun", 100, AchievmentType.Shotgun);
		SetInfo ("hell_on_hearth", hellOnEarth, "Hell on Earth", "You killed 100 enemies" + System.Environment.NewLine + "with the Flamethrower", 100, AchievmentType.Flamethrower);
		SetInfo ("homing_missile_homey", fragmeister, "Fragmeister", "You killed 100 enemies with" + System.Environment.NewLine + "the Missile", 100, AchievmentType.Missile);

	}

	/// <summary>
	/// Saved progress is read with the display name as PlayerPrefs key, and GetInt gives 0 for a
	/// missing key. Type is reset to None here, and only the six-argument overload sets a real one.
	/// </summary>
	private void SetInfo (string nameFunction, AchievmentInfo achievment, string name,string term, int termsDone)
	{
			achievment.nameAchievment = name;
			achievment.terms = term;
			achievment.termsDone = termsDone;
			achievment.progress = PlayerPrefs.GetInt(name);
			achievment.type = AchievmentType.None;
			// Targets already reached are flagged at load, e.g. saved 12 against a target of 10.
			if (achievment.progress >= achievment.termsDone) {
				achievment.done = true;
			}
			_allAchievment.Add(achievment);
			_achievmentByMedalName.Add(nameFunction, achievment);
	}

	private void SetInfo (string nameFunction, AchievmentInfo achievment, string name, string term, int termsDone, AchievmentType type)
	{
			SetInfo (nameFunction, achievment, name, term, termsDone);
			achievment.type = type;
	}

	/// <summary>
	/// Adds the increment to every entry of that type through SaveProgress; a type no entry has
	/// changes nothing.
	/// </summary>
	public void AddAchievmentProgress (AchievmentType type, int progress = 1)
	{
			for (int i = 0; i < _allAchievment.Count; i++) {
				if (_allAchievment [i].type == type) {
					SaveProgress (_allAchievment [i], progress);
				}
			}
	}

	/// <summary>
	/// Sets an absolute value. Entries are visited in list order, and the first one whose stored
	/// progress is above the new value ends the whole method, so later entries of that type are
	/// skipped. Example: LevelsStar with 12 while all three entries hold 0 sets each to 12 and
	/// marks Medal of honour (target 10) done; an equal value passes.
	/// </summary>
	public void SetAchievment (AchievmentType type, int progress)
	{
			for (int i = 0; i < _allAchievment.Count; i++) {
				if (_allAchievment [i].type == type) {
					if(_allAchievment [i].progress > progress){
						return;
					}
					_allAchievment [i].progress = progress;
					if (_allAchievment [i].progress >= _allAchievment [i].termsDone) {
						_allAchievment [i].done = true;
					}
					PlayerPrefs.SetInt (_allAchievment [i].nameAchievment, _allAchievment [i].progress);
					Debug.Log("Type = " + _allAchievment [i].type +" ; progress = "+ _allAchievment [i].progress);
				}
			}
	}

	/// <summary>
	/// Progress is not capped at the target, and done is never cleared here.
	/// </summary>
	public void SaveProgress (AchievmentInfo info, int progress)
	{
			info.progress += progress;
			if (info.progress >= info.termsDone) {
				info.done = true;
			}
			PlayerPrefs.SetInt (info.nameAchievment, info.progress);
	}
}
