/*
 * Drives a melee enemy that waits until the tank is within one unit, then plays a jump clip and
 * closes in on it while turning to face it. Once it is almost on top of the tank it plays an
 * attack clip, and the attack clip's completion callback does the damage. The alien then removes
 * itself through destroy, which also pays out its points.
 */
using UnityEngine;
using com.torvazo.game.units.enemy;

public class AlienBehaviour : EnemyController
{

		public Transform target;
		public Transform _myTransform;
		public tk2dSpriteAnimator _sprite;
		private bool _move;
		private bool _attack;
		public Shader _shader;
		/// <summary>
		/// Carries the point value that destroy adds to the score.
		/// </summary>
		[SerializeField]protected EnemyVehicleModel _model = new EnemyVehicleModel();
	
		public void Start ()
		{
				_myTransform = transform;
				// Caches the tank as the chase target, so a tank controller must already exist
				// when this runs.
				target = GameFacade.instance.gameController.tankController.transform;
				// The attack's damage is applied only from this callback, after the whole attack
				// clip has played.
				_sprite.AnimationCompleted += OnAnimationComplete;
		}

		private void OnAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
				if (clip.name == "attack") {
						// The instance ID is used as the hit identifier, and each alien deals a
						// fixed 10 damage.
						GameFacade.instance.gameController.tankController.hit (GetInstanceID ().ToString (), 10);
						destroy ();
				}
		}

		public void Update ()
		{
				float distance = Vector2.Distance (_myTransform.position, target.transform.position);

				// Both flags must be clear, so the jump clip is started only once, when the tank
				// first comes within one unit.
				if (distance < 1 && !_attack && !_move) {			
						_move = true;
						_sprite.Play ("jump");
				}

				if (_move) {
						Move (distance);
				}
		}

		public void Move (float distance)
		{
				// The sprite's artwork points 90 degrees off the computed heading, so 90 is
				// subtracted. A NaN angle leaves the current rotation in place.
				float angel = VectorUtils.calculateAngle (_myTransform.position, target.position) - 90;

				if (!float.IsNaN (angel))
						_myTransform.localEulerAngles = new Vector3 (0, 0, angel);

				// Moves at one world unit per second straight toward the tank's current position.
				_myTransform.position = Vector3.MoveTowards (_myTransform.position, target.position, 1 * Time.deltaTime);

				// Distance was measured in Update before this frame's step, so the attack starts a
				// frame after the alien is within 0.03 units.
				if (distance < 0.03f) {
						_attack = true;
						_move = false;
						_sprite.Play ("attack");
				}
		}


		public override void destroy ()
		{
				// Points are added whether the alien was shot or finished its own attack.
				GameFacade.instance.model.currentPoint += _model.point;
				notifiacteAboutDestroy ();
				EnemiesCountController.instance.RemoveEnemies(_myTransform.gameObject);
				Destroy (_myTransform.gameObject);
		}
}
