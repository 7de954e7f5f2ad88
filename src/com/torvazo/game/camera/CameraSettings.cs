/*
 * Holds shared camera limits as a singleton. Init must run first, to measure the view height and
 * work out the start and finish camera y from the level's edges. Each separator change then moves
 * the upper limit to the next separator, or to the finish at the end, and repositions the border.
 * It also picks the orthographic size from the screen aspect ratio.
 */
using UnityEngine;

namespace com.torvazo.game.camera
{
	public class CameraSettings
	{
		/// <summary>
		/// Stays at −1 until Init runs.
		/// </summary>
		private float cameraHeight = -1;
		private float minPosition;
		private float maxPosition;
		private float startPosition;
		private float finishPosition;
		public CameraController cameraController;
		private const float IPHONE_4_COEF = 1.57f;
		private const float IPHONE_5_COEF = 1.78f;
		private const float SCREEN_16_10_COEF = 1.6f;
		private const float IPAD_COEF = 1.35f;
		private const float IPHONE_4_SCALE = 0.89f;
		private const float IPHONE_5_SCALE = 0.75f;
		private const float IPAD_SCALE = 1f;
		private const float SCREEN_16_10_SCALE = 0.83f;	
		
		private CameraSettings(){
			// Created from the static field initializer, so EnemiesCountController.instance must
			// be available the first time this class is used.
			EnemiesCountController.instance.SeparatorsChanged += changeCameraPositions;
		}
		
		private static CameraSettings _instance = new CameraSettings();

		public static CameraSettings instance {
			get {
				return _instance;
			}
		}

		public float getCameraSize ()
		{
				// Thresholds are checked from the lowest ratio up. A 1024×768 screen (1.33) gets
				// 1. A 1136×640 screen (1.775) gets 0.75. Ratios above 1.78 fall back to 1.
				float ratio = (float)Screen.width / (float)Screen.height;
				if (ratio <= IPAD_COEF) {
						return IPAD_SCALE;
				}
				if (ratio <= IPHONE_4_COEF)
						return IPHONE_4_SCALE;

				if (ratio <= SCREEN_16_10_COEF)
						return SCREEN_16_10_SCALE;

				if (ratio <= IPHONE_5_COEF)
						return IPHONE_5_SCALE;
				return IPAD_SCALE;
		}

		public float getMinCameraPosition ()
		{
				return minPosition;
		}

		public float getMaxCameraPosition ()
		{
				return maxPosition;
		}
		
		public void changeCameraPositions(int separator){
			minPosition = startPosition;
			float position = 0;
			// An index at or past the last separator means the final stretch, where the limit
			// becomes the finish position.
			if(separator >= EnemiesCountController.instance.separators.Count){
				if(EnemiesCountController.instance.couldFinish){
					cameraController.Finish();
				}
				position = finishPosition;
			}else{
				position = EnemiesCountController.instance.separators[separator];
			}
			maxPosition = position;
			cameraController.RepositionBorder();
		}

		public void lockPosition (float y)
		{
		}

		public void unlockPosition ()
		{
		}

		public void Init ()
		{
				// Doubles the distance from camera centre to the screen's top edge to get the view
				// height in world units.
				cameraHeight = (Camera.mainCamera.ScreenToWorldPoint (new Vector3 (0, Camera.mainCamera.pixelHeight, 0)).y - Camera.mainCamera.transform.position.y) * 2;
				// Start and finish are camera centres where the view's bottom edge meets the level
				// bottom, or its top edge meets the level top. With bottom −5 and height 4, start
				// is −3.
				startPosition = GameFacade.instance.getBottomSideLevel () + cameraHeight * 0.5f;
				finishPosition = GameFacade.instance.getTopSideLevel () - cameraHeight * 0.5f;
				minPosition = startPosition;
		}

		public float getCameraHeight ()
		{
				return cameraHeight;
		}
	}
}
