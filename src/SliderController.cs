/*
 * A mouse-driven horizontal slider. Start measures the line's x extent, adds box colliders that
 * are 1.5 times taller than the sprites (the dot's is also 1.5 times wider) so they are easier to
 * hit, and puts the dot at value 1, the right end. Update runs a small state machine: a press on
 * the dot starts a drag, and a press on the line jumps the dot to the cursor and then drags. A
 * release stops the drag, and while dragging the dot follows the cursor x, clamped to the line.
 * Each move recomputes a 0-to-1 value and passes it to every registered listener in the order they
 * were added.
 */
using System.Collections;
using UnityEngine;
    
[AddComponentMenu("FENTEDOR Core/UI/Slider Controller")] 
public class SliderController : MonoBehaviour{

	private enum State {
		eNone, ePressedDot, ePressLine
	}
	
	private State currentState;	
	
	public GameObject sliderLine;
	public GameObject sliderDot;
    public Camera viewCamera;

    private float MIN_X;
    private float MAX_X;
	
	private ArrayList changeSliderValueListeners; 
	
	private float sliderValue;

	void Start (){
		InitBorder();
		InitColliders();
		
		// The list may already exist if a listener was added before Start ran; it is created only
		// when missing, so those listeners are kept.
		if (changeSliderValueListeners == null) {
			changeSliderValueListeners = new ArrayList();	
		}
		
        SetPositionByValue(1);
		
		currentState = State.eNone;
	}
	
	private void InitBorder() {
		float length = sliderLine.renderer.bounds.size.x;
		MIN_X = sliderLine.transform.position.x - length/2;
		MAX_X = sliderLine.transform.position.x + length/2;
	}
	
	private void InitColliders() {
		BoxCollider collider = sliderLine.AddComponent<BoxCollider>();
		collider.size = new Vector3(sliderLine.renderer.bounds.size.x, 
										sliderLine.renderer.bounds.size.y * 1.5f,
										0.1f);
        collider = sliderDot.AddComponent<BoxCollider>();
		collider.size = new Vector3(sliderDot.renderer.bounds.size.x * 1.5f, 
										sliderDot.renderer.bounds.size.y * 1.5f,
										0.1f);
	}

    private void SetPositionByValue(float sliderValue) {
		this.sliderValue = sliderValue;
        // Maps 0–1 linearly onto the line: with MIN_X -2 and MAX_X 2, the value 0.25 puts the dot
        // at x -1. Listeners are not notified here.
        sliderDot.transform.position = new Vector3((MAX_X - MIN_X) * sliderValue + MIN_X, sliderDot.transform.position.y, sliderDot.transform.position.z);
    }
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			HitDot();
			// The line is tested only when the dot was not hit, so pressing the dot does not also
			// make the dot jump.
			if (currentState == State.eNone) {
				HitLine();	
			}
		} else if (Input.GetMouseButtonUp(0)) {
			currentState = State.eNone;
		} else if (currentState == State.ePressedDot) {
			UpdatePosition();
		}
	}

	private void HitDot() {
		Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);		
		RaycastHit hitInfo;
		if (sliderDot.collider.Raycast(ray, out hitInfo, 100000000)) {
			currentState = State.ePressedDot;
		}
	}
	
	private void HitLine() {
		Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);		
		RaycastHit hitInfo;
		if (sliderLine.collider.Raycast(ray, out hitInfo, 100000000)) {
			UpdatePosition();
			currentState = State.ePressedDot;
		}
	}
	
	private void UpdatePosition() {
		Vector3 newPosition = viewCamera.ScreenToWorldPoint(Input.mousePosition);
		// Clamps the cursor x to [MIN_X, MAX_X], so dragging past either end pins the dot there.
		if (newPosition.x >= MIN_X && newPosition.x <= MAX_X) {
			sliderDot.transform.position = new Vector3(newPosition.x, sliderDot.transform.position.y, sliderDot.transform.position.z);
		} else if(newPosition.x < MIN_X) {
			sliderDot.transform.position = new Vector3(MIN_X , sliderDot.transform.position.y, sliderDot.transform.position.z);
		} else if(newPosition.x > MAX_X) {
			sliderDot.transform.position = new Vector3(MAX_X , sliderDot.transform.position.y, sliderDot.transform.position.z);
		}
		
		UpdateValue();
	}
	
	private void UpdateValue() {
		// Inverse of SetPositionByValue: with MIN_X -2, MAX_X 2 and the dot at x 1, the value is
		// 0.75.
		sliderValue = (sliderDot.transform.position.x - MIN_X) / (MAX_X - MIN_X);
				
		foreach(IChangeSliderListener listener in changeSliderValueListeners) {
			listener.ChangeSliderValue(sliderValue);
		}		
	}
	
	public float GetValue() {
		return sliderValue;
	}
	
	public void AddChangeSliderListener(IChangeSliderListener listener) {
		if (changeSliderValueListeners == null) {
			changeSliderValueListeners = new ArrayList();
		}	
		changeSliderValueListeners.Add(listener);
	}
	
	public void RemoveChangeSliderListener(IChangeSliderListener listener) {
		// Throws if called before Start or before any listener was added, while the list is still
		// null.
		changeSliderValueListeners.Remove(listener);	
	}	
}
