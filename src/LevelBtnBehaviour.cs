/*
 * Shows one level button in one of three states: played with stars and high score, open but blank,
 * or locked and half transparent. Each state starts with ResetData, which clears stars and score,
 * restores full opacity and writes back the level number read from the text in Awake, so the order
 * of earlier calls never matters.
 */
using UnityEngine;

public class LevelBtnBehaviour : MonoBehaviour
{

    [SerializeField]
    private TextMesh _highScoreText;
    [SerializeField]
    private GameObject[] _starsGO;
    [SerializeField]
    private tk2dButton _btn;
    [SerializeField]
    private TextMesh _textNumberLevel;
    [SerializeField]
    private tk2dSprite _backGroundSprite;
    [SerializeField]
    private tk2dSlicedSprite _backgroundSlicedSprite;

    /// <summary>
    /// Read in Awake, before any state call can overwrite the label.
    /// </summary>
    private string _numberLevel;

    void Awake()
    {
        _numberLevel = _textNumberLevel.text;
    }

    public void InitInfo(int highScore, int stars)
    {
        ResetData();

        // stars is one-based: 3 turns on element 2, so it must be between 1 and the number of star
        // objects.
        _starsGO[stars - 1].SetActive(true);

        _highScoreText.text = highScore.ToString();

        _btn.enabled = true;

    }

    public void InactiveLevel()
    {
      ResetData();

      _btn.enabled = false;

      _backGroundSprite.color = new Color(1, 1, 1, 0.5f);
      // The sliced background is optional on this prefab, hence the null check here and in
      // ResetData.
      if (_backgroundSlicedSprite != null)
      {
          _backgroundSlicedSprite.color = new Color(1, 1, 1, 0.5f);
      }
    }
    
    public void OpenButton()
    {
        ResetData();
        _btn.enabled = true;
    }

    private void ResetData()
    {
        for (int i = 0; i < _starsGO.Length; i++)
        {
            _starsGO[i].SetActive(false);
        }

        _highScoreText.text = "";
        _backGroundSprite.color = new Color(1, 1, 1, 1f);

        _textNumberLevel.text = _numberLevel;
        if (_backgroundSlicedSprite != null)
        {
            _backgroundSlicedSprite.color = new Color(1, 1, 1, 1);
        }
    }
}
