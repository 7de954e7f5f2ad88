/*
 * Keeps the settings and pause UI in step with the shared global settings. Reset, run from Start,
 * reads the music, sound, vibration and control-side flags and applies each one to the sound
 * controller, the toggle widgets and the layout. The public On/Off and Btn handlers apply a single
 * change, store it in the global values and post an analytics event. The private Enable/Disable
 * helpers make the change without the event, so Reset does not log anything as a user press. Pause
 * and Continue show or hide the pause menu, set the model's paused flag and stop or restore time.
 */
using UnityEngine;

public class OptionsController : MonoBehaviour
{    
    [SerializeField]
    private GameObject chooseLeftControlImg;
    
    [SerializeField]
    private GameObject chooseRightControlImg;
    
    [SerializeField]
    private tk2dUICheckBoxControl _musicToggle;
    
    [SerializeField]
    private tk2dUICheckBoxControl _soundToggle;
    
    [SerializeField]
    private tk2dUICheckBoxControl _vibrateToggle;
    
    [SerializeField]
    private GameObject _pauseMenu;
    
    [SerializeField]
    private VirtualJoystickRegion _virtualJoystic;
    
    [SerializeField]
    private tk2dSprite _healthSprite;
    
    [SerializeField]
    private tk2dUIToggleButtonGroup _changeWeaponToggle;
    
    [SerializeField]
    private GameObject _healthGO;
    
    private void Start()
    {
        Reset();
    }    
    
    public void Reset()
    {
        // Can be called again to resync the UI after the global values change. The music and sound
        // helpers also write the same value back into the global flags.
        if (GameFacade.globalValues.musicPlay)
        {
            MusicEnable();
            _musicToggle.StateChange(true);
        }
        else
        {
            MusicDisable();
            _musicToggle.StateChange(false);
        }
        
        if (GameFacade.globalValues.soundPlay)
        {
            Debug.Log("Sound Play Reset");
            SoundEnable();
            _soundToggle.StateChange(true);
        }
        else
        {
            SoundDisable();
            _soundToggle.StateChange(false);
        }
        
        if (GameFacade.globalValues.vibration)
        {
            // Vibration has no sound controller call, so only the checkbox state is set here.
            _vibrateToggle.StateChange(true);
        }
        else
        {
            _vibrateToggle.StateChange(false);
        }
        
        if (GameFacade.globalValues.leftControll)
        {
            // The control side affects the joystick and health display as well as the marker
            // images, so Reset routes through the full Choose methods.
            ChooseLeftControl();
        }
        else
        {
            ChooseRightControl();
        }
    }    
    
    //Music =================================
    
    public void MusicOn()
    {
        // User-facing toggle: applies the change, then posts the new state as an analytics event.
        MusicEnable();
        FlurryEventController.Instance.MusicPressedPosted(true);
    }
    
    public void MusicOff()
    {
        MusicDisable();
        FlurryEventController.Instance.MusicPressedPosted(false);
    }
    
    //Sound =================================
    
    public void SoundOn()
    {
        SoundEnable();
        FlurryEventController.Instance.SoundPressedPosted(true);
    }
    
    public void SoundOff()
    {
        SoundDisable();
        FlurryEventController.Instance.SoundPressedPosted(false);
    }
    
    private void MusicEnable()
    {
        SoundController.instance.MusicOn();
        GameFacade.globalValues.musicPlay = true;
    }
    
    private void MusicDisable()
    {
        SoundController.instance.MusicOff();
        GameFacade.globalValues.musicPlay = false;
    }
    
    private void SoundEnable()
    {
        SoundController.instance.SoundOn();
        GameFacade.globalValues.soundPlay = true;
        Debug.Log("GameFacade.globalValues.soundPlay = " + GameFacade.globalValues.soundPlay);
    }
    
    private void SoundDisable()
    {
        SoundController.instance.SoundOff();
        GameFacade.globalValues.soundPlay = false;
        Debug.Log("GameFacade.globalValues.soundPlay = " + GameFacade.globalValues.soundPlay);
    }
    
    //Vibration =============================
    
    public void VibrationOn()
    {
        // Vibration only stores the flag; nothing in this class acts on it.
        GameFacade.globalValues.vibration = true;
        FlurryEventController.Instance.VibrationPressedPosted(true);
    }
    
    public void VibrationOff()
    {
        GameFacade.globalValues.vibration = false;
        FlurryEventController.Instance.VibrationPressedPosted(false);
    }
    
    //PauseMenu =============================
    
    public void Continue()
    {
        _pauseMenu.SetActive(false);
        // Restores normal time after Pause set it to 0, and clears the model's paused flag.
        Time.timeScale = 1f;
        GameFacade.instance.model.isPaused = false;
    }
    
    public void Pause()
    {
        // The paused flag is set before timeScale drops to 0; Continue undoes both.
        _pauseMenu.SetActive(true);
        GameFacade.instance.model.isPaused = true;
        FlurryEventController.Instance.PausePressedPosted();
        Time.timeScale = 0f;
    }

    //Control ===============================
    
    public void ChooseLeftControl()
    {        
        // Left control moves the joystick away from the right side and anchors the health display
        // to the right. The null checks allow scenes without a joystick or health display, but
        // both marker images are required.
        if (_virtualJoystic != null)
        {
            _virtualJoystic.RepositionRight(false);
        }
        
        if (_healthGO != null)
        {
            AnchorScreen anchorScreen = _healthGO.GetComponent<AnchorScreen>();
            anchorScreen.currentState = AnchorScreen.state.right;
            anchorScreen.Reposition();
        }
        
        chooseLeftControlImg.SetActive(true);
        chooseRightControlImg.SetActive(false);
        
        GameFacade.globalValues.leftControll = true;
    }
    
    public void ChooseRightControl()
    {
        // Mirror of ChooseLeftControl: joystick to the right, health anchored to the left, flag
        // false. The images switch first here, but the end state is the same.
        chooseLeftControlImg.SetActive(false);
        chooseRightControlImg.SetActive(true);
        
        if (_virtualJoystic != null)
        {
            _virtualJoystic.RepositionRight(true);
        }
        
        if (_healthGO != null)
        {
            AnchorScreen anchorScreen = _healthGO.GetComponent<AnchorScreen>();
            anchorScreen.currentState = AnchorScreen.state.left;
            anchorScreen.Reposition();
        }
        
        GameFacade.globalValues.leftControll = false;
    }
    
    public void ChooseLeftControlBtn()
    {
        // The Btn variants handle user presses and add the analytics event. Reset calls the plain
        // versions.
        ChooseLeftControl();
        FlurryEventController.Instance.ChangeControllPosted(true);
    }
    
    public void ChooseRightControlBtn()
    {
        ChooseRightControl();
        FlurryEventController.Instance.ChangeControllPosted(false);
    }
    
    
    
}
