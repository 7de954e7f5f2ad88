/*
 * Turns touches that begin on this object's collider into swipe events. On Began a raycast from
 * _camera decides whether the touch hit this object, and the start time and point are stored; on
 * Ended, if that still holds and under 20.5 seconds passed, travel along x, or y when
 * portraitSwipe is set, past 10 pixels raises an event. With strongControll the release point must
 * hit the object too.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class LevelMenuSwipe : MonoBehaviour
{

	public event Action OnSwipeLeft;
	public event Action OnSwipeRight;

	private float startTimeTouch = 0;

	private Vector2 startPositionTouch;

	public Camera _camera;

	private bool startSwipe;

	/// <summary>
	/// The Transform's instance ID, compared against hit.transform in checkPositionTouch.
	/// </summary>
	private int instanceID;

	public bool strongControll;

	public bool portraitSwipe;

	void Start()
	{
		instanceID = transform.GetInstanceID();	
	}

	private void touchMove(Touch currentTouch)
	{
		switch (currentTouch.phase)
		{
			case TouchPhase.Began:

				checkPositionTouch(currentTouch.position);
				startTimeTouch = Time.time;
				startPositionTouch = currentTouch.position;

				break;
			case TouchPhase.Ended:
			{

				if (strongControll)
				{
					checkPositionTouch(currentTouch.position);
				}

				// startSwipe and the start values are single fields shared by every touch in the
				// loop. Example: start x 100, end x 130 gives 30, above 10, so LeftCall.
				if (startSwipe && Time.time - startTimeTouch < 20.5f)
				{
					float deltaDistance = 0;

					if (!portraitSwipe)
					{
						deltaDistance = currentTouch.position.x - startPositionTouch.x;
					}
					else
					{
						deltaDistance = currentTouch.position.y - startPositionTouch.y;
					}

					if (deltaDistance > 10)
					{
						LeftCall();
					}
					if (deltaDistance < -10)
					{
						RightCall();
						
					}
				}
				break;
			}
		}

	}

	void Update()
	{
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touches.Length; i++)
			{
				touchMove(Input.touches[i]);
			}

		}
	}

	private void checkPositionTouch(Vector2 position)
	{
		Ray ray = _camera.ScreenPointToRay(position);

		startSwipe = false;

		RaycastHit hit;

		if (Physics.Raycast(ray, out hit))
		{
			if (hit.transform.GetInstanceID() == instanceID)
			{
				startSwipe = true;
			}
		}
	}

	public void LeftCall()
	{
		// In portrait the mapping flips: an upward drag gives a positive delta and raises
		// OnSwipeRight.
		if (portraitSwipe)
		{
			OnSwipeRight();
		}
		else
		{
			OnSwipeLeft();
		}
	}


	public void RightCall()
	{
		if (portraitSwipe)
		{
			OnSwipeLeft();
		}
		else
		{
			OnSwipeRight();
		}
	}

}
