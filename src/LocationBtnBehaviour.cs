/*
 * Sets up one location button. Init(stars) shows the star count out of 30 and enables the button;
 * the overload does that only when the last level of the previous location has at least one star,
 * otherwise Disable hides count and label and turns the button off.
 */
using UnityEngine;
using System.Collections.Generic;

using com.torvazo.domain.level;

[RequireComponent(typeof(tk2dUIItem))]
public class LocationBtnBehaviour : MonoBehaviour {


    [SerializeField]
    private TextMesh _currentStars;
    [SerializeField]
    private tk2dUIItem _btn;
    [SerializeField]
    private LevelType _currentLocation;
    [SerializeField]
    private GameObject _starsLabel;

    public void Init(int stars)
    {
      _currentStars.text = stars.ToString() + "/30";

        _btn.enabled = true;
    }

    public void Init(int stars, List<LevelProgressInfo> prevLevels)
    {
        // prevLevels must be non-empty, and only its last entry is checked.
        if (prevLevels[prevLevels.Count - 1].stars > 0)
        {
            Init(stars);
        }
        else
        {
            Disable();
        }
    }

    public void Disable()
    {
        _btn.enabled = false;
        _currentStars.gameObject.SetActive(false);
        _starsLabel.SetActive(false);
    }

    public LevelType currentLocation
    {
        get { return _currentLocation; }
    }
}
