using UnityEngine;

/// <summary>
/// Keeps its object at the left or right edge of the main camera's view.
/// </summary>
public class AnchorScreen : MonoBehaviour
{
    public enum state
    {
        left,
        right
    }

    public state currentState;

    public void Reposition()
    {
        Camera camera = Camera.main;
        float halfWidth = camera.orthographicSize * Screen.width / Screen.height;
        float x = camera.transform.position.x + (currentState == state.left ? -halfWidth : halfWidth);
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }
}
