/*
 * Keeps player-wide settings and progress shared across scenes: the current level and level type,
 * the tank, the avatar, and the sound, music and vibration switches. The constructor loads the
 * tank, the avatar and the three switches from PlayerPrefs, and their setters write them back.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvazo.domain.level;

public class GlobalValues : IDealloc
{
    private int _scores = 0;
    private int _selectedCharacter = 0;
    public int currentLevel;
    public bool specialLevel = false;
    private int _currentTank;
    public LevelType currentLevelType;

    private bool _soundPlay = true;
    private bool _musicPlay = true;
    private bool _vibrationOn = true;
    /// <summary>
    /// Total play time in seconds, added to on every frame by GameController.Update.
    /// </summary>
    public float TimePlay = 0;
    public int MissionCompleteInGame = 0;
    public bool unlockVersion;
    public bool unlockTank;

    public Dictionary<int, string> _levels = new Dictionary<int, string>();
    public Dictionary<int, string> levelsField = new Dictionary<int, string>();
    /// <summary>
    /// Tank index that ShowCompleteFinishView awards after level 10 or a Mars level.
    /// </summary>
    public int bossIndex = 1;

    private int _avatarIndex = 1;

    public bool leftControll = true;

    public bool FirstPlayLevel = true;

    /// <summary>
    /// Gives every level one number, ten per type: level 3 of eSnow gives 23 and level 10 of eMars
    /// gives 70. A type not listed gives 0.
    /// </summary>
    public int LevelForEvent
    {
        get
        {
            int number = currentLevel;
            switch (currentLevelType)
            {
                case LevelType.eJungle:
                    return number;
                   
                case LevelType.eDesert:
                    return number + 10;
                   
                case LevelType.eSnow:
                    return number + 20;
                   
                case LevelType.eCity:
                    return number + 30;
                   
                case LevelType.eWarZone:
                    return number + 40;
                   
                case LevelType.eSpace:
                    return number + 50;
                   
                case LevelType.eMars:
                    return number + 60;
                default:
                    return 0;
            }
        }
    }

    public GlobalValues()
    {
        _scores = 0;
        _selectedCharacter = 0;
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts with tank 0.
        _currentTank = PlayerPrefs.GetInt("CurrentTank");

        _avatarIndex = PlayerPrefs.GetInt("AvatarIndex");

        // Avatar indices start at 1, so a missing or zero saved value becomes 1.
        if (_avatarIndex == 0)
        {
            _avatarIndex = 1;
        }

        int sound = PlayerPrefs.GetInt("SoundPlay");
        int music = PlayerPrefs.GetInt("MusicPlay");
        int vibrate = PlayerPrefs.GetInt("Vibration");
        // The stored flag is inverted: 1 means off, and anything else, including a missing key,
        // means on.
        if (music == 1)
        {
            _musicPlay = false;
        }
        else
        {
            _musicPlay = true;
        }

        if (sound == 1)
        {
            _soundPlay = false;
        }
        else
        {
            _soundPlay = true;
        }

        if (vibrate == 1)
        {
            _vibrationOn = false;
        }
        else
        {
            _vibrationOn = true;
        }
    }

    public void dealloc()
    {
    }

    public int scores {
        get {
            return _scores;
        }
        set {
            _scores = value;
        }
    }

    public int selectedCharacter {
        get {
            return _selectedCharacter;
        }
        set {
            _selectedCharacter = value;
        }
    }

    public int currentTank
    {
        get
        {
            // While unlockTank is set, reads return 7 whatever tank was saved.
            if (unlockTank)
            {
                return 7;
            }
            return _currentTank;
        }
        set
        {
            // Only raises: a value lower than or equal to the stored one is ignored and nothing is
            // saved. With 4 stored, setting 2 keeps 4, while setting 6 stores and saves 6.
            if (_currentTank < value)
            {
                _currentTank = value;
                PlayerPrefs.SetInt("CurrentTank", value);
            }
        }
    }

    public bool soundPlay
    {
        get
        {
            return _soundPlay;
        }
        set
        {
            _soundPlay = value;
            // Saves 1 for off and 0 for on, which matches how the constructor reads it back.
            if (!value)
            {
                PlayerPrefs.SetInt("SoundPlay", 1);
            }
            else
            {
                PlayerPrefs.SetInt("SoundPlay", 0);
            }
        }
    }

    public bool musicPlay
    {
        get
        {
            return _musicPlay;
        }
        set
        {
            _musicPlay = value;
            if (!value)
            {
                PlayerPrefs.SetInt("MusicPlay", 1);
            }
            else
            {
                PlayerPrefs.SetInt("MusicPlay", 0);
            }
        }
    }

    public bool vibration
    {
        get
        {
            return _vibrationOn;
        }
        set
        {
            _vibrationOn = value;
            if (!value)
            {
                PlayerPrefs.SetInt("Vibration", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Vibration", 0);
            }
        }
    }

    public int avatarIndex
    {
        get
        {
            return _avatarIndex;
        }
        set
        {
            _avatarIndex = value;
            // Saved on every set, unlike currentTank, which saves only when the value rises.
            PlayerPrefs.SetInt("AvatarIndex", _avatarIndex);
        }
    }
}
