/*
 * Drives the main menu scene: at start it loads level progress, shows a banner, plays menu music,
 * counts levels with three or more stars for the achievement and shows the main menu. Each submenu
 * method stores a MenuState in currentState, hides the main menu through MainMenuInactive and
 * shows its own panel, and BackMenu reads currentState to undo that step. Level choice runs from
 * InitLocationBtn to InitLocation, then InitLevelType with a location name, then LoadLevel with a
 * level number, which writes the chosen type and number into GameFacade.globalValues before
 * loading the Game scene. Button lock state comes from ProgressInfo stars and is overridden when
 * unlockVersion is set.
 */
using System;
using System.Collections.Generic;
using com.torvazo.domain.level;
using UnityEngine;

public class MenuController : TouchBehaviour {

    /// <summary>
    /// Which panel is showing; BackMenu switches on it to decide what to hide and where to return.
    /// </summary>
    public enum MenuState {
        eMain,
        eChooseLocation,
        eChooseLevel,
        eChooseAvatar,
        eOptions,
        eHelp,
        eMedals,
        eMedalInfo
    }
	
	private bool downloadWithError;
    [SerializeField]
	private GameObject _levelActive;
    [SerializeField] 
	private GameObject _levelActiveMars;
    [SerializeField]
    private TextMesh _loaderScreen;
    [SerializeField]
    private TextMesh _loaderScreenField;
    [SerializeField] 
	private LevelBtnBehaviour[] levelsBtn;
    [SerializeField]
    private LevelBtnBehaviour[] levelsBtnMars;
    [SerializeField]
    private LocationBtnBehaviour[] _locationBtn;
    [SerializeField]
    private GameObject _levelChooseMenu; 
	[SerializeField] 
	private GameObject _mainMenu;
    [SerializeField]
    private GameObject _avatarMenu;
    [SerializeField]
    private GameObject _backBtn;
    [SerializeField]
    private GameObject _helpMenu;
    [SerializeField]
    private OptionsController _optionsMenu;
    [SerializeField]
    private GameObject _mainMenuGirl;
    [SerializeField]
    private GameObject _mainMenuGrid;
    [SerializeField]
    private GameObject _otherMenuGrid;
    [SerializeField]
    private GameObject _weaponsSettingsError;
    [SerializeField]
    private GameObject _enemieSettingsError;
    [SerializeField]
    private TextMesh _weaponsSettingsErrorText;
    [SerializeField]
    private TextMesh _enemieSettingsErrorText;
    [SerializeField]
    private TextMesh _lockTankText;
    [SerializeField]
    private TextMesh _lockLevelText;
    /// <summary>
    /// Its parent must carry a MedalController, which MedalsMenu refreshes before showing this
    /// panel.
    /// </summary>
    public GameObject medalsMenu;
    /// <summary>
    /// Hidden by BackMenu in the eMedalInfo state, which returns to the medal list instead of the
    /// main menu.
    /// </summary>
    public GameObject medalInfo;
    public MenuState currentState;
    
    private float _levelsCount = 63f;


    /// <summary>
    /// Progress is parsed first because ProgressInfo holds nothing until Parse runs, and
    /// SetAchievmentStars and every menu method read it.
    /// </summary>
    public override void Start () {
        // The saved progress, or the starting table before any level was finished.
        string progressPath = Application.persistentDataPath + "/ProgressGame.txt";
        ProgressInfo.instance.Parse(PListManager.ParsePlist(System.IO.File.Exists(progressPath) ? System.IO.File.ReadAllText(progressPath) : ((TextAsset)Resources.Load("progress")).text));
        AddMobController.Instance.CreateTopCenterBanner();
		SoundController.instance.Play(SoundType.MenuMusic);
		SetAchievmentStars();
        MainMenuActive();
	}

    /// <summary>
    /// Parses the level number text, so "3" selects level 3; ProgressLevelInfo.SaveLevelResult
    /// later treats currentLevel as one-based, so level 3 is entry 2. Non-numeric text makes
    /// Int32.Parse throw before anything is recorded.
    /// </summary>
    public void LoadLevel(string number) {
        GameFacade.globalValues.currentLevel = Int32.Parse(number);
        FlurryEventController.Instance.LevelPlayPosted(false, GameFacade.globalValues.LevelForEvent);
        Loader.Load("Game");
    }

    /// <summary>
    /// Hides the loader field and returns to the main menu, but only while the loader screen itself
    /// is inactive.
    /// </summary>
    public void ActiveLevelField() { 
        _loaderScreenField.gameObject.SetActive(false);
        if (!_loaderScreen.gameObject.activeSelf)
        {
            MainMenuActive();
        }
    }
		
