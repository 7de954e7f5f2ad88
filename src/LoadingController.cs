/*
 * Runs in the loading scene: Awake shows the cut scene when the next scene is the game and the
 * loading text otherwise, and Update opens the scene Loader stored once three seconds have passed.
 */
using UnityEngine;

public class LoadingController : BaseBehaviour
{
    private const float LOADING_TIME = 3f;
	private float loadingTime;
    static string lastLoadScene = string.Empty;
    [SerializeField]
    private GameObject _cutScene;
    [SerializeField]
    private GameObject _loadingText;

    public void Awake()
    {
        // The timer sums Time.deltaTime, which scales with timeScale, so resetting it makes the
        // wait three real seconds even if the previous scene was paused.
        Time.timeScale = 1f;
        loadingTime = 0f;
        if (Loader.GetNextScene() == Loader.SCENE_GAME)
        {
            _loadingText.SetActive(false);
            _cutScene.SetActive(true);
        }
        else
        {
            _loadingText.SetActive(true);
            _cutScene.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
        // Called every frame while waiting, freeing assets from the scene just left.
        Loader.UnloadResources();

		if(loadingTime >= LOADING_TIME)
		{
            Application.LoadLevel(Loader.GetNextScene());
            lastLoadScene = Loader.GetNextScene();

		}
		loadingTime += Time.deltaTime;
	}
}
