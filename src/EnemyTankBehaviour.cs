/*
 * Moves an enemy toward its target in the XY plane, avoiding obstacles with short raycasts against
 * the Obstacle layer, and fires at the player within range. behaviour switches between Move and
 * Idle by the stop distance. In Move it calls ScanDirectionToTarget, which turns one degree per
 * frame toward CalculateAngel's heading and steps forward. When an obstacle lies within 0.2 units
 * toward the target, it hands off to ScanFront and its side fans. Inherited fire resets
 * _model.lastFireTime, which pauses steering for 0.2 seconds after a shot.
 */
using UnityEngine;

public class EnemyTankBehaviour : EnemyVehicleBehaviour
{
    #region steering fields
    
    /// <summary>
    /// Steering target. Start looks it up by the Player tag when it is empty, and SetTarget
    /// replaces it.
    /// </summary>
    [SerializeField]
    private Transform _targetTransform;

    /// <summary>
    /// This and the next two fields are origins for the front, left and right rays, and all three
    /// must be assigned.
    /// </summary>
    [SerializeField]
    private Transform _rayFrontStart;
    
    [SerializeField]
    private Transform _rayLeftStart;
    
    [SerializeField]
    private Transform _rayRightStart;
    
    /// <summary>
    /// Used as the mask 1 &lt;&lt; _enemyLayer, so the rays see only that layer.
    /// </summary>
    private int _enemyLayer;
    
    private float _cos20 = Mathf.Cos(Mathf.PI / 9);
    private float _sin20 = Mathf.Sin(Mathf.PI / 9);
    /// <summary>
    /// 340 degrees, which is -20, rotating a direction the opposite way to the 20-degree pair.
    /// </summary>
    private float _cos340 = Mathf.Cos(17 * Mathf.PI / 9);
    private float _sin340 = Mathf.Sin(17 * Mathf.PI / 9);
    /// <summary>
    /// Units per second, scaled by Time.smoothDeltaTime. At 0.025 s per frame the step is 0.0025
    /// units.
    /// </summary>
    private float _speed = 0.1f;
    private int _move = 1;
    
    #endregion
    
     void Start()
    {
         _enemyLayer = LayerMask.NameToLayer("Obstacle");

        try
        {
            if (_targetTransform == null)
            {
                // A missing tag makes this throw, which the catch logs, leaving the target null.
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
        // Keeps the steering target matched to the base class target.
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
        // Returning here also freezes lastFireTime, because the increment below is skipped.
        if(_model.sleep == true)
        {
            return;
        }
        // Steering waits 0.2 seconds after each reset of lastFireTime.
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
        // Idle resumes moving once the target is beyond minDistanceToPlayerStop.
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
    /// The z angle in degrees that turns local up toward the target. Example: tank at (0,0), target
    /// at (-1,-1): x = 1, y = 1, atan gives 45, 180 is added because the tank is higher, and 360 -
    /// 225 = 135. Up rotated by 135 degrees is (-0.71, -0.71), pointing at the target.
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
        // Whole-turn wrap: 360 - (-60) = 420, and (int)420 / 360 = 1, giving 60.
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
        // Local translation along up by _speed times the frame time.
        _myTransform.Translate(Vector3.up * Time.smoothDeltaTime * _speed * _move);
    }

    /// <summary>
    /// Checks three 0.2-unit rays from _rayFrontStart along up and up turned ±20 degrees. If all
    /// are clear, the tank steps, scans the side facing the target's x, and returns. Any hit turns
    /// it one degree instead, with no step.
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
            // With DeltaAngle at -0.3 the sum is 0.7, so this side still runs.
            RotateRight();
        }
        else
        {
            RotateLeft();
        }
    }

    /// <summary>
    /// Three rays around local right. When all are clear, z drops one degree, turning up clockwise.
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
    /// Three rays around the negated right vector. When all are clear, z rises one degree, turning
    /// up counterclockwise.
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
    /// A 0.2-unit ray toward the target decides the mode. A hit gives control to ScanFront.
    /// Otherwise the tank turns a degree toward CalculateAngel's result, or snaps to it when within
    /// ±0.5 degrees, and then steps.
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

        if (!(_myTransform.localEulerAngles.z >= (angle - 0.5f) && _myTransform.localEulerAngles.z <= (angle + 0.5f)))
        {

            // Turns the short way round from the current heading toward the angle.
            if (Mathf.DeltaAngle(angle, _myTransform.localEulerAngles.z) <= 0)
            {
                // Example: angle 10, heading 340. DeltaAngle is -30, so z rises through 360 toward
                // 10.
                RotateRight();
            }
            else
            {
                RotateLeft();

            }
        }
        else
        {
            _myTransform.localEulerAngles = new Vector3(0, 0, angle);
        }

        // Runs even while turning, so the tank moves in an arc.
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
    /// True when a 0.2-unit ray from rayStart hits the Obstacle layer, and the hit is drawn white
    /// in the Scene view.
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
    /// Lowers z one degree, and the read-back value wraps into 0 to 360.
    /// </summary>
    private void RotateLeft()
    {
        _myTransform.localEulerAngles -= new Vector3(0, 0, 1);
    }

    /// <summary>
    /// Raises z one degree, so 359 becomes 0 on read-back.
    /// </summary>
    private void RotateRight()
    {
        _myTransform.localEulerAngles += new Vector3(0, 0, 1);
    }
    public override void destroy()
    {
        base.destroy();
        // Progress is added after the base teardown has run.
        AchievmentController.instance.AddAchievmentProgress(AchievmentType.Tanks, 1);
    }
}
