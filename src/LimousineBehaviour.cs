/*
 * Drives an escort target along a fixed route of numbered points taken from the city mission.
 * Start scales the points into world space, places the car on point 1 and aims it at point 2.
 * Update then alternates between a rotate state, which turns the car in place until it faces the
 * next point, and a run state, which moves it there. Reaching the last point reports success to
 * the mission. Losing the object fails the mission. An overlap check in front of the car sets its
 * speed to zero while something blocks the way.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimousineBehaviour : MonoBehaviour
{
	/// <summary>
	/// Keys run from 1 to Count with no gaps, because FitDots indexes them that way.
	/// </summary>
	private Dictionary<int, Vector3> _limousineDots;
	private Transform _myTransform;
	private int _currentDot;
	private float _currentAngle;
	private State _currentState;
	private bool _run;
	private bool _reverseRotate;
	private bool _alreadyCalculateAngel;
	private float _angle;
	
	[SerializeField]private float _speed = 0.2f;
	/// <summary>
	/// Holds the configured speed so checkBox can restore it after a stop.
	/// </summary>
	private float _runSpeed;
	
	public Transform EnemyScaner;


	private void Start ()
	{
		_limousineDots = CitySpecialMission.Instance.LimousineDots;
		_myTransform = transform;
		_runSpeed = _speed;
		FitDots ();
		// _currentDot starts at 0, so this moves it to 1. The line after next moves it to 2, and
		// the car leaves point 1 heading for point 2.
		ChangeDot ();
		_myTransform.position = new Vector3 (_limousineDots [1].x, _limousineDots [1].y,
		                                     _myTransform.position.z);
		_currentDot ++;
		_run = true;
		_alreadyCalculateAngel = false;
	}

	private void Update ()
	{
		if (!_run) {
			return;
		}
		checkBox ();
		if (_currentState == State.rotate) {
			RotateToDot ();
		} else {
			MoveToDot ();
		}
	}

	/// <summary>
	/// Advances to the next numbered point and enters the rotate state with the heading
	/// recalculated on the next RotateToDot. When no next key exists the car stops and tells the
	/// city mission the route is finished.
	/// </summary>
	private void ChangeDot ()
	{

		if (_limousineDots.ContainsKey (_currentDot + 1)) {
			_currentDot ++;
			_currentAngle = VectorUtils.calculateAngle (_myTransform.position, _limousineDots [_currentDot]);
			_currentState = State.rotate;	
			_alreadyCalculateAngel = false;	
		} else {
			_run = false;
			((CitySpecialMission)GameFacade.instance.gameController.SpecialMission).LimusineFinish();
		}
	}

	private void RotateToDot ()
	{
		// The target heading and the turn direction are worked out once per point.
		if (!_alreadyCalculateAngel) {
			_reverseRotate = false;
			_angle = CalculateAngel (_limousineDots [_currentDot]);
			_alreadyCalculateAngel = true;
			float diff = _myTransform.position.y - _limousineDots [_currentDot].y;
			// The target is level with or below the car, and the car's heading is above 180
			// degrees (360 − z < 180). In that case the car always turns right, so it does not
			// sweep the long way around.
			if (diff >= 0)
            {
                Debug.Log("To dot = " + _currentDot.ToString() + " Need angle = " + _angle.ToString());
				if (360 - _myTransform.localEulerAngles.z < 180)
                {
					_reverseRotate = true;
				}
			}
		}

		float angle = _angle;
		// Within ±5 degrees the heading snaps to the exact target and the car starts driving.
		if (_myTransform.localEulerAngles.z >= angle - 5 && _myTransform.localEulerAngles.z <= angle + 5) {
			_myTransform.localEulerAngles = new Vector3 (0, 0, angle);
			_currentState = State.run;
		} else {
            float diff = _myTransform.position.y - _limousineDots[_currentDot].y;
            if (diff <= 0)
            {
                // The target is above the car, so it turns toward whichever side the numeric
                // difference points.
                if (angle - _myTransform.localEulerAngles.z <= 0)
                {
                    RotateLeft();
                }
                else
                {
                    RotateRight();
                }
            }
            else
            {
                if (_reverseRotate)
                {
                    RotateRight();
                }
                else if (angle - _myTransform.localEulerAngles.z < 0)
                {
                    RotateLeft();
                }
                else
                {
                    RotateRight();
                }
            }
		}
	}

	/// <summary>
	/// Distance is compared in 2D, so the z offset set by FitDots does not stop a point from being
	/// reached within 0.1 units.
	/// </summary>
	private void MoveToDot ()
	{
		_myTransform.position = Vector3.MoveTowards (_myTransform.position, _limousineDots [_currentDot], _speed*Time.deltaTime);
		if (Vector2.Distance (_myTransform.position, _limousineDots [_currentDot]) < 0.1f)
			ChangeDot ();
	}

	/// <summary>
	/// Points are authored on a 2048-wide canvas with y measured downward from the top. Each is
	/// scaled by level width / 2048, offset from the level's left and top edges, and given a marker
	/// object. For a level spanning x −1 to 1, scale is 2/2048, so an authored x of 1024 lands at
	/// world x 0.
	/// </summary>
	private void FitDots ()
	{
		var leftSideLevel = GameFacade.instance.getLeftSideLevel ();
		var rightSideLevel = GameFacade.instance.getRightSideLevel ();
		float bgTopSide = GameFacade.instance.getTopSideLevel ();
		float diffForWidth = (rightSideLevel - leftSideLevel)/2048;
		for (int i=1; i<=_limousineDots.Count; i++) {
			var position = new Vector3 (_limousineDots [i].x * diffForWidth + leftSideLevel, bgTopSide - _limousineDots [i].y * diffForWidth, -0.1f);
			var g = Instantiate (Resources.Load ("dot"), position, Quaternion.identity) as GameObject; 
			g.name = "Dot "+i.ToString();
			_limousineDots [i] = position;
		}
	}
	
	/// <summary>
	/// Gives the heading from the car to a point. Dot up and to the right (dx = −1, dy = −1):
	/// atan(1) = 45°, negated −45, minus 90 = −135, then 360 − 135 = 225. Dot straight up (dx = 0,
	/// dy = −1): −90 becomes 270.
	/// </summary>
	private float CalculateAngel (Vector3 position)
	{
		float differenceX = _myTransform.position.x - position.x;
		float differenceY = _myTransform.position.y - position.y;
		float rotationAngle = Mathf.Atan (differenceX / differenceY) * Mathf.Rad2Deg;
		rotationAngle *= -1;
		rotationAngle -= 90;
		if (rotationAngle > 360) {
			int count = (int)rotationAngle / 360;
			rotationAngle -= 360 * count;
		}
		
		if (rotationAngle < 0) {
			int count = (int)rotationAngle / -360;
			rotationAngle += 360 * count;
			if (differenceY < 0) {
				rotationAngle = 360 + rotationAngle;
			} else {
				rotationAngle = 180 + rotationAngle;
            }
        }
		
		return rotationAngle;
	}
	
	private void RotateLeft ()
	{
		// Turns at 100 degrees per second.
		_myTransform.localEulerAngles -= new Vector3 (0, 0, 100 * Time.deltaTime);
	}
	
	private void RotateRight ()
	{
		_myTransform.localEulerAngles += new Vector3 (0, 0, 100 * Time.deltaTime);
	}
	
	private void OnDestroy ()
	{
		// Fails the mission whenever the limousine is destroyed, unless GameFacade.instance is
		// null.
		if (GameFacade.instance != null) {
			GameFacade.instance.gameController.FailedMission ();		
		}
	}
	
	private enum State{run, rotate}
	
	protected virtual void checkBox ()
	{
		// Layer 12 only; any hit within 0.12 units of the scanner halts the car until the path
		// clears, and the configured speed is then given back.
		var obstacles = Physics.OverlapSphere (EnemyScaner.position, 0.12f, 1 << 12);
		if (obstacles.Length > 0) {
			_speed = 0;		
		} else {
			_speed = _runSpeed;
		}
	}
}
