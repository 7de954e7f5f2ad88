/*
 * Controls a ground enemy vehicle that chases and shoots at the player. Awake loads enemy settings
 * and copies the entry for `_type` into the model, and Start sets the Idle state. While the game
 * is not paused and the player is active, Update measures the distance to the player and runs
 * behaviour. Behaviour wakes the vehicle once a raycast sees the player. After that it steers and
 * drives toward the player in Move, drops to Idle when close, and fires within range. Contact with
 * other enemies' triggers is counted so steering pauses while the vehicle overlaps them. Bullets
 * come either from BulletFactory or from the view's prefab, depending on isBulletInPool.
 */
using UnityEngine;
using com.torvazo.game.units.enemy;
using System;

public class EnemyVehicleBehaviour : EnemyController {
	public enum State {
		Move,
		Idle
	};

    protected Transform _myTransform;
    protected GameObject _tankHero;

	[SerializeField] private com.torvazo.domain.level.elements.enemies.EnemyType _type;
	[SerializeField] protected EnemyVehicleView _view = new EnemyVehicleView();
	[SerializeField] protected EnemyVehicleModel _model = new EnemyVehicleModel();

	private Transform _mainCamera;
    /// <summary>
    /// Scales the model speed in behaviour's Translate: a model speed of 1 moves 0.2 units per
    /// second.
    /// </summary>
    protected float coefSpeed = 0.2f;

    /// <summary>
    /// True takes bullets from BulletFactory through the switch in initNewBullet. False takes the
    /// branch that copies the view's bullet prefab and also spawns shot particles.
    /// </summary>
    public bool isBulletInPool = true;

    public EnemyVehicleModel Model
    {
        get { return _model; }
    }

    protected virtual void Awake() {
		// Settings are loaded before ImportInfo reads the entry for this vehicle's type. With type
		// eNone the inspector values in _model stay as they are.
		com.torvazo.domain.units.enemies.EnemySettings.instance.Load();  
		
		_myTransform = transform;
		
		_tankHero = GameObject.FindGameObjectWithTag("Player");
		_mainCamera = Camera.mainCamera.transform;

		if (_type != com.torvazo.domain.level.elements.enemies.EnemyType.eNone) {
			ImportInfo();
		}
	}
    public virtual void SetTarget(GameObject tank)
    {
        _tankHero = tank;
    }
	protected virtual void Start() {
		changeState(State.Idle);
	}
	
	private void ImportInfo() {
		com.torvazo.domain.units.enemies.EnemySetting _setting = com.torvazo.domain.units.enemies.EnemySettings.instance.enemySettings[_type];
		
		_model.speed = _setting.speed;
		_model.minDistanceFire = _setting.minDistanceFire;
		_model.maxDistanceWork = _setting.maxDistanceWork;
		_model.minDistanceToPlayerStop = _setting.minDistanceToPlayerStop;
		_model.weapon = _setting.weaponInfo;
		
		// Health is copied from settings too, so it replaces any inspector value for typed
		// vehicles.
		health = _setting.health;
	}

    public override void destroy()
    {
        // Points are added first, and then vehicles that count this one as an obstacle are
        // notified so their counts drop before it disappears.
        GameFacade.instance.model.currentPoint += _model.point;
        notifiacteAboutDestroy();
        if (_myTransform.gameObject.GetComponent<com.torvazo.game.units.enemy.EnemyView>() != null)
        {
            _myTransform.gameObject.GetComponent<com.torvazo.game.units.enemy.EnemyView>().destroy();
        }
        destroySound();
        EnemiesCountController.instance.RemoveEnemies(_myTransform.gameObject);
        // This destroys the vehicle's own object, not its parent as EnemyController.destroy does.
        Destroy(_myTransform.gameObject);
    }

	public override void destroySound() {
		SoundController.instance.Play(SoundType.TankExploding);
	}

	protected virtual void rotateVechicleMove(float angle) {
		// The body's z rotation is the angle minus 90, so an angle of 90 gives rotation 0 and
		// local up, the axis behaviour drives along, points at the target.
		_myTransform.localEulerAngles = new Vector3(0, 0, angle - 90);
	}

	protected void rotateTurret(float angel) {
		// The turret is rotated in local space, so the body's z is subtracted. For example, angle
		// 180 with body z 30 gives 180 - 90 - 30 = 60.
		_view.turret.transform.localEulerAngles = new Vector3(0, 0, angel - 90 - _myTransform.localEulerAngles.z);
	}

