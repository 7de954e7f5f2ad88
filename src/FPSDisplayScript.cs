using UnityEngine;

/// <summary>
/// Measures the frame rate.
/// </summary>
public class FPSDisplayScript : MonoBehaviour
{
    public float fps;

    void Update()
    {
        if (Time.deltaTime > 0)
        {
            fps = 1f / Time.deltaTime;
        }
    }
}
