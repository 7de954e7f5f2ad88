/*
 * Turns the end-of-mission numbers held in the shared game model into star ratings, records them
 * and passes them to the view. CalculateResult runs the three category ratings first, because
 * CalculateMainStars only sums the fields they set. It then saves the main rating with the current
 * points, posts achievement and analytics events, and calls ShowResult. Each category maps a value
 * to 1, 2 or 3 stars using fixed thresholds. CalculatePoint stands apart: it deducts points for
 * missed shots from the model and is not called from this class.
 */
using UnityEngine;
using com.torvazo.game.ui;

public class CompleteFinishController : MonoBehaviour
{
    /// <summary>
    /// Per-category ratings, each 1 to 3 once its Calculate method has run, and zero before that.
    /// </summary>
    private int _healthStars;
    private int _accuracyStars;
    private int _timeStars;
    /// <summary>
    /// Overall rating that CalculateMainStars derives from the three category fields.
    /// </summary>
    private int _mainStars;
    
    [SerializeField]
    private CompleteFinishView _view = new CompleteFinishView();
    
    /// <summary>
    /// Order matters: the main stars come from the other three fields, and the save, the analytics
    /// event and the view all read _mainStars. Calling ShowResult on its own before this shows the
    /// default zero ratings.
    /// </summary>
    public void CalculateResult()
    {
        Debug.Log("Calculate");
        CalculateHealthStars();
        CalculateAccuracyStars();
        CalculateTimeStars();
        CalculateMainStars();
        
        ProgressInfo.instance.SaveLevelResult(_mainStars, GameFacade.instance.model.currentPoint);
       
        AchievmentController.instance.AddAchievmentProgress(AchievmentType.Mission, 1);
        
        FlurryEventController.Instance.LevelEndPosted(true, _mainStars, GameFacade.instance.model.currentPoint);
        ShowResult();
    }
    
    public void CalculateHealthStars()
    {
        float _maxHealth = GameFacade.instance.model.maxHealthTank;
        float _currentHealth = GameFacade.instance.model.currentHealthTank;
        
        // Percentage of max health left. For example, 70 of 100 gives 70, which is above 65 and
        // earns 3 stars; 50 earns 2; 33 or less earns 1. With a max health of 0 the float division
        // gives infinity or NaN, and NaN fails both comparisons, so it lands on 1 star.
        float percentHealth = _currentHealth / _maxHealth * 100;
        Debug.Log("Health percent = " + percentHealth);
        
        if (percentHealth > 65)
        {
            _healthStars = 3;
        }
        else if (percentHealth > 33)
        {
            _healthStars = 2;
        }
        else
        {
            _healthStars = 1;
        }
    }
    
    public void CalculateAccuracyStars()
    {
        int allShots = GameFacade.instance.model.numberOfShots;
        int shotSuccessful = GameFacade.instance.model.numberOfShotsSuccessful;
        // Multiplying by 100f before dividing keeps the math in floating point, so 2 hits of 3
        // gives 66.67 instead of an integer result. With zero shots and zero hits the result is
        // NaN, which falls through to 1 star.
        float percentAccuracy = shotSuccessful * 100f / allShots;
        Debug.Log("Accuracy percent = " + percentAccuracy);
        if (percentAccuracy > 65)
        {
            _accuracyStars = 3;
        }
        else if (percentAccuracy > 33)
        {
            _accuracyStars = 2;
        }
        else
        {
            _accuracyStars = 1;
        }
    }
    
    public void CalculateTimeStars()
    {
        float timeOfStage = GameFacade.instance.model.timeLevelPlay;
        
        // The play time, truncated to an int, is also credited to the time-play achievement every
        // time this runs.
        AchievmentController.instance.AddAchievmentProgress(AchievmentType.TimePlay, (int)timeOfStage);
        
        Debug.Log("Time = "  + timeOfStage);
        
        // Lower is better: under 60 gives 3 stars, under 180 gives 2, and 180 or more gives 1.
        if (timeOfStage < 60)
        {
            _timeStars = 3;
        }
        else if (timeOfStage < 60 * 3)
        {
            _timeStars = 2;
        }
        else
        {
            _timeStars = 1;
        }
    }
    
    public void CalculateMainStars()
    {
        // The sum ranges from 3 to 9. Only a perfect 9 gives 3 main stars. A sum of 7 or 8 gives
        // 2, for example 3+2+2=7. A sum of 6 or less gives 1.
        int sumStars = _timeStars + _healthStars + _accuracyStars;
        if (sumStars > 8)
        {
            _mainStars = 3;
        }
        else if (sumStars > 6)
        {
            _mainStars = 2;
        }
        else
        {
            _mainStars = 1;
        }
    }   
    
    
    public void ShowResult()
    {
        _view.ShowAccuracyStars(_accuracyStars);
        _view.ShowHealthStars(_healthStars);
        _view.ShowTimeStars(_timeStars);
        _view.ShowMainStars(_mainStars);
        _view.ShowScore(GameFacade.instance.model.currentPoint);
    
        
        // The final score is used as the value of the point achievement.
        AchievmentController.instance.SetAchievment(AchievmentType.Point, GameFacade.instance.model.currentPoint);
        
        // Counts missions completed in this game. The mission-in-time achievement receives that
        // count only while the global play time is at most 1200 (20 * 60).
        GameFacade.globalValues.MissionCompleteInGame++;
        if (GameFacade.globalValues.TimePlay <= 20 * 60f)
        {
            AchievmentController.instance.SetAchievment(AchievmentType.MissionInTime, GameFacade.globalValues.MissionCompleteInGame);
        }
    }
    
    public void CalculatePoint()
    {
        int allShots = GameFacade.instance.model.numberOfShots;
        int shotSuccessful = GameFacade.instance.model.numberOfShotsSuccessful;
        
        // Number of missed shots, each costing 23 points; 10 shots with 7 hits takes 69 off. The
        // model is changed in place, so calling this twice deducts twice.
        int limitShit = allShots - shotSuccessful;
        
        GameFacade.instance.model.currentPoint -= 23 * limitShit;
        Debug.Log("Current Point = " + GameFacade.instance.model.currentPoint);
    }
}