	protected Transform _player {
		get { return _tankHero.transform; }
	}

	private void Update () {
		if(GameFacade.instance.model.isPaused == true) return;
		
		if(_player.gameObject.activeSelf == false) return;

		// The distance is measured once per frame before behaviour, which reads it for the stop,
		// resume and fire checks.
		_model.distanceToPlayer = Vector3.Distance(_player.position, _myTransform.position);
		
		behaviour();
	}
	
	protected virtual void LateUpdate() {
		if(GameFacade.instance.model.isPaused == true) return;
		
		if(_model.currentState == State.Move) {
			
			// This runs after Update. While no enemy trigger is counted, it replaces any turn that
			// checkBox made this frame with a heading straight at the player.
			if(_model.countObstacleRegister < 1) {
				rotateVechicleMove(VectorUtils.calculateAngle(_player.position, _myTransform.position));
			}

			// Angular velocity left by physics contacts is cleared so the vehicle does not spin on
			// its own.
			if(rigidbody.angularVelocity != Vector3.zero)
			   rigidbody.angularVelocity = Vector3.zero;
        }
	}

	protected virtual void behaviour() {
		// The visibility check runs only within maxDistanceWork and while the render object is
		// visible to some camera.
		if(_model.distanceToPlayer < _model.maxDistanceWork && (_view.renderObject.renderer.isVisible))
			isHeroVisible();
		
		// A sleeping vehicle neither moves nor fires until isHeroVisible clears sleep.
		if(_model.sleep == true) return;
		
		if(_model.currentState == State.Move) {
			
			if(_model.countObstacleRegister < 1) {
				rotateVechicleMove(VectorUtils.calculateAngle(_player.position, _myTransform.position));
			}
			
			checkBox();
			_myTransform.Translate(new Vector3(0, 1, 0) * _model.speed * Time.deltaTime * coefSpeed);
			
			if(_model.distanceToPlayer < _model.minDistanceToPlayerStop) {
				changeState(State.Idle);
			}
		}
		
		// There is a 0.2 gap between stopping and starting again. With the default 0.5 the vehicle
		// stops under 0.5 and moves again only beyond 0.7, so it does not flip state every frame.
		if(_model.currentState == State.Idle && _model.distanceToPlayer > _model.minDistanceToPlayerStop + 0.2f) {
			changeState(State.Move);
		}
		
		// fire is called only within minDistanceFire, so the reload timer builds up only while the
		// player is in range.
		if(_model.distanceToPlayer < _model.minDistanceFire) {
			fire();
		}
	}

	protected virtual void checkBox() {
		// Probes a sphere of radius 0.12 at spherePos against layers 10, 12 and 16.
		Collider[] objectInBox = Physics.OverlapSphere(_view.spherePos.position, 0.12f, 
			(1 << 10)|
			(1 << 12)|
			(1 << 16));
		
		if(objectInBox.Length > 0) {
			int _sign = 1;
			// The turn direction depends on which side the player is on. With the player to the
			// right, sign -1 raises z by 200 degrees per second, which is 4 degrees at deltaTime
			// 0.02.
			if(_tankHero.transform.position.x > _myTransform.position.x) {
				_sign = -1;
			}
			
			_myTransform.localEulerAngles = new Vector3(0, 0,
				_myTransform.localEulerAngles.z - _sign * 200 * Time.deltaTime);
		}
	}

	protected virtual void isHeroVisible() {
		// Returns at once for an awake vehicle. While asleep, PlayStartSound is called on every
		// check and again when the vehicle wakes.
		if(_model.sleep == false) return;
		PlayStartSound();
		
		//Проверяет видимость игрока с текущей позиции
		Ray _ray = new Ray(_myTransform.position, _player.transform.position - _myTransform.position);
		
		RaycastHit _hit;
		// Raycast reports the nearest hit, so anything between the vehicle and the player keeps it
		// asleep.
		if(Physics.Raycast(_ray, out _hit)) {
			if(_hit.transform.tag == "Player") {
				_model.sleep = false;
				PlayStartSound();
			}
		}
	}

    protected virtual void PlayStartSound()
    {
        
    }


