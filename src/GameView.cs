/*
 * Holds the scene's view references (main camera, failed screen, UI view and field) and formats
 * the remaining-time text that GameController updates each frame.
 */
using UnityEngine;
using com.torvazo.game.field;
using com.torvazo.game.ui;

public class GameView : BaseBehaviour {    
    public FieldView fieldView               { get; private set; }
    public GameObject camMain;
    public GameObject failedScreen;
    [SerializeField]
    private UIView _uiView;
	public UIView uiView { get { return _uiView; } }
    [SerializeField]
    private TextMesh _timerText;

    public GameView() {
	}

    public override void Start () {
        // fieldView is found in Start, not Awake, so it is unset before the first frame.
        this.fieldView   = FindObjectOfType(typeof (FieldView)) as FieldView;
    }
    
	public override void dealloc() {
		base.dealloc();
	}
    
	private GameModel model {        
		get {
			return GameFacade.instance.model;
		}        
	}

    public void EnableTimerText()
    {
        _timerText.renderer.enabled = true;
    }

    public void UpdateTimerText(float time)
    {
        // Negative times show as 00:00. For 125.7 seconds, minutes is 2 and seconds is 5, which
        // gives "02:05" because each field is padded to two digits.
        if (time < 0)
        {
            time = 0;
        }

        int minutes = Mathf.FloorToInt(time / 60F);
        int seconds = Mathf.FloorToInt(time - minutes * 60);
        string niceTime = string.Format("{00:00}:{01:00}", minutes, seconds);

        _timerText.text = "Time Remaining: " + niceTime;
    }


    public void DisableTimerText()
    {
        _timerText.renderer.enabled = false;
    }
}
