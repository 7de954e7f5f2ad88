// Working replacement for the swipe widget: a drag (finger or held mouse) inside its mouse rect of
// more than partWidth moves currentValue by one within 0..maxValue; smoothValue eases toward it.
using UnityEngine;

public class SwipeControl : MonoBehaviour
{
    public bool skipAutoSetup, clickEdgeToSwitch;
    public int maxValue, currentValue, startValue;
    public float partWidth, smoothValue;
    Rect mouseRect;
    bool dragging;
    Vector2 dragStart;

    public void SetMouseRect(Rect rect) { mouseRect = rect; }
    public void Setup()
    {
        currentValue = startValue;
        smoothValue = startValue;
    }

    void Update()
    {
        bool held = Input.touchCount > 0 || Input.GetMouseButton(0);
        Vector2 point = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
        if (!held) dragging = false;
        else if (!dragging)
        {
            dragging = mouseRect.Contains(point);
            dragStart = point;
        }
        else if (Mathf.Abs(point.x - dragStart.x) > partWidth)
        {
            // Dragging to the left shows the next part.
            currentValue = (int)Mathf.Clamp(currentValue + (point.x < dragStart.x ? 1 : -1), 0, maxValue);
            dragStart = point;
        }
        smoothValue = Mathf.Lerp(smoothValue, currentValue, Time.deltaTime * 10);
    }
}
