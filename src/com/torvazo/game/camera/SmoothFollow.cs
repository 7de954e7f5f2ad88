/*
 * Moves the camera vertically after a target with SmoothDamp, offset upward by the screen's
 * height-to-width ratio minus 0.3. It keeps the camera y within the limits held by CameraSettings.
 * x and z are never changed.
 */
using UnityEngine;

namespace com.torvazo.game.camera
{
		public class SmoothFollow : MonoBehaviour
		{
				[SerializeField]
				private Transform target;
				private Vector2 velocity;
				[SerializeField]
				private float smoothTime = 0.1f;
				private Vector3 offset;
		
				void Start ()
				{
						float height = Screen.height;
						float width = Screen.width;
						var coef = height / width;
						// In landscape 640×1136 the offset is 0.5625 − 0.3 ≈ 0.26 units above the
						// target.
						offset = new Vector3 (0, coef - 0.3f, 0);
						// This replaces any value set in the Inspector.
						smoothTime = 0.2f;
				}
		
				void Update ()
				{
						float yPosition = target.position.y + offset.y;

						if (yPosition < CameraSettings.instance.getMinCameraPosition ()) {
								yPosition = CameraSettings.instance.getMinCameraPosition ();
						}
			
						// Only the y component of velocity is used, and it carries the damping
						// state from frame to frame.
						float yDelt = Mathf.SmoothDamp (transform.position.y, yPosition, ref velocity.y, smoothTime);
			
						yDelt = Mathf.Max (CameraSettings.instance.getMinCameraPosition (), yDelt);
						
						// The upper limit is applied last, so if the maximum is below the minimum
						// the camera sits at the maximum.
						yDelt = Mathf.Min (CameraSettings.instance.getMaxCameraPosition (), yDelt);
						transform.position = new Vector3 (transform.position.x, yDelt, transform.position.z);
				}
		
				public void setTarget (Transform target)
				{
						this.target = target;
				}
		}
}
