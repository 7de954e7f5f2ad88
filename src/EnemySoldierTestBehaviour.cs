/*
 * Steers a soldier that backs away: when the player comes within distanceToWait it switches to
 * Move and, once reloaded, steps away from the target. CalculateAngel turns local up toward
 * _targetTransform and Move translates along local down, so each unblocked step leads directly
 * away. Short Obstacle raycasts decide whether to set the heading directly or fall back to a ray
 * fan. Firing, bullets and the reload timer come from EnemySoldierBehaviour, and Move runs only
 * while lastFireTime exceeds the weapon's reloadTime.
 */
using UnityEngine;
using System.Collections;

public class EnemySoldierTestBehaviour : EnemySoldierBehaviour
{		
    #region steering fields
    
    /// <summary>
    /// Start fills this from the Player tag if it is unset, and SetTarget overwrites it.
    /// </summary>
    [SerializeField]
    private Transform _targetTransform;

    [SerializeField]
    private Transform _rayFrontStart;
    
    [SerializeField]
    private Transform _rayLeftStart;
    
    [SerializeField]
    private Transform _rayRightStart;
    
    /// <summary>
    /// Every ray here uses the single-bit mask 1 &lt;&lt; _enemyLayer.
    /// </summary>
    private int _enemyLayer;
    
    private float _cos20 = Mathf.Cos(Mathf.PI / 9);
    private float _sin20 = Mathf.Sin(Mathf.PI / 9);
    /// <summary>
    /// 17π/9 radians is 340 degrees, so this pair rotates by -20 degrees, and the pair above
    /// rotates by +20.
    /// </summary>
    private float _cos340 = Mathf.Cos(17 * Mathf.PI / 9);
    private float _sin340 = Mathf.Sin(17 * Mathf.PI / 9);
    /// <summary>
    /// Units per second along local down. At 0.02 s per frame that is 0.004 units.
    /// </summary>
    private float _speed = 0.2f;
    private int _move = 1;
    
    #endregion
    
