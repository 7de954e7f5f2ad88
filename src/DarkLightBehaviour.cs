/*
 * Darkens the level with a night overlay attached to the tank, and flickers it away in bursts of
 * lightning roughly every eight seconds. Update counts a timer down. When the timer drops below
 * zero in dark mode it starts a burst and resets to 8. When the timer falls below 6 the overlay is
 * switched back on. Each burst is eight delayed coroutines that alternately hide and show the
 * overlay.
 */
using UnityEngine;
using System.Collections;

public class DarkLightBehaviour : MonoBehaviour
{
		private GameObject _sky;
		private float timeToLightining = 6;
		public bool darkMode = true;

		public void Start ()
		{
				_sky = (GameObject)Instantiate (Resources.Load ("prefabs/field/special/Space/NightMode"));
				_sky.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				// Parenting the overlay to the tank keeps the darkness centred on the player as it
				// moves.
				_sky.transform.parent = GameFacade.instance.gameController.tankController.transform;
				_sky.transform.localPosition = new Vector3 (0, 0, -1);
				LightOff ();
				// With the timer at zero the first burst fires on the second frame, once the timer
				// has gone negative.
				timeToLightining = 0;
		}

		public void Update ()
		{
				if (timeToLightining < 0 && darkMode) {
						timeToLightining = 8;
						RunLightining ();
						darkMode = false;
				}
		
				// Two seconds after a burst (timer 8 down to below 6) the overlay is forced back
				// on. The last flash is scheduled at most 7 × 0.25 = 1.75 s into the burst, so it
				// lands before this.
				if (timeToLightining < 6 && !darkMode) {
						darkMode = true;
						LightOff ();
				}
				timeToLightining -= Time.deltaTime;
		}
	
		public void RunLightining ()
		{
				// RunLightining is called while darkMode is still true, so the first step is an
				// off (overlay shown). Eight alternating steps then end on an on step.
				bool flash = true;
				if (darkMode)
						flash = false;
				float time = 0;
				for (int i = 0; i < 8; i++) {
						StartCoroutine (RenderOk (time, flash));
						// Each following flash is delayed a further 0.05–0.25 seconds.
						time += Random.Range (0.05f, 0.25f);
						flash = flash ? false : true;
				}
		}

		private IEnumerator RenderOk (float time, bool flash)
		{
				yield return new WaitForSeconds (time);	
				if (flash) 
						LightOn ();
				else
						LightOff ();
		}
	
		/// <summary>
		/// Lightning is shown by hiding the dark overlay.
		/// </summary>
		private void LightOn ()
		{
				_sky.SetActive (false);
		}
	
		private void LightOff ()
		{
				_sky.SetActive (true);
		}
}