    /// <summary>
    /// Switches from location choice to level choice for the named location. A name matching none
    /// of the checks leaves currentLevelType unchanged, so the previously chosen location's levels
    /// are shown.
    /// </summary>
    public void InitLevelType(string location) {
        for (int i = 0; i < _locationBtn.Length; i++) {
            _locationBtn[i].gameObject.SetActive(false);
        }
        
        currentState = MenuState.eChooseLevel;
        // Holds the index of the last level with any stars; -1 means none, so the first button
        // gets opened.
        int star = -1;
        if (location == "Jungle") {
            GameFacade.globalValues.currentLevelType = LevelType.eJungle;
        }
        if (location == "Desert") {
            GameFacade.globalValues.currentLevelType = LevelType.eDesert;
        }
        if (location == "Snow") {
            GameFacade.globalValues.currentLevelType = LevelType.eSnow;
        }
        if (location == "City") {
            GameFacade.globalValues.currentLevelType = LevelType.eCity;
        }
        if (location == "WarZone") {
            GameFacade.globalValues.currentLevelType = LevelType.eWarZone;
        }
        if (location == "Space") {
            GameFacade.globalValues.currentLevelType = LevelType.eSpace;
        }
        if (location == "Mars") {
            GameFacade.globalValues.currentLevelType = LevelType.eMars;
        }

        if (GameFacade.globalValues.currentLevelType != LevelType.eMars) {
	        _levelActive.SetActive(true);
        }
		else {
			_levelActiveMars.SetActive(true);
		}
        _levelChooseMenu.SetActive(false);
		List<LevelProgressInfo> levelsInfo = ProgressInfo.instance.GetLevelsInfo(GameFacade.globalValues.currentLevelType);

        // Each level with stars shows its score and stars, the others are made inactive; then the
        // button after the last starred one opens, e.g. with stars up to index 4, index 5 opens.
        if (GameFacade.globalValues.currentLevelType != LevelType.eMars) {
            for(int i = 0; i < levelsBtn.Length; i++) {
                if (levelsInfo[i].stars > 0) {
                    levelsBtn[i].InitInfo(levelsInfo[i].highScore, levelsInfo[i].stars);
					star = i;
                }
                else {
                    levelsBtn[i].InactiveLevel();
                }
            }

            // With star at 8 the tenth button (index 9) opens; once index 9 has stars nothing
            // further opens, so ten buttons keep this in range.
            if (star < 9) {
                levelsBtn[star + 1].OpenButton();
            }
            
            // Runs after the star pass, so the unlock flag opens every button whatever the stars
            // say.
            if (GameFacade.globalValues.unlockVersion) {
                for(int i = 0; i < levelsBtn.Length; i++) {
                    levelsBtn[i].OpenButton();
                }
            }            
        }
		else {
            for(int i = 0; i < levelsBtnMars.Length; i++) {
                if (levelsInfo[i].stars > 0) {
                    levelsBtnMars[i].InitInfo(levelsInfo[i].highScore, levelsInfo[i].stars);
					star = i;
                }
                else {
                    levelsBtnMars[i].InactiveLevel();
                }
            }

            // Mars follows the same rule over three buttons: star at most 1, so index 2 is the
            // last one opened.
            if (star < 2) {
				Debug.Log(star+1);
                levelsBtnMars[star + 1].OpenButton();
            }
            
            if (GameFacade.globalValues.unlockVersion) {
                for(int i = 0; i < levelsBtnMars.Length; i++) {
                    levelsBtnMars[i].OpenButton();
                }
            } 
        }

    }
			

	/// <summary>
	/// Counts, across every location button, the levels with three or more stars and passes that
	/// total to the LevelsStar achievement; e.g. 3, 3 and 2 stars in one location plus 3 in another
	/// gives 3.
	/// </summary>
	public void SetAchievmentStars() {
		int count = 0;
		for (int i = 0; i < _locationBtn.Length; i++) {
			List<LevelProgressInfo> levelsInfo = ProgressInfo.instance.GetLevelsInfo(_locationBtn[i].currentLocation);
			for(int j = 0; j < levelsInfo.Count; j++) {
				if (levelsInfo[j].stars > 2) {
					count++;
				}
			}
		}
		AchievmentController.instance.SetAchievment(AchievmentType.LevelsStar, count);
	}

    /// <summary>
    /// Posts the play-pressed event, then shows locations; BackMenu calls InitLocation directly, so
    /// going back does not post it again.
    /// </summary>
    public void InitLocationBtn() {
        FlurryEventController.Instance.PlayPressedPosted();
        InitLocation();
    }

