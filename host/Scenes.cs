// The scenes the game loads (Splash, Loading, Menu, Game), built from the project's own components
// with their serialized fields set, as the engine's scene files would hold them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.torvazo.domain.level;
using com.torvazo.game.camera;
using com.torvazo.game.field;
using com.torvazo.game.ui;
using static Build;

/// <summary>
/// Registers the four scene builders under the names Loader uses and builds each scene's objects by
/// setting serialized fields by name. The usual order is to set the fields that need specific
/// objects first and then call Fill, so only references still empty get blank children; some of
/// those children are then moved under other parts or hidden. Every button and check box goes
/// through Build.Button, which lets Program's tap command find it by message.
/// </summary>
static class Scenes
{
    /// <summary>
    /// The order matters: Menu gives the button at index i LevelType i + 1, so Jungle is 1 and Mars
    /// is 7.
    /// </summary>
    static readonly string[] Locations = { "Jungle", "Desert", "Snow", "City", "WarZone", "Space", "Mars" };

    public static void Register()
    {
        Engine.RegisterScene("Splash", Splash);
        Engine.RegisterScene(Loader.SCENE_LOADING, Loading);
        Engine.RegisterScene(Loader.SCENE_MENU, Menu);
        Engine.RegisterScene(Loader.SCENE_GAME, Game);
    }

    static Camera MainCamera(float y)
    {
        // The camera sits at (0, y, -10) with the MainCamera tag, which is the tag Camera.main
        // looks for.
        GameObject go = Obj("Main Camera", null, 0, y, -10);
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    static void Splash()
    {
        MainCamera(0);
        GameObject sound = Obj("SoundController");
        SoundController controller = sound.AddComponent<SoundController>();
        Set(controller, "_musicAudioSource", sound.AddComponent<AudioSource>());
        Set(controller, "soundSourcePrefab", Asset("prefabs/soundSource"));
        SoundReference clips = (SoundReference)Get(controller, "_clipList");
        // Every public field of SoundReference gets a clip: an array field x gets two clips named
        // x1 and x2, and any other field gets one clip named x.
        foreach (System.Reflection.FieldInfo f in typeof(SoundReference).GetFields())
            f.SetValue(clips, f.FieldType.IsArray ? (object)new[] { Clip(f.Name + "1"), Clip(f.Name + "2") } : Clip(f.Name));
        Obj("FlurryEventController").AddComponent<FlurryEventController>();
        Obj("Splash").AddComponent<SplashController>();
    }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    static void Loading()
    {
        MainCamera(0);
        LoadingController loading = Obj("Loading").AddComponent<LoadingController>();
        CutSceneController cut = Add<CutSceneController>("CutScene", loading);
        foreach (string location in Locations)
        {
            // The field is the location with its first letter lowered plus "Level", so "Snow"
            // gives "snowLevel".
            string field = location == "WarZone" ? "warZoneLevel" : char.ToLower(location[0]) + location.Substring(1) + "Level";
            // Each location gets 11 inactive sprite children, "Snow 1" to "Snow 11", stored as a
            // List.
            Set(cut, field, Children(cut, location + " ", 11, false).ToList());
        }
        Set(loading, "_cutScene", cut.gameObject);
        // Fill comes after _cutScene is set, so that field keeps the cut scene.
        Fill(loading);
    }

    static void Menu()
    {
        Camera camera = MainCamera(0);
        MenuController menu = Obj("Menu").AddComponent<MenuController>();
        Set(menu, "_locationBtn", Locations.Select((name, i) =>
        {
            LocationBtnBehaviour button = Add<LocationBtnBehaviour>(name, menu);
            // i = 0 makes Jungle's button LevelType 1 and notes it with the message "InitLevelType
            // Jungle"; each button starts inactive.
            Set(button, "_currentLocation", (LevelType)(i + 1));
            Set(button, "_btn", Button(button.GetComponent<tk2dUIItem>(), "InitLevelType " + name));
            Inactive(Fill(button).gameObject);
            return button;
        }).ToArray());
        GameObject levels = Inactive(Obj("Levels", menu)), marsLevels = Inactive(Obj("MarsLevels", menu));
        Set(menu, "_levelActive", levels);
        Set(menu, "_levelActiveMars", marsLevels);
        // Levels gets ten level buttons and MarsLevels gets three, both holders starting inactive.
        Set(menu, "levelsBtn", LevelButtons(levels, 10));
        Set(menu, "levelsBtnMars", LevelButtons(marsLevels, 3));

        ChooseAvatarRoullete avatars = Add<ChooseAvatarRoullete>("AvatarMenu", menu);
        avatars.MenuController = menu;
        avatars.avatarTransform = Obj("Strip", avatars).transform;
        // Ten avatars one unit apart around the loop the roulette wraps (from -7 to 2).
        avatars.avatars = Enumerable.Range(0, 10).Select(i => Sprite("Avatar " + (i + 1), avatars.avatarTransform, 0, i <= 6 ? -i : 10 - i).transform).ToArray();
        avatars._swipeAvatar = Add<LevelMenuSwipe>("AvatarSwipe", avatars);
        avatars._swipeAvatar._camera = camera;
        // The swipe area is a 4 × 2 × 1 box and uses the menu camera.
        avatars._swipeAvatar.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 2, 1);
        Set(menu, "_avatarMenu", Inactive(Fill(avatars).gameObject));

        SwipeController help = Add<SwipeController>("HelpMenu", menu);
        help.obj = Enumerable.Range(1, 3).Select(i => Sprite("Page " + i, help).transform).ToArray();
        Set(menu, "_helpMenu", Inactive(help.gameObject));

        OptionsController options = Add<OptionsController>("Options", menu);
        // The menu's options skip _virtualJoystic and _healthGO, so those stay empty here, unlike
        // in Game.
        Set(menu, "_optionsMenu", CheckBoxes(Fill(options, "_virtualJoystic", "_healthGO")));
        // Fill created the pause menu and weapon toggle as children, and the menu hides them.
        Inactive((GameObject)Get(options, "_pauseMenu"));
        Inactive(((Component)Get(options, "_changeWeaponToggle")).gameObject);
        Inactive(options.gameObject);

        MedalController medals = Add<MedalController>("Medals", menu);
        medals.menuController = menu;
        menu.medalsMenu = Inactive(Sprite("MedalsMenu", medals));
        menu.medalInfo = Inactive(Sprite("MedalInfo", medals));
        // After Fill adds the medal parts, each child other than the two screens is moved: text
        // meshes and medalSprite go under medalInfo, everything else under medalsMenu.
        foreach (Transform part in Fill(medals).transform)
            if (part.gameObject != menu.medalsMenu && part.gameObject != menu.medalInfo)
                part.parent = (part.GetComponent<TextMesh>() != null || part.name == "medalSprite" ? menu.medalInfo : menu.medalsMenu).transform;
        // The menu is filled last, after every field set above, and the three objects Fill made
        // for the error and level-choice screens are then hidden.
        Fill(menu);
        foreach (string hidden in new[] { "_weaponsSettingsError", "_enemieSettingsError", "_levelChooseMenu" }) Inactive((GameObject)Get(menu, hidden));
    }

