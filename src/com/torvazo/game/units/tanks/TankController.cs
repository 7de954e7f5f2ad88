/*
 * Controls the player tank. Awake registers the tank with the game controller, and Start hooks the
 * fire joystick, sets the idle state, builds the Tank model and publishes health to the game model
 * and UI. Firing turns the turret toward the stick point and shoots only if the weapon allows it.
 * Hits take away health and points and update the UI. At zero health the tank fails the mission,
 * pauses the game and hides itself. Water triggers halve speedCoefficient while the tank is inside
 * them.
 */
using UnityEngine;
using System.Collections;

using com.torvazo.domain.units.weapons;
using com.torvazo.game.units.tanks.states;



namespace com.torvazo.game.units.tanks
{
public class TankController : BaseUnitController
{
	public Transform backTank;
	
	private TankView view;
	
	public float speedCoefficient { get; private set; }
	
	public float health = 10;
	public float _lastFire;
	private string lastHitedBulletId = "empty";

    public Weapon weapon
    {
        get { return _model.weapon; }
    }
	
	private void Awake()
	{
		GameFacade.instance.gameController.tankController = this;
		
		// In the editor health is raised before Start copies it into maxHealthTank, so the higher
		// value also becomes the maximum.
		if(Application.isEditor) {
			health = 10000;
		}
	}
	
	private void Start(){
		GameFacade.instance.setCameraTarget(transform);
		
		GameFacade.instance.joystick.fireJoystickEvent += fire;
		
		view = GetComponent<TankView>();
		changeState(new IdleState(this));
		
		_model = new com.torvazo.domain.units.tanks.Tank();
		
		GameFacade.instance.model.maxHealthTank = health;
		GameFacade.instance.model.currentHealthTank = health;
		
		GameFacade.instance.gameController.uiController.RefreshHealth();
		
		
		speedCoefficient = 1.0f;
		
		((com.torvazo.domain.units.tanks.Tank)_model).LoadLastWeapon();
	}
	
	public void ActiveHelathPack()
	{
		// Heals a quarter of the maximum, capped at the maximum. With max 10, health 5 becomes
		// 7.5, and health 9 becomes 10 because 11.5 is not below 10.
		float addHealth = GameFacade.instance.model.maxHealthTank / 4;
		if(health + addHealth < GameFacade.instance.model.maxHealthTank)
		{
			health += addHealth;
		}
		else
		{
			health = GameFacade.instance.model.maxHealthTank;
		}
		GameFacade.instance.model.currentHealthTank = health;
		
		GameFacade.instance.gameController.uiController.RefreshHealth();
	}
	
	private void fire(Vector2 mousePoint) 
	{
		if(GameFacade.instance.isPaused()) return;
		
		
		Vector3 _mouseWorldPoint = Camera.mainCamera.ScreenToWorldPoint(
			new Vector3(mousePoint.x, mousePoint.y, transform.position.z));
		
		// Subtracting the tank's position turns the world point into a direction from the tank,
		// which is normalized before MathUtil turns it into an angle.
		_mouseWorldPoint-=transform.position;
        Vector2 normailzedMousePoint = new Vector2(_mouseWorldPoint.normalized.x, _mouseWorldPoint.normalized.y);
		
		float _angle = MathUtil.noramlAngle(normailzedMousePoint);

		// The turret turns even when the weapon cannot fire yet.
		view.rotateTurrent(_angle);
		
		if(model.weapon.canFire() == false) return;
		
		
		
		// The bullet is spawned before weapon.fire updates the weapon's own state.
		view.initNewBullet(_angle);
		
		model.weapon.fire();
		
		_lastFire = 0;
	}
	
	
	public void startMove() {
		SoundController.instance.Play(SoundType.TankStart);//ready move machine
		view.playMoveAnimation();
	}
	
	public void move() {
	}
	
	public void stopMove() {
		SoundController.instance.StopPlay(SoundType.TankEngine);
		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.angularVelocity = Vector3.zero;
		view.stopMoveAnimation();
	}
	
	public void hit(string bulletId, float damage) {
		// Only a repeat of the most recent bullet id is ignored, so volleys sharing an id hurt
		// once.
		if(lastHitedBulletId == bulletId) return;

		health -= damage;
		StartCoroutine(Vibrate());
		
		if(health <= 0) 
		{
			destroy();
		}
		GameFacade.instance.model.currentHealthTank = health;
		// Every accepted hit costs 72 points, including the one that destroys the tank.
		GameFacade.instance.model.currentPoint -= 72;
		
		GameFacade.instance.gameController.uiController.RefreshHealth();

		lastHitedBulletId = bulletId;
	}
	
	IEnumerator Vibrate()
	{
		// Vibrates only when the global vibration setting is on.
		if(GameFacade.globalValues.vibration)
			Handheld.Vibrate();
		
		yield return new WaitForSeconds(0.04f);
	}
	
	
	public void destroy() {
		GameFacade.instance.gameController.FailedMission();
		SoundController.instance.Play(SoundType.TankExploding);
		
		// The game is paused and the tank deactivated, so fire ignores input and enemies skip
		// Update while the player is inactive.
		GameFacade.instance.pause();
		gameObject.SetActive(false);
	}
	private void OnCollisionExit(Collision collision)
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		// Layer 13 is the layer EnemyVehicleBehaviour gives pooled enemy bullets. Contact with
		// such objects stops the tank's motion.
		if(collision.gameObject.layer == 13)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.layer == LayerMask.NameToLayer("Water"))
		{
			// Speed is halved inside water and set back to 1 on leaving it.
			speedCoefficient = 0.5f;
			SoundController.instance.Play(SoundType.EnterWater);
		}
	}
	private void OnTriggerExit(Collider collider)
	{
		if(collider.gameObject.layer == LayerMask.NameToLayer("Water"))
		{
			speedCoefficient = 1.0f;
		}
	}
}
}
