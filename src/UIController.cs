/*
 * Drives the in-game HUD and the boss dialogue screen. Start subscribes to point changes and
 * disables and greys out the weapon buttons past the player's current tank index. RefreshHealth,
 * RefreshWeapon and ChooseWeapon tie the health bar and weapon toggle to the player tank. The
 * three ShowBoss methods pause the game, fill in avatars and text for the intro, boss-win or
 * boss-lose case, and record which case in _bossState. BossMotoContinue resumes play and, after a
 * boss win, fails the mission.
 */
using UnityEngine;
using com.torvazo.domain.units;
using com.torvazo.domain.units.tanks;

using com.torvazo.domain.level;

public class UIController : MonoBehaviour
{
    [SerializeField]
    private tk2dSlicedSprite _healthSprite;
    [SerializeField]
    private tk2dUIToggleButtonGroup _changeWeaponToggle;
    [SerializeField]
    private GameObject _bossShowScreen;
    [SerializeField]
    private Renderer _bossAvatar;
    [SerializeField]
    private Renderer _playerAvatar;
    [SerializeField]
    private TextMesh _bossMotoText;
    [SerializeField]
    private TextMesh _playerMotoText;
    [SerializeField]
    private GameObject _bubbleBoss;
    [SerializeField]
    private TextMesh _bubbleText;
    
    [SerializeField]
    private GameObject[] _bossShowScreenMars;
    
    [SerializeField]
    private Renderer[] _bossAvatarMars;
    
    [SerializeField]
    private GameObject _blueprintGameObject;
    [SerializeField]
    private TextMesh _blueprintLeft;
    
    /// <summary>
    /// Which boss screen is showing; BossMotoContinue reads it to decide whether to fail the
    /// mission.
    /// </summary>
    private enum BossState
    {
        None = 0,
        Win,
        Lose,
        Active,
    }
    
    private BossState _bossState;
    
    private void Start()
    {        
        GameFacade.instance.model.EventPointChange += RefreshPTS;
        int currentWeapons = GameFacade.globalValues.currentTank;
        // The tank index is capped at 5, so the loop covers buttons from currentWeapons+1 through
        // 5. Tank 2 disables buttons 3, 4 and 5, while 5 or more disables none. The toggle group
        // needs at least six buttons.
        if (currentWeapons > 5)
        {
            currentWeapons = 5;
        }
        for (int i = currentWeapons + 1; i < 6; i++)
        {
            _changeWeaponToggle.ToggleBtns[i].enabled = false;
            tk2dSprite[] sprites = _changeWeaponToggle.ToggleBtns[i].GetComponentsInChildren<tk2dSprite>();
            for (int j=0; j<sprites.Length; j++)
            {
                // A half-transparent black tint marks the locked weapons.
                sprites[j].color = new Color(0f, 0f, 0f, 0.5f);
            }
        }
        
        
        Tank tank = (Tank)GameFacade.instance.gameController.tankController.model;
    }
    
    public void RefreshHealth()
    {
        float _maxHealth = GameFacade.instance.model.maxHealthTank;
        float _currentHealth = GameFacade.instance.model.currentHealthTank;
        // The fraction of health left scales the bar horizontally. Negative values are clamped to
        // 0, so -10 of 100 gives an empty bar instead of a flipped one.
        float percentHealth = _currentHealth / _maxHealth;
        _healthSprite.scale = new Vector3(percentHealth > 0 ? percentHealth : 0, 1, 1);
    }
    
    public void RefreshWeapon(int index)
    {
        _changeWeaponToggle.SelectedIndex = index;
    }
    
    public void ChooseWeapon(string index)
    {        
        Tank tank = (Tank)GameFacade.instance.gameController.tankController.model;
        // The index arrives as a string from the UI and is parsed here; a non-numeric value throws
        // FormatException.
        tank.switchWeapon(int.Parse(index));        
    }
    
    public void RefreshPTS(int pts)
    {
    }
    