    /// <summary>Notes the messages of the music, sound and vibration check boxes.</summary>
    static OptionsController CheckBoxes(OptionsController options)
    {
        foreach (string name in new[] { "Music", "Sound", "Vibration" })
        {
            // "Music" reads _musicToggle, "Sound" reads _soundToggle and "Vibration" reads
            // _vibrateToggle.
            tk2dUICheckBoxControl box = (tk2dUICheckBoxControl)Get(options, name == "Vibration" ? "_vibrateToggle" : "_" + name.ToLower() + "Toggle");
            // The same box is noted twice, as "MusicOn" and "MusicOff", so tap finds it with
            // either message, and the ending gives the state it shows.
            Button(Button(box, name + "On"), name + "Off");
        }
        return options;
    }

    static LevelBtnBehaviour[] LevelButtons(GameObject parent, int count)
    {
        return Enumerable.Range(1, count).Select(i =>
        {
            LevelBtnBehaviour button = Add<LevelBtnBehaviour>("Level " + i, parent.transform);
            Set(button, "_starsGO", Children(button, "Star ", 3, false));
            // _btn and _textNumberLevel are the objects Fill just created; level i's button is
            // noted as "LoadLevel i" and its text shows i.
            Button((tk2dButton)Get(Fill(button), "_btn"), "LoadLevel " + i);
            ((TextMesh)Get(button, "_textNumberLevel")).text = i.ToString();
            return button;
        }).ToArray();
    }

