/*
 * Sets the orthographic camera size from CameraSettings and registers itself there. It keeps a
 * border object at the top of the area the camera may reach, and moves it whenever that limit
 * changes.
 */
using UnityEngine;

namespace com.torvazo.game.camera
{
		public class CameraController : MonoBehaviour
		{
				public GameObject border;

				void Start ()
				{
						GetComponent<Camera>().orthographicSize = CameraSettings.instance.getCameraSize ();					
						// Needs to be set before CameraSettings.changeCameraPositions runs,
						// because that method calls back into this controller.
						CameraSettings.instance.cameraController = this;
						RepositionBorder ();
				}

				public void Finish(){
						border.SetActive (false);
				}

				public void RepositionBorder ()
				{
						// Places the border at the top edge of the view when the camera sits at
						// its highest allowed y (orthographic size is half the view height).
						border.transform.position = new Vector3 (border.transform.position.x, CameraSettings.instance.getCameraSize () + CameraSettings.instance.getMaxCameraPosition (), 0);
				}
		}
}
