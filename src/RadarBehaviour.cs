/*
 * Runs a radar objective on a countdown. The radar becomes active once its sprite is first seen.
 * After that its shield cycles on for 3 seconds and off for 2, and damage only goes through while
 * the shield is off. If the 30-second timer runs out, the tank is destroyed 1.5 seconds later.
 * Destroying the radar first shows the wreck and smoke and notifies the snow mission. The radar
 * also registers as a prison with the jungle mission and makes itself known to the GameController,
 * which shows the timer text.
 */
using UnityEngine;
using System.Collections;
using com.torvazo.game.units.enemy;

public class RadarBehaviour : EnemyController
{
		public tk2dSprite _sprite;
		private bool _run;
		private bool _defenseOn = true;
		/// <summary>
		/// Starts at 30 seconds and keeps falling below zero after the explosion. GetTimeLeft
		/// returns it unchanged.
		/// </summary>
		[SerializeField]private float _timeToDestroy = 30;
		public GameObject defenseOnGO;
		public GameObject defenseOffGO;
		public GameObject radarDestroy;
		public ParticleSystem destroyParticle;
		public ParticleSystem SmokeParticles;
		private float _timeToDefenceOff = 3;
		private float _timeToDefenceOn = 2;
		GameController controller;

		private void Start ()
		{
				destroyParticle.gameObject.SetActive (false);
				SmokeParticles.gameObject.SetActive (false);
				JungleSpecialMission.Instance.AddPrison ();
				// The controller is found by type, so a GameController must be in the scene when
				// Start runs.
				controller = FindObjectOfType (typeof(GameController)) as GameController;
				controller.RadarBehaviour = this;
		}

		/// <summary>
		/// Hits that arrive while the shield is up are dropped entirely.
		/// </summary>
		public override void hit (string bulletId, float damage, com.torvazo.domain.units.weapons.WeaponType type)
		{
				if (!_defenseOn)
						base.hit (bulletId, damage, type);
		}

		private void Update ()
		{
				// The radar starts running the first frame its sprite renders, and its timers only
				// count from then.
				if (!_run && _sprite.renderer.isVisible) {
						_run = true;
				}
		
				if (!_run)
						return;

				if (_defenseOn) {
						_timeToDefenceOff -= Time.deltaTime;
						if (_timeToDefenceOff <= 0) {
								DefenseOff ();
						}
				} else {
						_timeToDefenceOn -= Time.deltaTime;
						if (_timeToDefenceOn <= 0) {
								DefenseOn ();
						}
				}
			
				_timeToDestroy -= Time.deltaTime;
				// Boom runs once, on the frame the timer runs out.
				if (_timeToDestroy <= 0 && _timeToDestroy + Time.deltaTime > 0) {
						Boom ();
				}

				// This is true from the first running frame, so the timer text is requested every
				// frame after that.
				if (_timeToDestroy < 30) {
						controller.EnableTimerText ();
				}
		}

		private void DefenseOn ()
		{
				defenseOffGO.SetActive (false);
				defenseOnGO.SetActive (true);
				_timeToDefenceOff = 3;
				_defenseOn = true;
		}

		private void DefenseOff ()
		{
				defenseOffGO.SetActive (true);
				defenseOnGO.SetActive (false);
				_timeToDefenceOn = 2;
				_defenseOn = false;
		}

		private void Boom ()
		{
				controller.DisableTimerText ();
				StartCoroutine ("DestroyTank");
		}

		public override void destroy ()
		{
				controller.DisableTimerText ();
				destroyParticle.gameObject.SetActive (true);
				// Stopping before playing restarts the effect from the beginning.
				destroyParticle.Stop ();
				destroyParticle.Play ();
				SmokeParticles.gameObject.SetActive (true);
				SmokeParticles.Stop ();
				SmokeParticles.Play ();
				SnowSpecialMission.Instance.DestroyRadar ();
				// The enemy counter tracks the radar's parent object, not this one.
				EnemiesCountController.instance.RemoveEnemies(transform.parent.gameObject);
				defenseOffGO.SetActive (false);
				defenseOnGO.SetActive (false);
				radarDestroy.SetActive (true);
				collider.enabled = false;
				_run = false;
		}

		private IEnumerator DestroyTank ()
		{
				yield return new WaitForSeconds (1.5f);
				GameFacade.instance.gameController.tankController.destroy ();
		}

		public float GetTimeLeft ()
		{
				return _timeToDestroy;
		}
}