    public void ShowBossMoto()
    {
        // Stopping time and setting the paused flag freeze play until BossMotoContinue resets
        // both.
        Time.timeScale = 0f;
        GameFacade.instance.model.isPaused = true;
        _bossShowScreen.SetActive(true);
        // Avatar paths are built from indices: "bad_" plus the boss index and "good_" plus the
        // avatar index. Changing sharedMaterial alters the material asset shared by every renderer
        // that uses it.
        _bossAvatar.sharedMaterial.mainTexture = LoadAvatar("bad_" + globalValues.bossIndex);
        _playerAvatar.sharedMaterial.mainTexture = LoadAvatar("good_" + globalValues.avatarIndex);
        _playerMotoText.text = AvatarInformation.instance.avatarInfoGood[globalValues.avatarIndex].moto;
        _bossMotoText.text = AvatarInformation.instance.avatarInfoBad[globalValues.bossIndex].moto;
        _bossState = BossState.Active;
        
        // On Mars level 3, extra boss slots are shown. Slot i gets the avatar of boss index minus
        // i minus 1, so boss 7 fills the slots with 6, 5 and so on. Both Mars arrays must be at
        // least as long as _bossShowScreenMars.
        if (globalValues.currentLevelType == LevelType.eMars && globalValues.currentLevel == 3)
        {
            for (int i=0; i<_bossShowScreenMars.Length; i++)
            {
                _bossShowScreenMars[i].SetActive(true);
                _bossAvatarMars[i].sharedMaterial.mainTexture = LoadAvatar("bad_" + (globalValues.bossIndex - i - 1));
            }
        }
    }
    
    public void ShowBossWin()
    {
        Time.timeScale = 0f;
        GameFacade.instance.model.isPaused = true;
        _bossShowScreen.SetActive(true);
        // The suffixes are swapped between the two sides: the boss gets "_win" and the player gets
        // "_lose".
        _bossAvatar.sharedMaterial.mainTexture = LoadAvatar("bad_" + globalValues.bossIndex + "_win");
        _playerAvatar.sharedMaterial.mainTexture = LoadAvatar("good_" + globalValues.avatarIndex + "_lose");
        // The player's motto is cleared and the boss speaks through the bubble instead.
        _playerMotoText.text = string.Empty;
        _bubbleBoss.SetActive(true);
        _bubbleText.text = AvatarInformation.instance.avatarInfoBad[globalValues.bossIndex].winMsg;
        _bossState = BossState.Win;
        
        if (globalValues.currentLevelType == LevelType.eMars && globalValues.currentLevel == 3)
        {
            for (int i=0; i<_bossShowScreenMars.Length; i++)
            {
                _bossShowScreenMars[i].SetActive(true);
                _bossAvatarMars[i].sharedMaterial.mainTexture = LoadAvatar("bad_" + (globalValues.bossIndex - i - 1) + "_win");
            }
        }
    }
    
    public void ShowBossLose()
    {
        Time.timeScale = 0f;
        GameFacade.instance.model.isPaused = true;
        _bossShowScreen.SetActive(true);
        // Mirror of ShowBossWin: the boss gets "_lose", the player gets "_win", and the bubble
        // shows the boss's lose message.
        _bossAvatar.sharedMaterial.mainTexture = LoadAvatar("bad_" + globalValues.bossIndex + "_lose");
        _playerAvatar.sharedMaterial.mainTexture = LoadAvatar("good_" + globalValues.avatarIndex + "_win");
        _playerMotoText.text = string.Empty;
        _bubbleBoss.SetActive(true);
        _bubbleText.text = AvatarInformation.instance.avatarInfoBad[globalValues.bossIndex].loseMsg;
        _bossState = BossState.Lose;
        
        if (globalValues.currentLevelType == LevelType.eMars && globalValues.currentLevel == 3)
        {
            for (int i=0; i<_bossShowScreenMars.Length; i++)
            {
                _bossShowScreenMars[i].SetActive(true);
                _bossAvatarMars[i].sharedMaterial.mainTexture = LoadAvatar("bad_" + (globalValues.bossIndex - i - 1) + "_lose");
            }
        }
    }
    
    public void BossMotoContinue()
    {
        Time.timeScale = 1f;
        GameFacade.instance.model.isPaused = false;
        _bossShowScreen.SetActive(false);
        // Only a boss win ends the mission as failed; after the intro or a boss loss, play simply
        // resumes.
        if (_bossState == BossState.Win)
        {
            GameFacade.instance.gameController.FailedMission();
        }
    }
    
    public void ActiveDesertSpecialMission()
    {
        _blueprintGameObject.SetActive(true);
    }
    
    public void BlueprintLeft(int current, int max)
    {
        // Shown as current/max, for example "2/5".
        _blueprintLeft.text = current.ToString() + @"/" + max.ToString();
    }
    
    public GlobalValues globalValues 
    {
        get
        {
            // Shortcut to the shared global values used throughout the boss screens.
            return GameFacade.globalValues;
        }
    }
    
    public Texture LoadAvatar(string path)
    {
        // Looks in the Resources "avatars" folder. The 'as' cast gives null if nothing is found or
        // the asset is not a Texture.
        return Resources.Load("avatars/" + path) as Texture;
    }
}