	/// <summary>
	/// Counts the other enemy as an obstacle and subscribes to it, so it calls exitFromTrigger on
	/// this vehicle if it is destroyed while the two overlap.
	/// </summary>
	protected virtual void OnTriggerEnter(Collider other)
	{
		if(other.transform.tag == "Enemy")
			if(other.gameObject.GetComponent<EnemyController>() != null) 
			{
				_model.countObstacleRegister += 1;
				other.gameObject.GetComponent<EnemyController>().subscribeTriggerEnter(this);
			}
    }

    protected virtual void OnTriggerExit(Collider other)
    {
		if(other.transform.tag == "Enemy")
			if(other.gameObject.GetComponent<EnemyController>() != null) 
			{
				exitFromTrigger(other.GetComponent<EnemyController>());
			}
    }

	protected void OnCollisionEnter() {
		stopVehicle();
	}
	
	protected void OnCollisionExit() {
		stopVehicle();
	}

	public void exitFromTrigger(EnemyController _target)
	{
		// The model's setter refuses a value that would take the count below zero. A count of zero
		// stops the vehicle through stopVehicle.
		_model.countObstacleRegister -= 1;
		_target.unsubscribeTriggerEnter(this);
		
		if(_model.countObstacleRegister < 1) {
			stopVehicle();
		}
		
	}

	protected virtual void fire() {
		// lastFireTime starts at 0, so the first shot comes once more than reloadTime seconds have
		// passed in range. After a shot the timer restarts from that frame's deltaTime.
		if(_model.lastFireTime > _model.weapon.reloadTime) {

			float _angle = VectorUtils.calculateAngle(_player.position, _myTransform.position);	
			rotateTurret(_angle);
			initNewBullet(_angle);
			
			_model.lastFireTime = 0;

		}

		_model.lastFireTime += Time.deltaTime;
	}

	protected virtual void changeState(State _state) {
		// Setting the current state again is ignored, so animations are not restarted every frame.
		if(_model.currentState == _state) return;
		_model.currentState = _state;

		switch(_state) {
		case State.Idle:
			_view.stopMoveAnimation();
			stopVehicle();
			break;
		case State.Move:
			_view.playMoveAnimation();
			break;
		}
	}

	public virtual void initNewBullet(float angle) {

        // Unpooled mode: double and triple missiles, the shotgun, and everything else through
        // initDefaultBullet from the prefab. Shot particles follow every shot.
        if (!isBulletInPool)
        {
            if (_model.weaponType == com.torvazo.domain.units.weapons.WeaponType.eDoubleMissile 
                || _model.weaponType == com.torvazo.domain.units.weapons.WeaponType.eTripleMissile)
            {
                if (_model.weaponType == com.torvazo.domain.units.weapons.WeaponType.eDoubleMissile)
                {
                    initMassBullet((int)_model.weaponType, angle, 2);
                }
                else
                {
                    initMassBullet((int)_model.weaponType, angle, 3);
                }
            }
            else if (_model.weaponType == com.torvazo.domain.units.weapons.WeaponType.eShotgun)
            {
                initShotgunBullet(angle);
            }
            else
            {
                initDefaultBullet(angle);
            }
            initShotParticles(angle);
            return;
        }

        // Pooled mode has no default branch, so a weapon type not listed fires nothing. No shot
        // particles are spawned in this mode.
        switch (_model.weaponType)
        {
            case com.torvazo.domain.units.weapons.WeaponType.eDoubleMissile:
                initMassBullet((int)_model.weaponType, angle, 2);
                break;
            case com.torvazo.domain.units.weapons.WeaponType.eTripleMissile:
                initMassBullet((int)_model.weaponType, angle, 3);
                break;
            case com.torvazo.domain.units.weapons.WeaponType.eMissile:
                initMissileBullet(angle);
                
                break;
            case com.torvazo.domain.units.weapons.WeaponType.eShotgun:
                initShotgunBullet(angle);
                break;
            case com.torvazo.domain.units.weapons.WeaponType.eLaserCannon:
                initLaserBullet(angle);
                break;
            case com.torvazo.domain.units.weapons.WeaponType.eFlamethrower:
                initFlamethrowerBullet(angle);
                break;
        }
		}

    protected virtual void initFlamethrowerBullet(float angle)
    {
        string guid = Guid.NewGuid().ToString();
        GameObject bullet = BulletFactory.Instance.GetNapalmBullet();
        initBullet(angle,guid,bullet);
    }

