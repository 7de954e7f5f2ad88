/*
 * Drives the menu from the start of the game. After the loading scene, taps open the location,
 * level, options, avatar, medal and help screens. The tests check labels, enabled buttons, and the
 * analytics and ads lines in the output. Where a test needs saved state, it makes a
 * Session(false), writes progress or prefs into its data folder, and then calls Begin so the game
 * reads them at start.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartShowsTheMenuAfterTheLoadingScreen()
    {
        using (Session game = new Session())
        {
            // At 2 s the loading scene is still up, and by 3.2 s the menu has loaded. That is why
            // the other tests wait 3.2 before their first tap.
            game.Run("wait 2");
            Assert.Equal("Loading", Engine.SceneName);
            Assert.True(Session.Active("loadingText"));
            string menu = game.Run("wait 1.2");
            Assert.Equal("Menu", Engine.SceneName);
            Assert.Contains("[speaker] MenuMusic volume 0.9", menu);
            Assert.Contains("[ads] banner created at top center", menu);
            Assert.Contains("Type = LevelsStar ; progress = 0", menu);
            Assert.True(Session.Active("mainMenu"));
            Assert.Empty(Engine.Errors);
        }
    }

    /// <summary>Writes a progress table as the result screen would have saved it.</summary>
    static void SaveProgress(Session game, string location, int level, int stars, int score)
    {
        Directory.CreateDirectory(game.DataPath);
        string path = Path.Combine(game.DataPath, "ProgressGame.txt");
        // The table starts from the saved file if one exists, else from the progress resource, so
        // repeated calls build up one table.
        System.Collections.Hashtable table = PListManager.ParsePlist(File.Exists(path) ? File.ReadAllText(path) : ((TextAsset)Resources.Load("progress")).text);
        // Each location maps to a list of level entries. The level number is 1-based, so level 10
        // is index 9.
        System.Collections.Hashtable entry = (System.Collections.Hashtable)((System.Collections.ArrayList)table[location])[level - 1];
        entry["stars"] = stars;
        entry["highScore"] = score;
        PListManager.SavePlistToFile(path, table);
    }

    [Fact]
    public void LocationsOpenOneAfterAnother()
    {
        using (Session game = new Session(false))
        {
            // Two stars on Jungle level 10 are enough to open Desert but not Snow.
            SaveProgress(game, "Jungle", 10, 2, 700);
            game.Begin();
            game.Run("wait 3.2", "tap Menu InitLocationBtn");
            // 2 of 30 because 10 levels with 3 stars each give 30.
            Assert.Equal("2/30", Session.Text("Jungle/currentStars"));
            Assert.True(Session.Find<tk2dUIItem>("Desert").enabled);
            Assert.Equal("0/30", Session.Text("Desert/currentStars"));
            Assert.False(Session.Find<tk2dUIItem>("Snow").enabled);
            Assert.False(Session.Active("Snow/currentStars"));

            // The flag is set while the locations screen is open, so the test leaves and re-enters
            // it before checking Mars.
            GameFacade.globalValues.unlockVersion = true;
            game.Run("tap Menu BackMenu", "tap Menu InitLocationBtn");
            Assert.True(Session.Find<tk2dUIItem>("Mars").enabled);
        }
    }

    [Fact]
    public void LevelsShowTheirResultsAndTheNextLevelIsOpen()
    {
        using (Session game = new Session(false))
        {
            // Three stars on Jungle level 1 open level 2 only; level 3 stays locked and is drawn
            // at half alpha.
            SaveProgress(game, "Jungle", 1, 3, 950);
            // A result on Space level 10 opens Mars level 1 but not Mars level 2.
            SaveProgress(game, "Space", 10, 1, 500);
            game.Begin();
            game.Run("wait 3.2", "tap Menu InitLocationBtn", "tap Menu InitLevelType Jungle");
            Assert.True(Session.Active("Level 1/Star 3"));
            Assert.Equal("950", Session.Text("Level 1/highScoreText"));
            Assert.True(Session.Find<tk2dButton>("Level 2/btn").enabled);
            Assert.False(Session.Find<tk2dButton>("Level 3/btn").enabled);
            Assert.Equal(0.5f, Session.Find<tk2dSprite>("Level 3/backGroundSprite").color.a);

            game.Run("tap Menu BackMenu", "tap Menu InitLevelType Mars");
            Assert.True(Session.Find<tk2dButton>("MarsLevels/Level 1/btn").enabled);
            Assert.False(Session.Find<tk2dButton>("MarsLevels/Level 2/btn").enabled);

            game.Run("tap Menu BackMenu", "tap Menu InitLevelType Jungle", "tap Menu LoadLevel 2", "wait 0.5");
            Assert.Equal("Loading", Engine.SceneName);
            // Either cut-scene may show while level 2 loads, and the loading text stays hidden
            // meanwhile.
            Assert.True(Session.Active("CutScene/Jungle 2") || Session.Active("CutScene/Jungle 1"));
            Assert.False(Session.Active("loadingText"));
            game.Run("wait 3");
            Assert.Equal("Game", Engine.SceneName);
            Assert.Equal(2, GameFacade.globalValues.currentLevel);
        }
    }

    [Fact]
    public void OptionsAreKeptAcrossRunsAndControlsForTheRun()
    {
        string data;
        using (Session game = new Session())
        {
            game.Run("wait 3.2", "tap Menu OptionsMenu");
            Assert.True(Session.Find<tk2dUICheckBoxControl>("Options/musicToggle").IsOn);
            string output = game.Run("tap Options MusicOff", "tap Options SoundOff", "tap Options VibrationOff", "tap Options ChooseRightControlBtn");
            Assert.Contains("[analytics] Music {status=off}", output);
            Assert.Contains("[analytics] Vibration {status=off}", output);
            Assert.Contains("[analytics] controls {status=right}", output);
            data = game.DataPath;
            // The prefs file is copied to the temp folder, then copied into the second session's
            // data folder before Begin, so the options carry across runs.
            File.Copy(Path.Combine(data, "PlayerPrefs.txt"), Path.Combine(Path.GetTempPath(), "prefs-kept.txt"), true);
            game.Run("tap Menu BackMenu", "tap Menu InitLocationBtn", "tap Menu InitLevelType Jungle", "tap Menu LoadLevel 1", "wait 3.2", "wait 11");
            float y = Play.Tank.transform.position.y;
            // With right-hand control chosen, the drag starts at x 986, near the right edge of the
            // 1136-pixel screen.
            game.Run("touch 1 986 150", "step", "touch 1 986 250", "wait 1");
            Assert.True(Play.Tank.transform.position.y > y);
        }
        using (Session game = new Session(false))
        {
            Directory.CreateDirectory(game.DataPath);
            File.Copy(Path.Combine(Path.GetTempPath(), "prefs-kept.txt"), Path.Combine(game.DataPath, "PlayerPrefs.txt"));
            game.Begin();
            string output = game.Run("wait 3.2", "tap Menu OptionsMenu");
            // Music off is applied from the start: the menu music plays at volume 0.
            Assert.Contains("[speaker] MenuMusic volume 0", output);
            Assert.False(Session.Find<tk2dUICheckBoxControl>("Options/musicToggle").IsOn);
            Assert.False(Session.Find<tk2dUICheckBoxControl>("Options/soundToggle").IsOn);
            Assert.False(Session.Find<tk2dUICheckBoxControl>("Options/vibrateToggle").IsOn);
            // Right-hand control was saved, and the test expects chooseLeftControlImg to be the
            // active image for it.
            Assert.True(Session.Active("Options/chooseLeftControlImg"));
        }
    }

    [Fact]
    public void AvatarsMoveOnePerSwipeOrKeyAndTheChoiceIsKept()
    {
        using (Session game = new Session())
        {
            game.Run("wait 3.2", "tap Menu ChooseAvatarMenu");
            Assert.Equal("Jack", Session.Text("AvatarMenu/nameText"));
            // One key press moves exactly one avatar, from Jack to Sven.
            game.Run("key DownArrow", "step", "unkey DownArrow", "wait 1");
            Assert.Equal("Sven", Session.Text("AvatarMenu/nameText"));
            Assert.Equal("Oslo", Session.Text("AvatarMenu/origonText"));
            Assert.Equal("38", Session.Text("AvatarMenu/ageText"));
            // A 200-pixel swipe to the right moves one more, to Raj. Selecting him saves index 9
            // and returns to the main menu.
            game.Run("touch 1 500 320", "step", "touch 1 700 320", "step", "lift 1", "wait 1");
            Assert.Equal("Raj", Session.Text("AvatarMenu/nameText"));
            Assert.Equal("Fortune favours the bold", Session.Text("AvatarMenu/motoText"));
            game.Run("tap AvatarMenu SelectAvatar");
            Assert.Equal(9, PlayerPrefs.GetInt("AvatarIndex"));
            Assert.True(Session.Active("mainMenu"));
        }
    }

    [Fact]
    public void MedalsShowTheirStateAndTerms()
    {
        using (Session game = new Session(false))
        {
            Directory.CreateDirectory(game.DataPath);
            // A saved Warming up counter of 5 must show that medal at full red, while tankKilla,
            // with no counter, stays at red 0.
            File.WriteAllText(Path.Combine(game.DataPath, "PlayerPrefs.txt"), "Warming up=5\n");
            game.Begin();
            game.Run("wait 3.2", "tap Menu MedalsMenu");
            Assert.Equal(1f, Session.Find<tk2dSprite>("MedalsMenu/warmingUp").color.r);
            Assert.Equal(0f, Session.Find<tk2dSprite>("MedalsMenu/tankKilla").color.r);
            // Opening tank_taycon hides the medals list, and BackMenu from the info screen returns
            // to that list.
            game.Run("tap Medals ShowMoreInfo tank_taycon");
            Assert.Equal("Tank Killa", Session.Text("MedalInfo/nameMedal"));
            Assert.Equal("Destroy  10 Tanks", Session.Text("MedalInfo/infoMedal"));
            Assert.False(Session.Active("MedalsMenu"));
            game.Run("tap Menu BackMenu");
            Assert.True(Session.Active("MedalsMenu"));
            Assert.False(Session.Active("MedalInfo"));
        }
    }

    [Fact]
    public void HelpPagesMoveWithASwipe()
    {
        using (Session game = new Session())
        {
            game.Run("wait 3.2", "tap Menu HelpMenu", "step");
            // A leftward swipe of 700 pixels must bring page 2 to x 0, within 1 unit.
            Assert.Equal(0f, GameObject.Find("Page 1").transform.localPosition.x, 1);
            game.Run("touch 1 1000 300", "step", "touch 1 300 300", "step", "lift 1", "wait 1");
            Assert.Equal(0f, GameObject.Find("Page 2").transform.localPosition.x, 1);
            game.Run("tap Menu BackMenu");
            Assert.False(Session.Active("HelpMenu"));
        }
    }

    [Fact]
    public void MenuPressesAndLevelsPostEventsAndBannersFollowTheScenes()
    {
        using (Session game = new Session())
        {
            // Leaving each menu screen posts its duration event, and choosing level 1 posts a
            // start event.
            string output = game.Run("wait 3.2", "tap Menu ChooseAvatarMenu", "tap Menu BackMenu", "tap Menu MedalsMenu", "tap Menu BackMenu",
                "tap Menu HelpMenu", "tap Menu BackMenu", "tap Menu OptionsMenu", "tap Menu BackMenu", "tap Menu InitLocationBtn", "tap Menu InitLevelType Jungle", "tap Menu LoadLevel 1");
            foreach (string e in new[] { "avatars {duration=", "medals {duration=", "help {duration=", "settings {duration=", "Play {duration=", "Level_1_play {Status=Started}" })
                Assert.Contains("[analytics] " + e, output);
            // The menu's banner is destroyed as the level load begins, and the Game scene creates
            // one at the bottom.
            Assert.EndsWith("[ads] banner destroyed", output.TrimEnd());
            output = game.Run("wait 3.2");
            Assert.Contains("[ads] banner created at bottom center", output);
            // Restarting from the pause screen posts the pause and restart events and destroys the
            // banner again.
            output = game.Run("tap Options Pause", "tap GameController RestartLevel");
            Assert.Contains("[analytics] pause {level=1}", output);
            Assert.Contains("[analytics] Level_1_play {Status=Restarted}", output);
            Assert.Contains("[ads] banner destroyed", output);
        }
    }
}
