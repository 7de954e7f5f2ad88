/*
 * Runs one game scene. Awake builds the model, view, facade and action controller, spawns the
 * player's tank under _playerView and loads the current level, and Start prepares the bullet and
 * particle pools. Each frame, Update advances the action controller, the factory and every
 * registered GameObject, and drains points over time. The end-of-level methods choose between the
 * win screen, the failed screen, the story screen and the end-game screen, and pick which scene
 * Loader loads next. They read and write the shared GlobalValues reached through
 * GameFacade.globalValues.
 */
using UnityEngine;
using System;
using com.torvazo.game.units.tanks;
using com.torvazo.domain.level;

[RequireComponent(typeof(GameFactory))]
[RequireComponent(typeof(GameView))]
public class GameController : BaseBehaviour {
    private GameFacade _facade;
    private GameModel _model;
    
    private GameView _view;
    private ActionController _actionController;
    private GameFactory _factory;
    private ISpecialMissionController _specialMission;

    public ISpecialMissionController SpecialMission
    {
        get { return _specialMission; }
    }

    /// <summary>
    /// Seconds since the last point deduction; Update takes 7 points each time this reaches one
    /// second.
    /// </summary>
    float timeToReducePoint = 0f;
    /// <summary>
    /// Set only by ShowCompleteFinishView; LoadMenu reads it to show the story screen after level
    /// 10 is won.
    /// </summary>
    private bool _winLevel = false;

    [SerializeField]
    private CompleteFinishController _finishController;
    [SerializeField]
    private GameObject _playerView;
    [SerializeField]
    private StoryScreenController _storySceneController;
    [SerializeField]
    private EndGameController _endGameController;
    [SerializeField]
    private SpecialMissionBubbleController _specialMissionBubbleController;

    public UIController uiController;
    public TankController tankController;
    public RadarBehaviour RadarBehaviour;

    private bool _snowSpecialMission = false;

    public GameController() {
    }

    public void Awake() {
        Time.timeScale = 1;
        // Stops Awake from running twice on this component, which would replace the model and
        // facade that other objects already hold.
        if(_model != null) {
            throw new Exception("GameController already initialized");
        }
        _model 			= new GameModel();
        model.isPaused = false;
        _view 			= GetComponent<GameView>();
        // GameFacade's constructor reads model and view from this controller and publishes itself
        // as GameFacade.instance, so _model and _view must be assigned above this line.
        _facade 		= new GameFacade(this);
        _factory 		= GetComponent<GameFactory>();
		_actionController = new ActionController();
        if(null == FindObjectOfType(typeof(FPSDisplayScript)))
        {
            gameObject.AddComponent(typeof(FPSDisplayScript));
        }

        Application.targetFrameRate = 30;

        // The prefab is chosen by globalValues.currentTank, which returns 7 whenever unlockTank is
        // set; the spawned tank is parented under _playerView at the local origin.
        GameObject tank = Instantiate(factory.GetPlayerTank(GameFacade.globalValues.currentTank)) as GameObject;
        tank.transform.parent = _playerView.transform;
        tank.transform.localPosition = Vector3.zero;
        tankController = tank.GetComponent<TankController>();
        LevelsInfo.instance.loadLevel(GameFacade.globalValues.currentLevelType, GameFacade.globalValues.currentLevel);

        // Does work only on special levels; for the desert it calls uiController, so that
        // inspector field must be set before Awake.
        InitSpecialLevel(GameFacade.globalValues.currentLevelType);

        PlayMusic();
        com.torvazo.domain.units.weapons.WeaponsInfo.instance.Load();

        AddMobController.Instance.CreateBottomCenterBanner();
        model.HealthPackUse = 0;
        _winLevel = false;
    }

    public override void Start()
    {
        base.Start();
        BulletFactory.Instance.InitFactory();
        ParticleFactory.Instance.InitFactory();

        // The story screen opens here at the first jungle level, and again from LoadMenu after
        // level 10 is won.
        if (GameFacade.globalValues.currentLevelType == LevelType.eJungle
            && GameFacade.globalValues.currentLevel == 1)
        {
            _storySceneController.gameObject.SetActive(true);
        }
        SoundController.instance.Play(SoundType.StartLevel);
    }

