/*
 * Drives an enemy that chases a target in the XY plane, steers with short raycasts against the
 * Obstacle layer, and fires when close. Each behaviour call switches between Move and Idle by
 * distance. In Move it hands off to ScanDirectionToTarget, which turns a degree toward the target
 * and steps forward, or, when an obstacle lies within 0.2 units toward the target, falls back to
 * ScanFront's three-ray fan and the side fans in ScanLeft and ScanRight. Headings are z Euler
 * angles that CalculateAngel derives from the positions of _myTransform and _targetTransform. fire
 * resets _model.lastFireTime, and movement waits until it passes 0.2 seconds.
 */
using UnityEngine;

public class EnemyRobotBehaviour : EnemyVehicleBehaviour
{
    
    #region steering fields
    
    /// <summary>
    /// The object that CalculateAngel and ScanDirectionToTarget steer toward. Start fills it from
    /// the Player tag when it is left empty, and SetTarget replaces it.
    /// </summary>
    [SerializeField]
    private Transform _targetTransform;

    /// <summary>
    /// This and the next two fields are ray origins for CheckFront, CheckLeft and CheckRight. Each
    /// must be assigned, because CheckRayDirection reads its position.
    /// </summary>
    [SerializeField]
    private Transform _rayFrontStart;
    
    [SerializeField]
    private Transform _rayLeftStart;
    
    [SerializeField]
    private Transform _rayRightStart;
    
    /// <summary>
    /// Every ray in this class uses the single-bit mask 1 &lt;&lt; _enemyLayer, so it can hit only
    /// this layer.
    /// </summary>
    private int _enemyLayer;
    
    /// <summary>
    /// PI/9 is 20 degrees, so this and the next line rotate a direction by 20 degrees.
    /// </summary>
    private float _cos20 = Mathf.Cos(Mathf.PI / 9);
    private float _sin20 = Mathf.Sin(Mathf.PI / 9);
    /// <summary>
    /// 17π/9 radians is 340 degrees, the same as minus 20, so this pair rotates a direction 20
    /// degrees the other way.
    /// </summary>
    private float _cos340 = Mathf.Cos(17 * Mathf.PI / 9);
    private float _sin340 = Mathf.Sin(17 * Mathf.PI / 9);
    /// <summary>
    /// Units per second. Move scales it by Time.smoothDeltaTime, so at 0.02 s per frame the robot
    /// advances 0.002 units.
    /// </summary>
    private float _speed = 0.1f;
    private int _move = 1;
    
    #endregion
    
