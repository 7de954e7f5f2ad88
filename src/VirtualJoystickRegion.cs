using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A touch that begins in the joystick's region, the lower quarter of the screen on its side, is the
/// stick: while it is held the direction from where it began is raised, and its lift too. A touch
/// that begins anywhere else fires at its screen point while it is held.
/// </summary>
public class VirtualJoystickRegion : MonoBehaviour
{
    public event Action<Vector2> pressedJoystickEvent;
    public event Action upJoystickEvent;
    public event Action<Vector2> fireJoystickEvent;

    private bool _right;
    private Dictionary<int, Vector2> _stickTouches = new Dictionary<int, Vector2>();

    public void RepositionRight(bool right)
    {
        _right = right;
    }

    void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began && touch.position.y < Screen.height / 2f
                && (_right ? touch.position.x > Screen.width * 0.75f : touch.position.x < Screen.width * 0.25f))
            {
                _stickTouches[touch.fingerId] = touch.position;
            }
            Vector2 start;
            if (!_stickTouches.TryGetValue(touch.fingerId, out start))
            {
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && fireJoystickEvent != null)
                {
                    fireJoystickEvent(touch.position);
                }
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                _stickTouches.Remove(touch.fingerId);
                if (upJoystickEvent != null)
                {
                    upJoystickEvent();
                }
            }
            else if ((touch.position - start).magnitude > 1 && pressedJoystickEvent != null)
            {
                pressedJoystickEvent((touch.position - start).normalized);
            }
        }
    }
}