    private void PlayMusic()
    {
        switch (GameFacade.globalValues.currentLevelType)
        {
            case LevelType.eJungle:
                SoundController.instance.Play(SoundType.JungleMusic);
                break;
            case LevelType.eCity:
                SoundController.instance.Play(SoundType.CityMusic);
                break;
            case LevelType.eDesert:
                SoundController.instance.Play(SoundType.DesertMusic);
                break;
            case LevelType.eMars:
                SoundController.instance.Play(SoundType.MarsMusic);
                break;
            case LevelType.eSnow:
                SoundController.instance.Play(SoundType.SnowMusic);
                break;
            case LevelType.eSpace:
                SoundController.instance.Play(SoundType.SpaceMusic);
                break;
            case LevelType.eWarZone:
                SoundController.instance.Play(SoundType.WarzoneMusic);
                break;
        }
    }
    /// <summary>
    /// Releases each owned object and nulls its field. Update dereferences _factory, _view and
    /// _model, so no frame may run after this.
    /// </summary>
    public override void dealloc() {
		_actionController.dealloc();
		_actionController = null;
        _model.dealloc();
        _model = null;
        _view.dealloc();
        _view = null;
        _factory.dealloc();
        _factory = null;
        _facade.dealloc();
        _facade = null;
        base.dealloc();
    }
    public GameView view {        
        get {
			return _view;
		}        
    }
    public ActionController actionController {        
        get {
			return _actionController;
		}        
    }
    public GameModel model {        
        get {
			return _model;
		}        
    }
    public GameFactory factory {        
        get {
            return _factory;
        }        
    }
	
    /*---------------------------------------------------
    
    FOR GAMEOBJECTS
    
    ----------------------------------------------------*/
    public void registerBehaviour (GameObject gameObject) {
        // Objects added here get updateBehavioursForObject on every frame in Update, after the
        // main camera.
        _model.registeredBehaviours.Add(gameObject);
    }
    
    public void registerGameStateElement(IGameState gameStateElement) {
        _model.registerdGameStateElements.Add(gameStateElement);
    }

    public void unregisterGameStateElement(IGameState gameStateElement)
    {
        _model.registerdGameStateElements.Remove(gameStateElement);
    }


    public void SpecialMissionStart() {
        // Only the space mission has a start step; any other mission, or none, makes this do
        // nothing.
        if(_specialMission as SpaceSpecialMission != null) {
            SpaceSpecialMission.Instance.Start();
        }
    }

    protected void Update() {     
        // Order each frame: action controller, factory, main camera, then registered objects in
        // the order they were added.
        if(_actionController != null)   {
            _actionController.update();
        }
        _factory.updateBehaviour();
        updateBehavioursForObject(_view.camMain);

        foreach(GameObject item in _model.registeredBehaviours) {
            updateBehavioursForObject(item);
        }

        model.timeLevelPlay += Time.deltaTime;
        GameFacade.globalValues.TimePlay += Time.deltaTime;
        // The check comes before the time is added, so the deduction fires on the first frame
        // after a full second, and any leftover fraction is dropped on reset. Starting from 1000
        // points, the 143rd deduction would give -1, which currentPoint clamps to 0.
        if (timeToReducePoint >= 1)
        {
            timeToReducePoint = 0;
            model.currentPoint -= 7;
        }
        timeToReducePoint += Time.deltaTime;
        // The timer text follows RadarBehaviour's remaining time only when that field is set; the
        // text is made visible only through EnableTimerText.
        if (this.RadarBehaviour != null)
        {
            view.UpdateTimerText(this.RadarBehaviour.GetTimeLeft());
        }
    }

    public void LoadMenu() {
        // A finished Mars level 3 overrides everything else: the end-game screen opens and no
        // scene loads.
        if (ShowEndGame())
        {
            return;
        }
        if (GameFacade.globalValues.currentLevel == 10 && _winLevel)
        {
            _storySceneController.gameObject.SetActive(true);
        }
        else
        {
            Loader.Load("Menu");
        }
    }

    public void LoadMenuEndLevel()
    {
        Loader.Load("Menu");
    }

    public void NextLevel() {
        if(ShowEndGame()) {
            return;
        }
        // At level 4 this sets 5, reports it and reloads the Game scene. From level 10, the call
        // goes to LoadMenu instead, which shows the story screen after a win.
        if(GameFacade.globalValues.currentLevel < 10) {
            GameFacade.globalValues.currentLevel++;
            
            FlurryEventController.Instance.LevelPlayPosted(false, GameFacade.globalValues.LevelForEvent);
            
            Loader.Load("Game");
        } else {
            LoadMenu();
        }
    }

    /// <summary>
    /// True only after the level is finished (model.finishLevel, set in ShowCompleteFinishView) on
    /// Mars level 3.
    /// </summary>
    public bool ShowEndGame() {
        if (model.finishLevel
            && GameFacade.globalValues.currentLevelType == LevelType.eMars
            && GameFacade.globalValues.currentLevel == 3)
        {
            _endGameController.gameObject.SetActive(true);
            return true;
        }
        return false;
    }

