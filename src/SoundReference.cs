/*
 * A serializable set of clip references that SoundController fills from the Inspector and reads
 * field by field in Play and StopPlay, with one clip per sound and an array for missile
 * collisions.
 */
using UnityEngine;
/// <summary>
/// Serializable lets Unity store this object inline inside the controller's serialized field.
/// </summary>
[System.Serializable]
public class SoundReference {

	/// <summary>
	/// Must hold at least one clip, since Play indexes it with Random.Range(0, Length).
	/// </summary>
	public AudioClip[] MissleShoot;
	
	public AudioClip Laser;
	public AudioClip TreeExploding;
	public AudioClip ChangeWeapon;
	public AudioClip EnterWater;
	public AudioClip FighterJet;
	public AudioClip FlameTrower;
	/// <summary>
	/// Helicopter, Quadbike and TankEngine are looped, and StopPlay finds their running sources by
	/// these clips' names.
	/// </summary>
	public AudioClip Helicopter;
	public AudioClip MissleHitBuilding;
	public AudioClip MissleOvercharge;
	public AudioClip PickUpHealth;
	public AudioClip VehicleExploding;
	public AudioClip RobotStart;
	public AudioClip SmashSoldier;
	public AudioClip SoldierYelling;
	public AudioClip Shotgun;
	public AudioClip TankStart;
	public AudioClip TankEngine;
	public AudioClip Alien;
	public AudioClip LoopCunting;
	public AudioClip EndCounting;
	public AudioClip StartCount;
	public AudioClip Quadbike;
	public AudioClip CutScene;
	public AudioClip HealthPickUp;
	public AudioClip HelicopterShoot;
	public AudioClip QuadbikeShoot;
	public AudioClip StartLevel;
	public AudioClip SoldierCommand;
	public AudioClip Lose;
	public AudioClip Win;
	public AudioClip ObjectExploding;
	public AudioClip ButtonClick;
	public AudioClip TankExploding;

	/// <summary>
	/// The music clips below are played by playMusic on the single music source, and they loop.
	/// </summary>
	public AudioClip JungleMusic;
	public AudioClip CityMusic;
	public AudioClip DesertMusic;
	public AudioClip MarsMusic;
	public AudioClip MenuMusic;
	public AudioClip SnowMusic;
	public AudioClip SpaceMusic;
	public AudioClip WarzoneMusic;
}
