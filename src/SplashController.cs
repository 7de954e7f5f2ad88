/*
 * Loads avatar descriptions from the bundled plist into AvatarInformation, then loads the Menu
 * scene straight away.
 */
using UnityEngine;

public class SplashController : MonoBehaviour {
    private const float TIME_SHOW_SPLASH = 3.0f;

    private float timeShowSplash;

    void Start()
    {
        AvatarInformation.instance.ParseInformation(PListManager.ParsePlist(((TextAsset)Resources.Load("avatarInfo")).text));
        Loader.Load("Menu");    
    }
}
