/*
 * Serializable holder, edited inside the controller's inspector, for the star objects and score
 * text of the completion screen. Each Show method routes a rating to ShowStars, which activates
 * that many leading star objects of the matching array. It never deactivates any, so stars lit
 * earlier stay lit.
 */
using System;
using UnityEngine;

[Serializable]
public class CompleteFinishView
{
    [SerializeField]
    private GameObject[] healthStars;
    
    [SerializeField]
    private GameObject[] timeStars;
    
    [SerializeField]
    private GameObject[] accuracyStars;
    
    [SerializeField]
    private GameObject[] mainStars;
    
    [SerializeField]
    private TextMesh textScore;
    
    public void ShowHealthStars(int star)
    {
        ShowStars(healthStars, star);
    }
    
    public void ShowTimeStars(int star)
    {
        ShowStars(timeStars, star);
    }
    
    public void ShowAccuracyStars(int star)
    {
        ShowStars(accuracyStars, star);
    }
    
    public void ShowMainStars(int star)
    {
        ShowStars(mainStars, star);
    }
    
    public void ShowScore(int score)
    {
        textScore.text = score.ToString();
    }
    
    private void ShowStars(GameObject[] starObject, int star)
    {
        // Ratings above 2 become 3, so each array needs at least three entries. Zero or a negative
        // rating activates nothing.
        if (star > 2)
        {
            star = 3;
        }
        
        for (int i=0; i<star; i++)
        {
            starObject[i].SetActive(true);
        }
    }
}
