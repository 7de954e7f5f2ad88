/*
 * Sends analytics events through FlurryAndroid. The object survives scene loads and starts a
 * session in Awake. It exposes itself through Instance, which is null before that Awake and then
 * points to the last instance awakened. Every *Posted method builds a string dictionary and logs
 * one named event. Menu events carry _timeAppRun, and level events read their counters from
 * GameFacade.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryEventController : MonoBehaviour
{
	private static FlurryEventController _instance;
	
	public static FlurryEventController Instance {
		get {
			return _instance;
		}
	}
	
	/// <summary>
	/// Seconds summed from fixed time steps in FixedUpdate, sent unrounded as the duration
	/// parameter of menu events.
	/// </summary>
	private float _timeAppRun;
	
	private void Awake ()
	{
		_instance = this;
		RegisterSession ();
		DontDestroyOnLoad(this.gameObject);
	}

	public void RegisterSession ()
	{
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
		FlurryAndroid.setLogEnabled (true);
	}

	/// <summary>
	/// Example: restarting level 4 logs "Level_4_play" with Status = Restarted.
	/// </summary>
	public void LevelPlayPosted (bool restartLevel, int levelNumber)
	{
		Debug.Log ("Level Play Event");

		string restart = "Started";

		if (restartLevel) {
			restart = "Restarted";
		}

        EventWithOneParametersPosted("Level_" + levelNumber.ToString() + "_play", "Status", restart);
	}

	/// <summary>
	/// The level number in the event name comes from globalValues.LevelForEvent, not from the
	/// arguments. Level_Failed is always the negation of Level_Complete, and bool.ToString sends
	/// "True" or "False".
	/// </summary>
	public void LevelEndPosted (bool completeLevel, int stars, int score)
	{	
		Debug.Log("Send Level End Event");

		float levelDuration = GameFacade.instance.model.timeLevelPlay;
		
		bool firstTimeLevelPlay = GameFacade.globalValues.FirstPlayLevel;

		int healthPack = GameFacade.instance.model.HealthPackUse;

		int levelNumber = GameFacade.globalValues.LevelForEvent;

		Dictionary<string, string> flurryParams = new Dictionary<string, string>();
		
		flurryParams.Add("Level_Complete", completeLevel.ToString());
		flurryParams.Add("Level_Complete_First_Time", firstTimeLevelPlay.ToString());
		flurryParams.Add("Level_Failed", (!completeLevel).ToString());
		flurryParams.Add("Level_Duration", levelDuration.ToString());
		flurryParams.Add("Stars", stars.ToString());
		flurryParams.Add("Score", score.ToString());
		flurryParams.Add("health_packs", healthPack.ToString());

        FlurryAndroid.logEvent("Level_" + levelNumber.ToString() + "_end", flurryParams);
	}

	public void PlayPressedPosted ()
	{
		Debug.Log ("Play Event");
		
		EventWithOneParametersPosted ("Play", "duration", _timeAppRun.ToString ());
	}

	public void AvatarsPressedPosted ()
	{
		Debug.Log ("Avatars Event");

		EventWithOneParametersPosted ("avatars", "duration", _timeAppRun.ToString ());
	}

	public void MedalsPressedPosted ()
	{
		Debug.Log ("Medals Event");
		
		EventWithOneParametersPosted ("medals", "duration", _timeAppRun.ToString ());
	}

	public void SettingsPressedPosted ()
	{
		Debug.Log ("Settings Event");
		
		EventWithOneParametersPosted ("settings", "duration", _timeAppRun.ToString ());
	}

	public void HelpPressedPosted ()
	{
		Debug.Log ("Help Event");
		
		EventWithOneParametersPosted ("help", "duration", _timeAppRun.ToString ());
	}

	public void PausePressedPosted ()
	{
		Debug.Log ("Pause Event");

		int levelNumber = GameFacade.globalValues.LevelForEvent;

		EventWithOneParametersPosted ("pause", "level", levelNumber.ToString ());
	}

	/// <summary>
	/// true maps to "on" and false to "off"; music and vibration use the same mapping.
	/// </summary>
	public void SoundPressedPosted  (bool status)
	{
		string muteChar = "off";

		if (status) {
			muteChar = "on";
		}

		EventWithOneParametersPosted ("Sound", "status", muteChar);
	}

	public void MusicPressedPosted (bool status)
	{
		Debug.Log ("MusicPressedPosted = " + status);

		string muteChar = "off";

		if (status) {
			muteChar = "on";
		}

		EventWithOneParametersPosted ("Music", "status", muteChar);
	}
	
	public void VibrationPressedPosted (bool status)
	{
		Debug.Log ("vibrationPressedPosted = " + status);

		string muteChar = "off";
		
		if (status) {
			muteChar = "on";
		}
		
		EventWithOneParametersPosted ("Vibration", "status", muteChar);
	}

	/// <summary>
	/// true means "left", false "right".
	/// </summary>
	public void ChangeControllPosted (bool leftPosition)
	{
		string char_ = "right";
		
		if (leftPosition) {
			char_ = "left";
		}

		EventWithOneParametersPosted ("controls", "status", char_);
	}

	/// <summary>
	/// Wraps one key/value pair in a new dictionary for FlurryAndroid.logEvent.
	/// </summary>
	private void EventWithOneParametersPosted (string nameEvent, string nameParameters, string value)
	{
		Dictionary <string, string> parameters = new Dictionary<string, string> ();
		parameters.Add (nameParameters, value);
		FlurryAndroid.logEvent (nameEvent, parameters);
	}

	private void FixedUpdate ()
	{
		_timeAppRun += Time.fixedDeltaTime;
	}
}
