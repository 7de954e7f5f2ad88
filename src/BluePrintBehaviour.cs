/*
 * Lets the player pick up a blueprint by tapping or clicking it. Each touch and each left mouse
 * press casts a ray from the main camera. A hit on this object reports the find to the desert
 * mission, turns off the collider so the blueprint cannot be counted twice, plays its animation
 * and removes the object after 1.8 seconds.
 */
using UnityEngine;

public class BluePrintBehaviour : MonoBehaviour
{
	

		public Animation anim;
		

		private void Update ()
		{
				if (Input.touchCount > 0) {
						// Every active touch is tested, so several blueprints can be picked up in
						// the same frame.
						for (int k = 0; k < Input.touchCount; k++)
								CheckTouchObject (Input.touches [k].position);
				}
				if (Input.GetMouseButtonDown (0))
						CheckTouchObject (Input.mousePosition);
		}


		private void CheckTouchObject (Vector2 position)
		{
				Ray ray = Camera.mainCamera.ScreenPointToRay (position);
				RaycastHit hit;
			
				if (Physics.Raycast (ray, out hit, Mathf.Infinity) && hit.transform.gameObject == gameObject) {
						DesertSpecialMission.Instance.FindPlan ();
						gameObject.collider.enabled = false;
						anim.Play ();
						Destroy (gameObject.gameObject, 1.8f);
				}
		}

}
