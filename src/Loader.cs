/*
 * Routes every scene change through the loading scene. Load removes the banner, stores the
 * requested scene in a static field, stops all sounds and opens the loading scene, which reads the
 * target back with GetNextScene. For the game scene it also sets specialLevel, true only when
 * currentLevel is 9.
 */
using UnityEngine;

public class Loader
{
	public const string SCENE_MENU = "Menu";
    public const string SCENE_GAME = "Game";
    public const string SCENE_LOADING = "Loading";

	static string nextScene = string.Empty;

	public static void Load (string sceneName)
	{
	    AddMobController.Instance.DestroyBanner();

	    nextScene = sceneName;

	    if (sceneName == SCENE_GAME)
	    {
	        if (GameFacade.globalValues.currentLevel == 9)
	        {
	            GameFacade.globalValues.specialLevel = true;
	        }
	        else
	        {
	            GameFacade.globalValues.specialLevel = false;
	        }
	    }

	    SoundController.instance.StopAllSounds();
        Application.LoadLevel(SCENE_LOADING);
			
	}

	public static string GetNextScene ()
	{
		return nextScene;
	}

    public static void UnloadResources()
    {
        // Drops assets nothing references, then forces a garbage collection.
        Resources.UnloadUnusedAssets();

        System.GC.Collect();
    }

}
