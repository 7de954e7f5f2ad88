/*
 * Animates a prisoner pacing inside a prison, moving either horizontally or vertically between two
 * marker transforms. It only moves while visible, turns the sprite to face its direction at each
 * end and reverses. When its trigger touches an object named "prison", it hands its sprite to that
 * prison so the sprite is hidden when the prison is broken.
 */
using UnityEngine;

public class PrisonerBehaviour : MonoBehaviour
{
		public GameObject sprite;
		public Transform leftPosition;
		public Transform rightPosition;
		public Transform upPosition;
		public Transform downPosition;
		public int speed;
		/// <summary>
		/// Holds +1 or −1 for the current travel direction.
		/// </summary>
		public int side = 1;
		private bool _leftRightSide;
	
		private void Start ()
		{	
				// Integer Random.Range excludes the upper bound, so this is a 50% chance of
				// horizontal pacing.
				if (Random.Range (1, 3) == 1) {
						_leftRightSide = true;
						sprite.transform.localEulerAngles = new Vector3 (0, 0, 270);
				}
				// Ranges from 30 to 39. The speed divides the step, so a higher value gives a
				// slower walk.
				speed = Random.Range (30, 40);
		}

		private void Update ()
		{
				if (sprite.renderer.isVisible) {

						if (_leftRightSide) {
								if (sprite.transform.localPosition.x >= rightPosition.localPosition.x && side > 0) {
										side = -1;
										sprite.transform.localEulerAngles = new Vector3 (0, 0, 90);
								}
					
								if (sprite.transform.localPosition.x <= leftPosition.localPosition.x && side < 0) {
										side = 1;
										sprite.transform.localEulerAngles = new Vector3 (0, 0, 270);
								}

								// With speed 30 the sprite moves 1/30 world unit per second in
								// local space.
								sprite.transform.localPosition += new Vector3 (side * Time.deltaTime / speed, 0, 0);
						} else {
								if (sprite.transform.localPosition.y >= upPosition.localPosition.y && side > 0) {
										side = -1;
										sprite.transform.localEulerAngles = new Vector3 (0, 0, 180);
								}
				
								if (sprite.transform.localPosition.y <= downPosition.localPosition.y && side < 0) {
										side = 1;
										sprite.transform.localEulerAngles = new Vector3 (0, 0, 0);
								}
								sprite.transform.localPosition += new Vector3 (0, side * Time.deltaTime / speed, 0);
						}
				}
		}

		private void OnTriggerEnter (Collider other)
		{
				// The prison is matched by its transform name, so the prison object must be named
				// exactly "prison".
				if (other.transform.name == "prison") {
						other.GetComponent<PrisonBehaviour> ().AddPrisoner (sprite.GetComponent<tk2dSprite> ());
				}
		}
}
