/*
 * Runs a plane enemy that waits, then makes a pass across the level while firing napalm bullets.
 * Start finds the player by tag and moves the plane to x 2.7, then stores that x and its z as the
 * position every pass begins from. Update swaps between two modes on `_fly`. checkFly counts time
 * and starts a pass, and fly moves the plane and fires until it reaches x -2. Fire timing uses its
 * own counter, separate from the wait counter.
 */
using UnityEngine;
using com.torvazo.game.units;


public class EnemyPlaneBehaviour : BaseUnitController
{
    /// <summary>
    /// Seconds of waiting between passes, counted in waitTime by checkFly and compared with a
    /// strict greater-than.
    /// </summary>
    public float timeToFly=20;
    private float waitTime;
    private float speed=7;
    /// <summary>
    /// Speed and speedCoef multiply in fly: 7 * 0.1 moves the plane 0.7 units per second along its
    /// local up axis.
    /// </summary>
    private float speedCoef=0.1f;

    
    private Transform _myTransform;

    private float _startPositionX;
    private float _startPositionZ;
    private Transform _tankHero;

    public bool _fly;

    [SerializeField]
    private EnemyVehicleView _view = new EnemyVehicleView();

    /// <summary>
    /// _timeToFire collects seconds and _lastFire is the interval between shots. Both start at 0.5,
    /// so the first frame of the first pass already fires.
    /// </summary>
    private float _timeToFire = 0.5f;
    private float _lastFire = 0.5f;

    private int layerEnemy;

    private void Start()
    {
        _tankHero = GameObject.FindGameObjectWithTag("Player").transform;
        _myTransform = transform;

        // The x position is set before the start position is read, so every pass begins at x 2.7
        // and keeps the z the scene gave the plane.
        _myTransform.position = VectorUtils.SetX(_myTransform.position, 2.7f);
        _startPositionX = _myTransform.position.x;
        _startPositionZ = _myTransform.position.z;

        layerEnemy = LayerMask.NameToLayer("BulletEnemy");

        EnemiesCountController.instance.RemoveEnemies(gameObject);

    }
    private void Update()
    {
        if (_fly)
        {
            fly();
        }
        else
        {
            checkFly();
        }
    }

    void checkFly()
    {
        waitTime += Time.deltaTime;
        if (waitTime > timeToFly)
        {
            // The height comes from the player's current y plus 0.2 each time a pass starts, so
            // the plane keeps up with the player's height at that moment.
            _myTransform.position = new Vector3(_startPositionX, _player.position.y + 0.2f, _startPositionZ);
            waitTime = 0;
            SoundController.instance.Play(SoundType.FighterJet);

            _fly = true;

            AchievmentController.instance.AddAchievmentProgress(AchievmentType.Planes, 1);
        }
    }

    void fly()
    {
        _myTransform.Translate(Vector3.up * Time.deltaTime * speed * speedCoef);
        fire();
        // A pass ends only once world x falls to -2 or below, so the plane's rotation must point
        // local up toward negative x.
        if (_myTransform.position.x <= -2f)
        {
            _fly = false;
        }
    }

    void initBullet(float angle)
    {
        GameObject newBullet = Instantiate(_view.bullet, _view.turretStartPosition, Quaternion.identity) as GameObject;

        // The napalm bullet is placed at a fixed z, whatever the z of the turret point is.
        newBullet.transform.position = VectorUtils.SetZ(newBullet.transform.position, -0.504138f);


        BulletNapalm bullet = newBullet.GetComponent<BulletNapalm>();
        bullet.gameObject.layer = layerEnemy;
        bullet.init(5, 2, 0.3f);
        newBullet.SetActive(true);
    }

    void fire()
    {
        _timeToFire = _timeToFire + Time.deltaTime;
        // Fires once more than 0.5 seconds have built up since the last shot, then resets the
        // counter to zero.
        if (_timeToFire > _lastFire)
        {
            initBullet(10);

            _timeToFire = 0;

        }

    }

    private Transform _player
    {
        get { return _tankHero; }
    }
}