    public void InitLocation() {
        for (int i = 0; i < _locationBtn.Length; i++) {
            _locationBtn[i].gameObject.SetActive(true);
        }

        _backBtn.SetActive(true);
        currentState = MenuState.eChooseLocation;
        _levelChooseMenu.SetActive(true);
        MainMenuInactive();
        // Button 0 is initialised with its star total alone, without a level list.
        _locationBtn[0].Init(ProgressInfo.instance.GetCurrentStars(_locationBtn[0].currentLocation));
        for (int i = 1; i < _locationBtn.Length; i++) {
            // The level list comes from the index cast to LevelType, where (LevelType)1 is
            // eJungle, while the star total comes from the button's own currentLocation.
            _locationBtn[i].Init(ProgressInfo.instance.GetCurrentStars(_locationBtn[i].currentLocation), ProgressInfo.instance.GetLevelsInfo((LevelType)i));
        }

        // With the unlock flag, buttons from index 1 on are initialised again through the
        // single-argument Init, after the pass above.
        if (GameFacade.globalValues.unlockVersion) {
            for (int i = 1; i < _locationBtn.Length; i++) {
                _locationBtn[i].Init(ProgressInfo.instance.GetCurrentStars(_locationBtn[i].currentLocation));
            }
        }
    }

    /// <summary>
    /// The panel needs a ChooseAvatarRoullete component, whose Reset runs every time this menu
    /// opens.
    /// </summary>
    public void ChooseAvatarMenu() {
        currentState = MenuState.eChooseAvatar;
        _avatarMenu.SetActive(true); 
        _avatarMenu.GetComponent<ChooseAvatarRoullete>().Reset();
        MainMenuInactive();
        FlurryEventController.Instance.AvatarsPressedPosted();
        _backBtn.SetActive(true);
    }
			
    /// <summary>
    /// Return target for most BackMenu states; it sets eMain and hides the back button.
    /// </summary>
    public void MainMenuActive() {
        currentState = MenuState.eMain;
        _mainMenuGirl.SetActive(true);
        _mainMenuGrid.SetActive(true);
        _otherMenuGrid.SetActive(false);
        _mainMenu.SetActive(true);
        _backBtn.SetActive(false);
    }

    /// <summary>
    /// Counterpart of MainMenuActive: hides the main menu pieces and shows the shared grid and back
    /// button, leaving currentState to the caller.
    /// </summary>
    public void MainMenuInactive() {
        _mainMenuGirl.SetActive(false);
        _mainMenuGrid.SetActive(false);
        _otherMenuGrid.SetActive(true);
        _mainMenu.SetActive(false);
        _backBtn.SetActive(true);
    }
			
    public void HelpMenu() {
        currentState = MenuState.eHelp;
        _backBtn.SetActive(true);
        _helpMenu.SetActive(true);
        FlurryEventController.Instance.HelpPressedPosted();
        MainMenuInactive();
    }

    public void OptionsMenu() {
        currentState = MenuState.eOptions;
        _backBtn.SetActive(true);
        MainMenuInactive(); 
        _optionsMenu.gameObject.SetActive(true);
        FlurryEventController.Instance.SettingsPressedPosted();
        // Reset is called after the options panel has been activated.
        _optionsMenu.Reset();
    }

    public void MedalsMenu() {
        currentState = MenuState.eMedals;
        // The medal list is refreshed before the panel becomes visible.
        medalsMenu.transform.parent.gameObject.GetComponent<MedalController>().Refresh();
        _backBtn.SetActive(true);
        medalsMenu.SetActive(true);
        FlurryEventController.Instance.MedalsPressedPosted();
        MainMenuInactive();
    }

    /// <summary>
    /// Undoes one step for currentState: level choice goes back to location choice, medal info goes
    /// back to the medal list, and every other listed panel returns to the main menu. eMain has no
    /// case, so Back does nothing there.
    /// </summary>
    public void BackMenu() {
        switch (currentState) {
            case MenuState.eChooseLevel:
			    _levelActive.SetActive(false);
                _levelActiveMars.SetActive(false);
                // InitLocation redraws the location buttons from current progress and sets
                // eChooseLocation.
                InitLocation();
                break;

            case MenuState.eChooseLocation:
                _levelChooseMenu.SetActive(false);
                // Location buttons are toggled one by one by InitLocation and InitLevelType,
                // separately from _levelChooseMenu, so they are hidden here individually.
                for (int i = 0; i < _locationBtn.Length; i++) {
                    _locationBtn[i].gameObject.SetActive(false);
                }
                MainMenuActive();
                break;

            case MenuState.eChooseAvatar:
                _avatarMenu.SetActive(false);
                MainMenuActive();
                break;

            case MenuState.eHelp:
                _helpMenu.SetActive(false);
                MainMenuActive();
                break;

            case MenuState.eOptions:
                _optionsMenu.gameObject.SetActive(false);
                MainMenuActive();
                break;
            case MenuState.eMedals:
                medalsMenu.SetActive(false);
                MainMenuActive();
                break;

            case MenuState.eMedalInfo:
                // Stays inside the medals screen without calling MainMenuActive.
                currentState = MenuState.eMedals;
                medalsMenu.SetActive(true);
                medalInfo.SetActive(false);
                break;
        }

    }

}
