/*
 * Gives scene code one static point of access to the current GameController's model, view and
 * action controller, to the level borders and pause state, and to the persistent GlobalValues. The
 * constructor, called from GameController.Awake, publishes the instance, and dealloc clears it.
 */
using UnityEngine;
using com.torvazo.domain.level;
using com.torvazo.game.camera;
using com.torvazo.game.field;

public class GameFacade : IDealloc {
	static private GameFacade _instance;
    static private GlobalValues _globalValues;
    private GameController _controller;
    private GameModel _model; 
    private GameView _view;

    public GameFacade(GameController controller) {
        // Each new facade replaces the previous static instance. Model and view are captured once
        // here, so later reassignments on the controller are not seen.
        _instance       = this;
        _controller     = controller;
        _model          = controller.model;
        _view           = controller.view;
    }

    static public GameFacade instance {
        get {
            return _instance;
        }
    }

    static public GlobalValues globalValues {
        get {
            // Created on first access. dealloc leaves it alone, so one GlobalValues outlives every
            // GameFacade.
            if(_globalValues == null) {
                _globalValues = new GlobalValues();
            }
            return _globalValues;
        }
    }

    /*---------------------------------------------------
    
    DEALLOC
    
    ----------------------------------------------------*/
    public void dealloc() {
        _instance = null;
        _controller = null;
        _model = null;
        _view = null;
    }
    
    /*---------------------------------------------------
    
    GET INTERNAL OBJECTS
    
    ----------------------------------------------------*/
    public GameObject camera 
    {        
        get {
			return _view.camMain;
		}        
    }
	
	public GameModel model {        
		get {
			return _model;
		}        
	}	
	
	public GameView view {        
		get {
			return _view;
		}        
	}
	
	public GameController gameController {        
		get {
			return _controller;
		}        
	}

    public ActionController actionController {        
        get {
			return _controller.actionController;
		}        
    }

    public VirtualJoystickRegion joystick {
        get {
            return _model.getJoystick();
        }
    }

    /*---------------------------------------------------

    CAMERA INTERACTIONS

    ----------------------------------------------------*/
    public void setCameraTarget(Transform transform) {
        // Retargets the first SmoothFollow found in the scene.
        SmoothFollow followScript   = Object.FindObjectOfType(typeof (SmoothFollow)) as SmoothFollow;
        followScript.setTarget(transform);
    }

    /*---------------------------------------------------

    FIELD SIDES

    ----------------------------------------------------*/
    public float getLeftSideLevel() {
        // The borders come from the FieldView that GameView.Start looks up, so these calls need
        // that Start to have run.
        return view.fieldView.leftBorder;
    }

    public float getTopSideLevel() {
        return view.fieldView.topBorder;
    }

    public float getRightSideLevel() {
        return view.fieldView.rightBorder;
    }

    public float getBottomSideLevel() {
        return view.fieldView.bottomBorder;
    }

    public void play()
    {
        // Going through the model's setter also calls play or pause on every registered game-state
        // element.
        model.isPaused = false;
    }

    public void pause()
    {
        model.isPaused = true;
    }

    public bool isPaused()
    {
        return model.isPaused;
    }
}