    static void Game()
    {
        Camera camera = MainCamera(0.75f);
        CameraController cameraController = camera.gameObject.AddComponent<CameraController>();
        cameraController.border = Obj("TopBorder");
        cameraController.border.layer = LayerMask.NameToLayer("Border");
        // The top border is in the Border layer with a 2 × 0.1 × 4 box.
        cameraController.border.AddComponent<BoxCollider>().size = new Vector3(2, 0.1f, 4);
        camera.gameObject.AddComponent<SmoothFollow>();
        VirtualJoystickRegion joystick = Add<VirtualJoystickRegion>("Joystick");

        GameObject root = Obj("GameController");
        GameController game = root.AddComponent<GameController>();
        root.AddComponent<BulletFactory>();
        root.AddComponent<ParticleFactory>();
        GameView view = root.GetComponent<GameView>();
        view.camMain = camera.gameObject;
        view.failedScreen = Inactive(Sprite("FailedScreen"));
        // The player view sits 0.5 units up.
        Set(game, "_playerView", Obj("PlayerView", null, 0, 0.5f));

        UIController ui = Add<UIController>("UI");
        tk2dUIToggleButtonGroup weapons = Add<tk2dUIToggleButtonGroup>("Weapons", ui);
        weapons.ToggleBtns = Enumerable.Range(0, 6).Select(i =>
        {
            // The six toggles, Weapon 0 to Weapon 5, are noted as "ChooseWeapon 0" to
            // "ChooseWeapon 5", and each gets an Icon sprite.
            tk2dUIItem button = Button(Add<tk2dUIItem>("Weapon " + i, weapons), "ChooseWeapon " + i);
            Sprite("Icon", button);
            return button;
        }).ToArray();
        Set(ui, "_changeWeaponToggle", weapons);
        GameObject health = Obj("Health", ui);
        health.AddComponent<AnchorScreen>();
        Set(ui, "_healthSprite", Add<tk2dSlicedSprite>("HealthBar", health.transform));
        GameObject bossScreen = Sprite("bossShowScreen", ui);
        Set(ui, "_bossShowScreen", bossScreen);
        Set(ui, "_bossShowScreenMars", Children(bossScreen, "BossScreenMars ", 2, false));
        // The Mars boss avatars are the renderers of the two screens set on the line above, so
        // that line must come first.
        Set(ui, "_bossAvatarMars", ((GameObject[])Get(ui, "_bossShowScreenMars")).Select(s => s.renderer).ToArray());
        Fill(ui);
        foreach (string part in new[] { "_bossAvatar", "_playerAvatar", "_bossMotoText", "_playerMotoText", "_bubbleBoss" })
        {
            // After Fill, these five parts are moved under the boss screen, and the bubble text is
            // moved under the bubble.
            object o = Get(ui, part);
            (o is GameObject ? ((GameObject)o).transform : ((Component)o).transform).parent = bossScreen.transform;
        }
        ((TextMesh)Get(ui, "_bubbleText")).transform.parent = ((GameObject)Get(ui, "_bubbleBoss")).transform;
        foreach (string screen in new[] { "_bossShowScreen", "_bubbleBoss", "_blueprintGameObject" }) Inactive((GameObject)Get(ui, screen));
        game.uiController = ui;

        CompleteFinishController finish = Add<CompleteFinishController>("CompleteFinish");
        CompleteFinishView finishView = (CompleteFinishView)Get(finish, "_view");
        foreach (string stars in new[] { "healthStars", "timeStars", "accuracyStars", "mainStars" })
            Set(finishView, stars, Children(finish, stars + " ", 3, false));
        Set(game, "_finishController", Fill(finish));
        // Set returns its target, so the new UIView, holding the finish object as
        // completeFinishView, is what ends up in _uiView.
        Set(view, "_uiView", Set(Add<UIView>("UIView"), "completeFinishView", finish.gameObject));
        TextMesh timer = Add<TextMesh>("TimerText");
        // The timer text exists, but its renderer starts off.
        timer.renderer.enabled = false;
        Set(view, "_timerText", timer);

        StoryScreenController story = Add<StoryScreenController>("Story");
        ScrollObject scroll = Add<ScrollObject>("Scroll", story);
        scroll._moveBlock = Sprite("Text Block", scroll).transform;
        Set(story, "_text", Add<TextMesh>("text", scroll._moveBlock));
        // Scroll moves the text block, with maxY set to 1 and the game camera as its screen
        // camera.
        scroll.maxY = 1;
        scroll.screenCamera = camera;
        Set(story, "_scrollObject", scroll);
        // Each screen is filled and made inactive, and GetComponent reads the typed controller
        // back from the returned object.
        Set(game, "_storySceneController", Inactive(Fill(story).gameObject).GetComponent<StoryScreenController>());
        Set(game, "_endGameController", Inactive(Fill(Add<EndGameController>("EndGame")).gameObject).GetComponent<EndGameController>());
        Set(game, "_specialMissionBubbleController", Inactive(Fill(Add<SpecialMissionBubbleController>("MissionBubble")).gameObject).GetComponent<SpecialMissionBubbleController>());

        // In the game, options take the joystick, the health object and the weapon toggles made
        // above, so Fill leaves those alone.
        OptionsController options = Add<OptionsController>("Options");
        Set(options, "_pauseMenu", Inactive(Sprite("PauseMenu", options)));
        Set(options, "_virtualJoystic", joystick);
        Set(options, "_healthGO", health);
        Set(options, "_changeWeaponToggle", weapons);
        CheckBoxes(Fill(options));

        FieldView field = Obj("Field").AddComponent<FieldView>();
        Set(field, "mainCameraTransform", camera.transform);
        // The field gets eight lines, each holding four tile sprites before its FieldLineView is
        // added.
        for (int i = 0; i < 8; i++)
        {
            GameObject line = Obj("Line " + i, field);
            for (int j = 0; j < 4; j++) Sprite("Tile " + j, line);
            line.AddComponent<FieldLineView>();
        }
        // Obstacles and Enemies start as empty roots.
        Obj("Obstacles");
        Obj("Enemies");
    }
}
