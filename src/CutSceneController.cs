/*
 * Shows progress markers on a cut-scene map from the global current level and part. These are the
 * eleventh object of each earlier part, the object before the current level, and a blinking object
 * for the current level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CutSceneController : MonoBehaviour {

    public List<GameObject> jungleLevel;
    public List<GameObject> desertLevel;
    public List<GameObject> snowLevel;
    public List<GameObject> cityLevel;
    public List<GameObject> warZoneLevel;
    public List<GameObject> spaceLevel;
    public List<GameObject> marsLevel;

    private List<List<GameObject>> _listLevelsLocation = new List<List<GameObject>>();

	public void Start ()
	{
        _listLevelsLocation.Add(jungleLevel);
        _listLevelsLocation.Add(desertLevel);
        _listLevelsLocation.Add(snowLevel);
        _listLevelsLocation.Add(cityLevel);
        _listLevelsLocation.Add(warZoneLevel);
        _listLevelsLocation.Add(spaceLevel);
        _listLevelsLocation.Add(marsLevel);

        RefreshInfo();
	}

    public void RefreshInfo()
    {
        int currentLevel = GameFacade.globalValues.currentLevel; // Global values
        int currentPart = (int)GameFacade.globalValues.currentLevelType; // Global values

        // Parts are 1-based. Example: part 3, level 2 activates index 10 of the jungle and desert
        // lists and index 1 of snow, then blinks index 2 of snow.
        for (int i = 1; i < currentPart; i++)
        {
            _listLevelsLocation[i - 1][10].SetActive(true);
        }

        if (currentLevel > 0)
        {
            _listLevelsLocation[currentPart - 1][currentLevel - 1].SetActive(true);
        }

        StartCoroutine(Active(_listLevelsLocation[currentPart - 1][currentLevel]));
    }

    /// <summary>
    /// Active and Deactive start each other, so the object toggles every 0.3 s until the coroutines
    /// stop or this GameObject is deactivated or destroyed.
    /// </summary>
    private IEnumerator Active(GameObject go)
    {
        yield return new WaitForSeconds(0.3f);
        go.SetActive(true);
        StartCoroutine(Deactive(go));
    }

    private IEnumerator Deactive(GameObject go)
    {
        yield return new WaitForSeconds(0.3f);
        go.SetActive(false);
        StartCoroutine(Active(go));
    }
}