     protected override void Start()
    {
         // Inherited setup, including waking non-walking soldiers, runs before the steering fields
         // are filled.
         base.Start();
         _enemyLayer = LayerMask.NameToLayer("Obstacle");

        try
        {
            if (_targetTransform == null)
            {
                // If nothing has the tag, .transform on the null result throws. The catch logs it
                // and the target stays null.
                _targetTransform = GameObject.FindGameObjectWithTag("Player").transform;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
    
    public override void SetTarget(GameObject tank)
    {
        base.SetTarget(tank);
        _targetTransform = tank.transform;
    }

    protected override void behaviour()
    {
        if(_model.distanceToPlayer < _model.maxDistanceWork)
        {
            if(_view.renderObject.renderer.isVisible && enemyWalk)
            {
                isHeroVisible();
            }
        }
        if(_model.sleep == true)
        {
            return;
        }
        // The inherited fire resets lastFireTime, so no steps are taken until a full reloadTime
        // after each shot.
        if(_model.currentState == EnemyVehicleBehaviour.State.Move && _model.lastFireTime > _model.weapon.reloadTime && enemyWalk)
        {
            ScanDirectionToTarget();
            // Returns to Idle once the player is beyond distanceToWait.
            if(_model.distanceToPlayer > distanceToWait && _model.lastFireTime > _model.weapon.reloadTime)
            {
                 changeState(EnemyVehicleBehaviour.State.Idle);
            }
        }
        if(_model.currentState == EnemyVehicleBehaviour.State.Idle)
        {
            // fire runs before the walk test, so a shot in Idle resets the timer before Move can
            // use it.
            if(_model.distanceToPlayer < _model.minDistanceFire) {
                fire();
            }
            if(_model.distanceToPlayer < distanceToWait && enemyWalk)
            {
                // A new coroutine starts each frame this holds until the state changes.
                StartCoroutine(ChangeToMoveState());
            }
        }
        _model.lastFireTime += Time.deltaTime;
    }

    /// <summary>
    /// Separate from the base class's private coroutine of the same name. It waits 0.1 seconds,
    /// then sets Move.
    /// </summary>
    private IEnumerator ChangeToMoveState()
    {
        yield return new WaitForSeconds(0.1f);
        changeState(EnemyVehicleBehaviour.State.Move);
    }
    
    /// <summary>
    /// Each bullet gets a fresh GUID string, and the inherited initBullet takes the bullet from the
    /// factory.
    /// </summary>
    public override void initNewBullet(float angle) {
        string id = System.Guid.NewGuid().ToString();
        initBullet(angle, id, null);
    }  
    
     #region ComplexBehavior

    /// <summary>
    /// The z angle at which local up points at the target. Example: soldier at (0,0), target at
    /// (0,-2): x = 0, y = 2, atan gives 0, 180 is added because the soldier is higher, and 360 -
    /// 180 = 180, so up faces the target.
    /// </summary>
    private float CalculateAngel()
    {
        float x = _myTransform.position.x - _targetTransform.position.x;
        float y = _myTransform.position.y - _targetTransform.position.y;
        float result = Mathf.Atan(x / y) * 180.0f / Mathf.PI;
        if (_myTransform.position.y > _targetTransform.position.y)
        {
            result = result + 180;
        }
        result = 360 - result;
        // Whole-turn wrap: 360 - (-30) = 390 becomes 30.
        if (result > 360)
        {
            int multiplier = (int)result / 360;
            result = result - 360 * multiplier;
        }
        if (result < 0)
        {
            int multiplier = (int)result / -360;
            result = result + 360 * multiplier;
            result = 360 - result;
        }

        return result;
    }
    
    private void Move()
    {
        // Minus up, so the soldier steps backward relative to its heading.
        _myTransform.Translate(-Vector3.up * Time.smoothDeltaTime * _speed * _move);
    }

    /// <summary>
    /// Casts a three-ray fan along local up, at 0 and ±20 degrees, from _rayFrontStart. When all
    /// are clear it steps backward and runs the side scan chosen by the target's x. Otherwise it
    /// turns one degree.
    /// </summary>
    private void ScanFront()
    {
        if (!CheckFront(_myTransform.up))
        {
            Vector3 direction = new Vector3(_myTransform.up.x * _cos20 - _myTransform.up.y * _sin20, _myTransform.up.x * _sin20 + _myTransform.up.y * _cos20, 0);
            if (!CheckFront(direction))
            {
                Vector3 direction2 = new Vector3(_myTransform.up.x * _cos340 - _myTransform.up.y * _sin340, _myTransform.up.x * _sin340 + _myTransform.up.y * _cos340, 0);
                if (!CheckFront(direction2))
                {
                    Move();
                    if (_myTransform.position.x < _targetTransform.position.x)
                    {
                        ScanLeft();
                    }
                    else
                    {
                        ScanRight();
                    }
                    return;
                }
            }
        }
        // Keeps turning away on the side of the target angle that the heading is already on.
        if (Mathf.DeltaAngle(CalculateAngel(), _myTransform.localEulerAngles.z) + 1 > 0)
        {
            // At DeltaAngle -0.8 the sum is 0.2, which is still positive, so this side is taken.
            RotateRight();
        }
        else
        {
            RotateLeft();
        }
    }

    /// <summary>
    /// Fan around local right from _rayLeftStart. When no ray hits, z drops one degree and up turns
    /// clockwise.
    /// </summary>
    private void ScanLeft()
    {
        Vector3 direction = new Vector3(_myTransform.right.x * _cos20 - _myTransform.right.y * _sin20, _myTransform.right.x * _sin20 + _myTransform.right.y * _cos20, 0);
        Vector3 direction2 = new Vector3(_myTransform.right.x * _cos340 - _myTransform.right.y * _sin340, _myTransform.right.x * _sin340 + _myTransform.right.y * _cos340, 0);
        if (!CheckLeft(_myTransform.right) && !CheckLeft(direction) && !CheckLeft(direction2))
        {
            RotateLeft();
        }
    }

    /// <summary>
    /// Fan around the negated right vector from _rayRightStart. When clear, z rises one degree and
    /// up turns counterclockwise.
    /// </summary>
    private void ScanRight()
    {
        Vector3 direction = new Vector3(-_myTransform.right.x * _cos20 + _myTransform.right.y * _sin20, -_myTransform.right.x * _sin20 - _myTransform.right.y * _cos20, 0);
        Vector3 direction2 = new Vector3(-_myTransform.right.x * _cos340 + _myTransform.right.y * _sin340, -_myTransform.right.x * _sin340 - _myTransform.right.y * _cos340, 0);
        if (!CheckRight((-1) * _myTransform.right) && !CheckRight(direction) && !CheckRight(direction2))
        {
            RotateRight();
        }
    }

    /// <summary>
    /// Casts 0.15 units opposite the target direction, the way Move travels, and a hit hands
    /// control to ScanFront. Otherwise the heading is set straight to CalculateAngel's result, with
    /// no gradual turn, and the soldier steps.
    /// </summary>
    private void ScanDirectionToTarget()
    {
        RaycastHit hit;
        Vector3 target = _targetTransform.position - _myTransform.position; // направление на цель 
        float distance = target.magnitude;
        Vector3 direction = target / distance;
        if (Physics.Raycast(_myTransform.position, new Vector3(-direction.x, -direction.y, 0), out hit, 0.15f, 1 << _enemyLayer))
        {
            Debug.DrawLine(_myTransform.position, hit.point, Color.yellow);
            ScanFront();
            return;
        }
        float angle = CalculateAngel();
        _myTransform.localEulerAngles = new Vector3(0, 0, angle);
        Move();
        
    }

    #endregion

    #region checkDirection

    private bool CheckFront(Vector3 direction)
    {
        return CheckRayDirection(_rayFrontStart, direction);
    }

    private bool CheckLeft(Vector3 direction)
    {
        return CheckRayDirection(_rayLeftStart, direction);
    }

    private bool CheckRight(Vector3 direction)
    {
        return CheckRayDirection(_rayRightStart, direction);
    }

    private bool CheckRayDirection(Transform rayStart, Vector3 direction)
    {
        Ray ray = new Ray(rayStart.position, direction);
        RaycastHit hit;
        // Rays here are 0.1 units long, and a hit is drawn white in the Scene view.
        if (Physics.Raycast(ray, out hit, 0.1f, 1 << _enemyLayer))
        {

            Debug.DrawLine(rayStart.position, hit.point, Color.white);
            return true;
        }
        return false;
    }

    #endregion


    private void RotateLeft()
    {
        // Lowers z one degree. localEulerAngles reads back within 0 to 360.
        _myTransform.localEulerAngles -= new Vector3(0, 0, 1);
    }

    private void RotateRight()
    {
        _myTransform.localEulerAngles += new Vector3(0, 0, 1);
    }
}