    public void RestartLevel() {
        Debug.Log("Restart Level");
        // Reports a replay with true. NextLevel passes false after raising the level, so there
        // LevelForEvent already gives the new level.
        FlurryEventController.Instance.LevelPlayPosted(true, GameFacade.globalValues.LevelForEvent);
        Loader.Load("Game");
    }

    public void ShowCompleteFinishView() {
        AddMobController.Instance.DestroyBanner();
        // A special level counts as a failure when its mission condition is not met, even if the
        // level was otherwise finished.
        // Mars assigns no mission in InitSpecialLevel, so a special Mars level has none to meet.
        if (GameFacade.globalValues.specialLevel && _specialMission != null)
        {
            Debug.Log(_specialMission.GetType().ToString() + " = " + _specialMission.CompleteSpecialLevel().ToString());
            if (!_specialMission.CompleteSpecialLevel())
            {
                FailedMission();
                return;
            }
        }

        // Clearing level 10 or any Mars level awards the boss tank. The currentTank setter stores
        // only a larger value, so a higher tank already held is kept, and the achievement gets
        // whatever the getter then returns.
        if (GameFacade.globalValues.currentLevel == 10
            || GameFacade.globalValues.currentLevelType == LevelType.eMars)
        {
            GameFacade.globalValues.currentTank = GameFacade.globalValues.bossIndex;
            AchievmentController.instance.SetAchievment(AchievmentType.Boss, GameFacade.globalValues.currentTank);
        }
        _winLevel = true;
        // ShowEndGame reads finishLevel when the player later picks NextLevel or LoadMenu, so it
        // must be set here.
        model.finishLevel = true;
        view.uiView.ShowCompleteFinishView();
        _finishController.CalculateResult();
        SoundController.instance.Play(SoundType.Win);
    }

    public void FailedMission()
    {
        AddMobController.Instance.DestroyBanner();
        // Losing during a boss fight shows the boss's win message and clears the flag, so
        // ShowMotoBoss can run again. Otherwise time stops and the isPaused setter pauses every
        // registered game-state element before the failed screen appears.
        if (_model.startFightWithBoss)
        {
            Debug.Log("Show boss win");
            uiController.ShowBossWin();
            _model.startFightWithBoss = false;
        }
        else
        {
            Time.timeScale = 0;
            GameFacade.instance.model.isPaused = true;
            FlurryEventController.Instance.LevelEndPosted(false, 0, 0);
            view.failedScreen.SetActive(true);
        }
        SoundController.instance.Play(SoundType.Lose);
    }

    /// <summary>
    /// Picks and resets the mission singleton for the level type and keeps it in _specialMission,
    /// which ShowCompleteFinishView checks later; Mars sets none. The mission bubble is turned on
    /// for every type that reaches the switch, including Mars and types without a case.
    /// </summary>
    public void InitSpecialLevel(LevelType _type)
    {
        if (!GameFacade.globalValues.specialLevel)
        {
            return;
        }
        switch (_type)
        {
            case LevelType.eJungle:
                _specialMission = JungleSpecialMission.Instance;
                JungleSpecialMission.Instance.Reset();
                break;
            case LevelType.eDesert:
                _specialMission = DesertSpecialMission.Instance;
                DesertSpecialMission.Instance.Reset();
                uiController.ActiveDesertSpecialMission();
                break;
            case LevelType.eSnow:
                _snowSpecialMission = true;
                _specialMission = SnowSpecialMission.Instance;
                SnowSpecialMission.Instance.Reset();
                break;
            case LevelType.eCity:
                _specialMission = CitySpecialMission.Instance;
                CitySpecialMission.Instance.Reset();
                break;
            case LevelType.eWarZone:
                _specialMission = torvazo.controllers.SpecialMission.WarZoneSpecialMission.Instance;
                torvazo.controllers.SpecialMission.WarZoneSpecialMission.Instance.Reset();
                break;
            case LevelType.eSpace:
                _specialMission = SpaceSpecialMission.Instance;
                SpaceSpecialMission.Instance.Reset();
                break;
            case LevelType.eMars:
                Debug.Log("Mars Special mission");
                break;
        }
        _specialMissionBubbleController.gameObject.SetActive(true);
    }

    public void EnableTimerText()
    {
        // The timer is shown only on snow special missions; DisableTimerText hides it in every
        // case.
        if (_snowSpecialMission)
        {
            _view.EnableTimerText();
        }            
    }

    public void DisableTimerText()
    {
       _view.DisableTimerText();
    }

    public void ShowMotoBoss()
    {
        // The flag makes the boss intro show once per fight; FailedMission clears it.
        if (!_model.startFightWithBoss)
        {
            _model.startFightWithBoss = true;
            Debug.Log("Show Moto");
            uiController.ShowBossMoto();
        }
    }
    public void ShowMotoBossLose()
    {
        uiController.ShowBossLose();
    }
}