     void Start()
    {
         // NameToLayer returns -1 when no layer has this name.
         _enemyLayer = LayerMask.NameToLayer("Obstacle");

        try
        {
            // FindGameObjectWithTag returns null when nothing carries the tag and throws when the
            // tag is undefined. In both cases the catch logs the error and _targetTransform stays
            // null.
            if (_targetTransform == null)
            {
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
        // Keeps the steering target in step with the target given to the base class.
        _targetTransform = tank.transform;
    }

    protected override void behaviour()
    {
        if(_model.distanceToPlayer < _model.maxDistanceWork)
        {
            if(_view.renderObject.renderer.isVisible)
            {
                isHeroVisible();
            }
        }
        // Returning here also skips the lastFireTime increment at the end, so the fire timer is
        // frozen while asleep.
        if(_model.sleep == true)
        {
            return;
        }
        // fire sets lastFireTime to 0, so after each shot the robot holds still for 0.2 seconds
        // before it steers again.
        if(_model.currentState == EnemyVehicleBehaviour.State.Move && _model.lastFireTime > 0.2f)
        {
            ScanDirectionToTarget();
            if(_model.distanceToPlayer < _model.minDistanceToPlayerStop)
            {
                changeState(EnemyVehicleBehaviour.State.Idle);
            }
            if(_model.distanceToPlayer < _model.minDistanceFire)
            {
                fire();
            }
        }
        // Leaves Idle only once the target is farther than minDistanceToPlayerStop, and it can
        // still fire while standing.
        if(_model.currentState == EnemyVehicleBehaviour.State.Idle)
        {
            if(_model.distanceToPlayer > _model.minDistanceToPlayerStop)
            {
                changeState(EnemyVehicleBehaviour.State.Move);
            }
            if(_model.distanceToPlayer < _model.minDistanceFire)
            {
                fire();
            }
        }
        _model.lastFireTime += Time.deltaTime;
    }
    
    #region ComplexBehavior

    /// <summary>
    /// Returns the z angle in degrees at which local up points at the target. Atan of dx/dy gives
    /// -90 to 90, adding 180 covers a target below, and 360 minus the result matches Unity's
    /// counterclockwise z. Example: robot at (0,0), target at (1,1): atan(1) = 45, nothing is
    /// added, 360 - 45 = 315, and up rotated by 315 degrees is (0.71, 0.71).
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
        // Wraps by whole turns. A target at (-1,1) gives atan(-1) = -45 and 360 + 45 = 405;
        // (int)405 / 360 = 1, so the result is 45.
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
    
    /// <summary>
    /// Translate works in local space by default, so the step follows the current heading.
    /// </summary>
    private void Move()
    {
        _myTransform.Translate(Vector3.up * Time.smoothDeltaTime * _speed * _move);
    }

    /// <summary>
    /// Casts three 0.2-unit rays from _rayFrontStart: along local up, then up turned +20 and -20
    /// degrees. CheckFront is true on a hit, so the inner block runs only when all three are clear.
    /// The robot then steps and scans the side that faces the target: a target with larger x calls
    /// ScanLeft, otherwise ScanRight. Any hit skips the step and turns one degree instead.
    /// </summary>
    private void ScanFront()
    {
        if (!CheckFront(_myTransform.up))
        {
            // A 2D rotation (x cos - y sin, x sin + y cos) of local up by +20 degrees.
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
            // The +1 tilts the choice to this side. With the heading 0.5 degrees below the target
            // angle, DeltaAngle is -0.5, the sum is 0.5, and RotateRight still runs.
            RotateRight();
        }
        else
        {
            RotateLeft();
        }
    }

    /// <summary>
    /// Fans three rays around local right from _rayLeftStart, at 0 and ±20 degrees. Only when none
    /// of them hits does RotateLeft lower z one degree, which turns up clockwise toward that side.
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
    /// Builds the fan around the negated right vector, rotated by ±20 degrees, from _rayRightStart.
    /// A clear fan lets RotateRight raise z, which turns up counterclockwise toward that side.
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
    /// One frame of steering. A 0.2-unit Obstacle ray toward the target sends control to ScanFront.
    /// Otherwise the robot turns one degree toward CalculateAngel's result, or snaps onto it when
    /// within half a degree, then steps.
    /// </summary>
    private void ScanDirectionToTarget()
    {
        RaycastHit hit;
        Vector3 target = _targetTransform.position - _myTransform.position; // направление на цель 
        float distance = target.magnitude;
        Vector3 direction = target / distance;
        if (Physics.Raycast(_myTransform.position, direction, out hit, 0.2f, 1 << _enemyLayer))
        {
            ScanFront();
            return;
        }
        float angle = CalculateAngel();

        // The ±0.5 window compares raw values. Outside it the robot turns, and inside it the
        // heading is set exactly to angle.
        if (!(_myTransform.localEulerAngles.z >= (angle - 0.5f) && _myTransform.localEulerAngles.z <= (angle + 0.5f)))
        {

            // Turns the short way round from the current heading toward the angle.
            if (Mathf.DeltaAngle(angle, _myTransform.localEulerAngles.z) <= 0)
            {
                RotateRight();
            }
            else
            {
                // Example: angle 350, heading 10. DeltaAngle is 20, so z counts down through 0
                // toward 350.
                RotateLeft();

            }
        }
        else
        {
            _myTransform.localEulerAngles = new Vector3(0, 0, angle);
        }

        // Runs after the turn as well, so the robot moves while still turning.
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

    /// <summary>
    /// True when a 0.2-unit ray from rayStart along direction hits the Obstacle layer. Each hit is
    /// also drawn as a white line in the Scene view.
    /// </summary>
    private bool CheckRayDirection(Transform rayStart, Vector3 direction)
    {
        Ray ray = new Ray(rayStart.position, direction);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 0.2f, 1 << _enemyLayer))
        {

            Debug.DrawLine(rayStart.position, hit.point, Color.white);
            return true;
        }
        return false;
    }

    #endregion


    /// <summary>
    /// Lowers z one degree. localEulerAngles reads back within 0 to 360, so 0 becomes 359.
    /// </summary>
    private void RotateLeft()
    {
        _myTransform.localEulerAngles -= new Vector3(0, 0, 1);
    }

    private void RotateRight()
    {
        _myTransform.localEulerAngles += new Vector3(0, 0, 1);
    }

    /// <summary>
    /// Shoots only after reloadTime has passed, along the heading plus 90 degrees, and then resets
    /// the timer. While Idle, it also turns the body with rotateVechicleMove, using the VectorUtils
    /// angle from player to robot.
    /// </summary>
    protected override void fire()
    {
        float angle = VectorUtils.calculateAngle(_player.position,_myTransform.position);
        if (_model.lastFireTime > _model.weapon.reloadTime)
        {
            initNewBullet(_myTransform.localEulerAngles.z + 90);
            _model.lastFireTime = 0;
        }
        if (_model.currentState == EnemyVehicleBehaviour.State.Idle)
        {
            rotateVechicleMove(angle);
        }
    }
    
    public override void destroy()
    {
        // Progress is reported before the base teardown runs.
        AchievmentController.instance.AddAchievmentProgress(AchievmentType.Robots, 1);
        base.destroy();
    }
}
