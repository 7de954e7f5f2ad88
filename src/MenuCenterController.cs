/*
 * Once at start, shifts this object sideways by half the gap between screen aspect and 1.33, e.g.
 * about 0.22 units at 16:9.
 */
using UnityEngine;

public class MenuCenterController : MonoBehaviour {
    private float zeroCenter = 1.33f;
	void Start () {
        float screenWidth = (float) Screen.width/(float)Screen.height;
        float delta = (screenWidth - zeroCenter)/2.0f;
        transform.position = new Vector3(transform.position.x + delta, transform.position.y, transform.position.z);
	}
	
	void Update () {
        
	}
}
