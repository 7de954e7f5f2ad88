/*
 * Drives a truck that wakes once it is first seen and then creeps forward along its own facing at
 * 0.07 units per second. When it comes near anything on the checked layers it steers away from the
 * tank's side. If it gets below the tank while off screen the player loses. Shooting it hides the
 * truck, shows a wreck and removes it from the war zone mission's truck count.
 */
using UnityEngine;
using com.torvazo.game.units.enemy;
using torvazo.controllers.SpecialMission;

public class TruckBehaviour : EnemyController
{
    
		private Transform _myTransform;
		[SerializeField]
		private GameObject _renderObject;
		private Vector3 _destination;
		[SerializeField]
		private GameObject _destroySprite;
		[SerializeField]
		private ParticleSystem _destroyParticle;
		private Transform _tankHero;
		public Transform _checkCollider;
		private bool _destroy;
    
		private float _speed = 0.24f;
		private bool _sleep = true;

		private void Start ()
		{
				_myTransform = transform;
				// Puts the truck at z = −0.2 in front of the background.
				_myTransform.position = VectorUtils.SetZ (_myTransform.position, -0.2f);
				_destination = new Vector3 (_myTransform.position.x, -1, 0);
				// Each truck adds one to the war zone mission's count, and destroy removes it
				// again.
				WarZoneSpecialMission.Instance.AddTruck ();
				_tankHero = GameFacade.instance.gameController.tankController.transform;
				_destroy = false;
		}
    
		private void Update ()
		{    
				// Once woken the truck stays awake until Lose or destroy puts it to sleep.
				if (_renderObject.renderer.isVisible) {
						_sleep = false;
				}
				if (_sleep)
						return;
        
				// Translate is in local space, so the turns made in checkBox change the direction
				// of travel.
				_myTransform.Translate (new Vector3 (1, 0, 0) * 0.07f * Time.deltaTime);
        
				checkBox ();
				// The truck slipped past the tank without being seen, and the tank is destroyed.
				if (_myTransform.position.y < _tankHero.position.y && !_renderObject.renderer.isVisible) {	
						Lose ();
				}
		}
    
		protected virtual void checkBox ()
		{
				// Checks layers 10 and 16 within 0.12 units of the probe point.
				Collider[] obstacles = Physics.OverlapSphere (_checkCollider.position, 0.12f, (1 << 10) + (1 << 16));
				if (obstacles.Length > 0) {
						// Only the first hit is checked, so touching the bottom border skips
						// steering this frame even if other obstacles overlap.
						if (obstacles [0].name == "bottomBorder")
								return;
						int side = 1;
						// With the tank to the right, side is −1 and the rotation angle grows at
						// 200 degrees per second. Otherwise it shrinks.
						if (_tankHero.transform.position.x > _myTransform.position.x)
								side = -1;
						_myTransform.localEulerAngles = new Vector3 (0, 0, _myTransform.localEulerAngles.z - side * 200 * Time.deltaTime);
				}
		}
    
		private void Lose ()
		{
				GameFacade.instance.gameController.tankController.destroy ();
				_sleep = true;
		}

		public override void destroy ()
		{
				// Repeated hits after the first do nothing, so the truck is counted and removed
				// only once.
				if (_destroy)
						return;
				_destroy = true;
				EnemiesCountController.instance.RemoveEnemies(gameObject);
				_destroyParticle.Play ();
				_sleep = true;
				_renderObject.SetActive (false);
				_destroySprite.SetActive (true);
				WarZoneSpecialMission.Instance.RemoveTruck ();
        SoundController.instance.Play(SoundType.ObjectExploding);
    }
}
