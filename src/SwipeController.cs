/*
 * Lays the obj transforms out side by side and scrolls them horizontally to follow a SwipeControl,
 * with one swipe step per item.
 */
using UnityEngine;

[AddComponentMenu("FENTEDOR Core/UI/Swipe Controller")]
public class SwipeController : MonoBehaviour {

	public SwipeControl swipeCtrl;
	
	public Transform[] obj = new Transform[0];
	
	public float minXPos = 0;
	public float maxXPos = 115;
	private float xDist = 0;
	
	private float swipeSmoothFactor = 1;
	
	public bool useBorder = false;
	public float upBorder;
	public float downBorder;
	
	void Start () {
		
		xDist = maxXPos - minXPos;
		
		if( ! swipeCtrl) swipeCtrl = this.gameObject.AddComponent<SwipeControl>();
		swipeCtrl.skipAutoSetup = true;
		swipeCtrl.clickEdgeToSwitch = false;
		swipeCtrl.SetMouseRect( new Rect(0, 0, Screen.width, Screen.height) );
		// The swipe range is 0 to count - 1, so each step lands on one item.
		swipeCtrl.maxValue = obj.Length-1;
		swipeCtrl.currentValue = 0;
		swipeCtrl.startValue = 0;
		swipeCtrl.partWidth = Screen.width/swipeCtrl.maxValue;
		swipeCtrl.Setup();
		
		swipeSmoothFactor = 1.0f/(float)swipeCtrl.maxValue;
	}
	
	void Update () {
		
		for(int i=0; i<obj.Length; i++) {
			// Items are spaced xDist/maxValue apart and shifted left by smoothValue times that
			// spacing. With 0 and 115 and three items, the spacing is 57.5, and at smoothValue 1
			// item 1 sits at 0. Item i lands on minXPos when smoothValue is i.
			obj[i].localPosition = new Vector3( minXPos
											   - swipeCtrl.smoothValue*swipeSmoothFactor*xDist  
											   + i*(xDist*swipeSmoothFactor),
											   obj[i].localPosition.y, obj[i].localPosition.z );
		}
	}
	
}