    protected virtual void initLaserBullet(float angle)
    {
        string guid = Guid.NewGuid().ToString();
        GameObject bullet = BulletFactory.Instance.GetLaserBullet();
        initBullet(angle, guid, bullet);
    }

    protected virtual void initMissileBullet(float angle)
    {
        string guid = Guid.NewGuid().ToString();
        GameObject bullet = BulletFactory.Instance.GetMissileEnemyBullet();
        initBullet(angle, guid, bullet);
        
    }

    protected virtual void initBullet(float angle, string guid,GameObject newBullet)
    {
        if (!isBulletInPool)
        {
            // In unpooled mode the object passed in is replaced by a new copy of the prefab.
            // initDefaultBullet passes null and relies on this.
            newBullet = Instantiate(_view.bullet, _view.turretStartPosition, Quaternion.identity) as GameObject;
        }
        
        // A null object from BulletFactory in pooled mode means no bullet is fired.
        if (newBullet != null) 
        {
            newBullet.transform.position = _view.turretStartPosition;
            var bullet = newBullet.GetComponent<com.torvazo.game.units.bullets.BulletController>();

            bullet.setNormalAngle(angle);
            bullet.setSettings(_model.weapon.speed, _model.weapon.hitRange,_model.weapon.damage);
            bullet.setBulletId(guid);
            if (isBulletInPool)
            {
                // Layer 13 is set only for pooled bullets. TankController stops its own motion on
                // collisions with layer 13.
                newBullet.layer = 13;
            }
            bullet.setType(_model.weaponType);
            bullet.playSound(_model.weaponType);
            newBullet.SetActive(true);
        }
    }

    protected virtual void initDefaultBullet(float angle) {
        string guid = Guid.NewGuid().ToString();
        initBullet(angle,guid, null);
    }
   
    private void initMassBullet(int type,float angle, int maxBullet) {
		type = 0;
		
		// The whole volley shares one id. Bullets fan upward by 10 degrees each, so angle 30 with
		// 3 bullets gives 30, 40 and 50.
		string guid = System.Guid.NewGuid().ToString();
		
		int _increasingAngle = 10;
		for(int i = 0; i < maxBullet; i++) {
            GameObject bullet = BulletFactory.Instance.GetMissileBullet();
            initBullet(angle + _increasingAngle * i,guid, bullet);
		}
	}

    protected virtual void initShotgunBullet(float angle)
    {
        string guid = Guid.NewGuid().ToString();
        // i runs -20 to 20 in steps of 4, which makes 11 pellets 4 degrees apart.
        for (int i = -20; i <= 20; i += 4)
        {
            // One random factor between 1 and 1.5 scales both speed and hit range of a pellet, and
            // damage is left unscaled.
            float randomSpeed = UnityEngine.Random.Range(1.0f, 1.5f);
            GameObject bullet = BulletFactory.Instance.GetShootGunBullet();

            bullet.transform.position = _view.turretStartPosition;
            var bulletController = bullet.GetComponent<com.torvazo.game.units.bullets.BulletController>();

            bulletController.setNormalAngle(angle + i);
            bulletController.setSettings(_model.weapon.speed * randomSpeed, _model.weapon.hitRange * randomSpeed, _model.weapon.damage);
            bulletController.setBulletId(guid);
            bulletController.setType(_model.weaponType);
            bullet.layer = 13;
            
            bullet.SetActive(true);
        }
    }
	
	public void initShotParticles(float angle) {
		GameObject bulletShoots = Instantiate(_view.bulletShoots, Vector3.zero, Quaternion.identity) as GameObject;
		
		// The particles are parented to the turret so they follow it, with their z placed 0.4 in
		// front of the turret point.
		bulletShoots.transform.parent = _view.turret.transform;
        bulletShoots.transform.position = _view.turretStartPosition + new Vector3(0, 0, -0.4f);
		
		// The angle is added to the prefab's own local rotation instead of replacing it.
		bulletShoots.transform.localEulerAngles += new Vector3(0, 0, angle - 90);
		
		bulletShoots.SetActive(true);
		
		bulletShoots.particleSystem.Play(true);
	}

	protected virtual void stopVehicle() {
		// _myTransform is set in Awake, so this does nothing if called before Awake.
		if(_myTransform != null) {
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.rigidbody.angularVelocity = Vector3.zero;
		}
	}
}
