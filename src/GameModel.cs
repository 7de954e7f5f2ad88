/*
 * Holds per-level state for one game scene: score, shot counts, tank health, the boss and finish
 * flags, and the lists of objects GameController updates each frame or pauses and resumes. Setting
 * currentPoint or isPaused has side effects that reach listeners and registered elements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameModel : IDealloc {
    public delegate void PointChange(int count);
    public event PointChange EventPointChange;
    private List<GameObject> _registeredBehaviours;
    private List<IGameState> _registeredGameStateElements;

    VirtualJoystickRegion joystick;
    public List<GameObject> rendererList;
    public bool blockCamera      = false;
    public int numberOfShots = 0;
    public int numberOfShotsSuccessful = 0;

    public float timeLevelPlay = 0;
    private int _currentPoint           = 1000;
    public float maxHealthTank;
    public float currentHealthTank;
    public bool startFightWithBoss = false;
    public bool finishLevel = false;


    private bool _isPaused;

    public int HealthPackUse;

    public int currentPoint    {
        get { return _currentPoint; }
        set
        {
            // Points never go below zero, so setting -1 stores 0. EventPointChange fires on every
            // set with the stored value, even when that value did not change.
            if (value < 0)
            {
                _currentPoint = 0;
            }
            else
            {
                _currentPoint = value;
            }
            if (EventPointChange != null)
            {
                EventPointChange(_currentPoint);
            }
        }
    }


    public GameModel() {
        _registeredBehaviours       = new List<GameObject>();
        _registeredGameStateElements = new List<IGameState>();
        rendererList                = new List<GameObject>();
        // The joystick is looked up once, when the model is built, so it must already be in the
        // scene at that time.
        joystick                    = UnityEngine.Object.FindObjectOfType(typeof (VirtualJoystickRegion)) as VirtualJoystickRegion;
        isPaused = false;  
    }
    public void dealloc() {
        _registeredBehaviours.Clear();
        _registeredBehaviours = null;
    }
    
    public List<GameObject> registeredBehaviours {
        get {
            return _registeredBehaviours;
        }
        
    }

    public List<IGameState> registerdGameStateElements
    {
        get
        {
            return _registeredGameStateElements;
        }

    }

    public bool isPaused
    {
        get
        {
            return _isPaused;
        }
        set
        {
            _isPaused = value;
            // Every assignment notifies all elements, even when the value did not change; in the
            // constructor the list is still empty.
            if( !_isPaused )
            {
                _registeredGameStateElements.ForEach( (item) => item.play() );
            }
            else
            {
                _registeredGameStateElements.ForEach( (item) => item.pause() );
            }            
        }
    }

    public VirtualJoystickRegion getJoystick()
    {
        return joystick;
    }

}
