/*
 * Builds each scene's objects in code when Host.Load calls Build with a build index: 0 gives the
 * menu, and any other index gives the one level layout. Make creates an object, which the
 * GameObject constructor registers as a root, then parents it; MakeButton and MakeToggle add the
 * UI component and hook a handler to its event. Script fields are set right after AddComponent and
 * before any Awake, because Host holds Awake back until the whole scene is built. Objects passed
 * to Host.Prefab leave the scene and are reached only through the fields that hold them. The mixer
 * is made once by Program.Start and outlives every load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The scenes in build order, built in code as the scene files would hold them: the names and tags that the
/// scripts look up, the fields set as the Inspector would, each button and toggle wired to its handler. No art.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Index 0 is the menu and 1 to 15 are the levels; Program hands this array to Host.scenes, so
    /// a load by name resolves here.
    /// </summary>
    public static readonly string[] names =
        { "Menu", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15" };

    // The one mixer of the run.
    public static AudioMixer mixer;

    public static void Build(int index)
    {
        if (index == 0) Menu();
        else Level();
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // The constructor registered the object as a root; SetParent removes it from the roots,
        // and keeping the world position leaves it at the origin.
        if (parent != null) g.transform.SetParent(parent.transform, true);
        return g;
    }

    static Button MakeButton(string name, GameObject parent, Action onClick, string tag = "Untagged")
    {
        Button button = Make(name, parent, tag).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Toggle MakeToggle(string name, GameObject parent, bool isOn, Action<bool> onValueChanged)
    {
        Toggle toggle = Make(name, parent).AddComponent<Toggle>();
        // isOn is set before the listener is added, so a toggle built on calls no handler
        // mid-build; in the other order, the Sfx and Music handlers would run during the load.
        toggle.isOn = isOn;
        toggle.onValueChanged.AddListener(onValueChanged);
        return toggle;
    }

    static void Menu()
    {
        Make("Main Camera", null, "MainCamera");
        Make("gpsManager").AddComponent<gpsManager>();
        Purchaser purchaser = Make("Purchaser").AddComponent<Purchaser>();
        MenuManager menu = Make("MenuManager").AddComponent<MenuManager>();
        menu.masterMixer = mixer;

        menu.MainMenu = Make("MainMenu");
        MakeButton("Play", menu.MainMenu, menu.PlayMenu);
        MakeButton("Settings", menu.MainMenu, menu.SettingsMenu);
        MakeButton("Achievements", menu.MainMenu, menu.achiveButn);
        MakeButton("Leaderboard", menu.MainMenu, menu.LeaderBoardButn);
        MakeButton("NoAds", menu.MainMenu, purchaser.BuyNonConsumable);
        MakeButton("Restore", menu.MainMenu, purchaser.RestorePurchases);
        MakeButton("Exit", menu.MainMenu, menu.Exit);

        // A radio group: switching one input on switches the other off.
        menu.InputRadioButtons = Make("InputRadioButtons");
        menu.gyroscope = MakeToggle("Gyroscope", menu.InputRadioButtons, false, on =>
        {
            // Switching the other toggle off calls its handler with false, which does nothing, so
            // the pair never loops: with Joystick on, turning Gyroscope on sets Joystick off and
            // calls GyroscopeC once.
            if (on) { menu.joystick.isOn = false; menu.GyroscopeC(); }
        });
        menu.joystick = MakeToggle("Joystick", menu.InputRadioButtons, false, on =>
        {
            if (on) { menu.gyroscope.isOn = false; menu.JoysticC(); }
        });

        menu.SettingsPanel = Make("SettingsPanel");
        menu.sfxCheck = MakeToggle("Sfx", menu.SettingsPanel, true, menu.sfxlvl);
        menu.musicCheck = MakeToggle("Music", menu.SettingsPanel, true, menu.musiclvl);
        MakeButton("Back", menu.SettingsPanel, menu.BackButton);
        // Hidden panels and their children are left out of Host.Objects, so a click on Back finds
        // only the shown panel's Back button.
        menu.SettingsPanel.SetActive(false);

        menu.PlayPanel = Make("PlayPanel");
        // The panel is inactive, so LevelsManager gets no Awake, Start or Update until
        // SetActive(true) wakes it.
        LevelsManager levels = menu.PlayPanel.AddComponent<LevelsManager>();
        levels.Spacer = Make("Spacer", menu.PlayPanel).transform;
        levels.goButton = LevelButtonPrefab();
        levels.Level_List = new List<LevelsManager.level>();
        for (int i = 1; i < names.Length; i++)
            levels.Level_List.Add(new LevelsManager.level { leveltext = names[i], UnLocked = i == 1 ? 1 : 0, IsIncorecteble = i == 1 });
        MakeButton("Back", menu.PlayPanel, levels.BackToMenu);
        menu.PlayPanel.SetActive(false);
    }

    static GameObject LevelButtonPrefab()
    {
        // Out of the roots, the prefab and the children made under it are found by no lookup; a
        // copy made by Instantiate points LevelText and the stars at its own children.
        GameObject prefab = Host.Prefab(Make("LevelButton", null, "LevelButton"));
        prefab.AddComponent<Button>();
        LevelButton button = prefab.AddComponent<LevelButton>();
        button.LevelText = Make("LevelText", prefab).AddComponent<Text>();
        button.Star1 = Make("Star1", prefab);
        button.Star2 = Make("Star2", prefab);
        button.Star3 = Make("Star3", prefab);
        return prefab;
    }

    static void Level()
    {
        GameObject camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<BlurOptimized>().enabled = false;
        camera.AddComponent<NoiseAndGrain>().enabled = false;
        GameObject wl = Make("wlManger");
        WinLoseManager manager = wl.AddComponent<WinLoseManager>();
        wl.AddComponent<AudioSource>();
        Purchaser purchaser = Make("Purchaser").AddComponent<Purchaser>();

        // The ball sits under a Player root, and both are tagged Player; Program's touch and leave
        // commands find it by the name Ball.
        GameObject ball = Make("Ball", Make("Player", null, "Player"), "Player");
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>();
        ball.AddComponent<PlayerController>();
        ball.AddComponent<AudioSource>();
        SoundCubeEffects sound = ball.AddComponent<SoundCubeEffects>();
        sound.HitWall = new AudioClip { name = "HitWall" };
        sound.HitFloor = new AudioClip { name = "HitFloor" };
        Rewinding rewinding = ball.AddComponent<Rewinding>();

        // The menus are active at load: WinLoseManager finds them by tag, then hides them.
        GameObject win = Make("WinMenu", null, "WinMenu");
        for (int i = 1; i <= 3; i++) Make("Star" + i, win, "Star" + i);
        Make("WinTimeText", win, "WinTimeText").AddComponent<Text>();
        MakeButton("Next", win, manager.WinNextLevelButton);
        MakeButton("Restart", win, manager.WinRestartButton);
        MakeButton("MainMenu", win, manager.WinMainMenuButton);

        GameObject lose = Make("LoseMenu", null, "LoseMenu");
        rewinding.RewindButton = MakeButton("RewindButton", lose, rewinding.PrepareRewind, "RewindButton").gameObject;
        MakeButton("LoseNext", lose, manager.LoseNextLevelButton);
        MakeButton("BuyNextLevel", lose, purchaser.BuyConsumable);
        MakeButton("Menu", lose, manager.WinMainMenuButton);

        GameObject pause = Make("PauseMenu", null, "PauseMenu");
        MakeButton("Resume", pause, manager.ResumeButton);
        MakeButton("Menu", pause, manager.WinMainMenuButton);

        MakeButton("Pause", null, manager.PauseButton, "InGameUI");
        GameObject home = Make("Home", null, "InGameUI");
        // The argument is evaluated after the Button is added, so Home holds both components and
        // its click calls that UIMenu's BackToMenu.
        home.AddComponent<Button>().onClick.AddListener(home.AddComponent<UIMenu>().BackToMenu);
        Make("TimeText", null, "InGameUI").AddComponent<Text>();
        GameObject stars = Make("InGameStars", null, "InGameUI");
        for (int i = 1; i <= 3; i++) Make("inGameStar" + i, stars, "inGameStar" + i);
        Make("RewindIndicatoroff", null, "InGameUI");

        GameObject crate = Make("Crate");
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<Rewinding>();

        Portal portal = Make("Portal").AddComponent<Portal>();
        portal.WLobj = wl;
        portal.TimeStar3 = 10;
        portal.TimeStar2 = 10;

        GameObject restarter = Make("Restarter");
        // As a trigger, the restarter gets OnTrigger messages from touch and leave; objects with
        // no trigger collider, such as the crate or the portal, get OnCollision ones.
        restarter.AddComponent<Collider>().isTrigger = true;
        restarter.AddComponent<Restarter>();

        Make("BrokenFloor").AddComponent<TrapManager>().Trap = TrapManager.TrapType.Broken_Floor;
        Make("BrokenWall").AddComponent<TrapManager>().Trap = TrapManager.TrapType.Broken_Wall;
        Make("Wood").AddComponent<TrapManager>().Trap = TrapManager.TrapType.Attacking_Wood;

        GlobalRodCreate track = Make("Track").AddComponent<GlobalRodCreate>();
        track.Zona = new[] { Zone("StartPortal", 4), Zone("EndPortal", 4), Zone("Zone", 10), Zone("Zone", 20) };
        track.ZonesCount = 3;

        GameObject floor = Make("MovingFloor");
        floor.AddComponent<AudioSource>();
        floor.AddComponent<MovingFloorSound>();
    }

    // A track piece, as long as its x scale; the zones between the portals notice the player leaving.
    static GameObject Zone(string name, float length)
    {
        GameObject zone = Host.Prefab(Make(name));
        // The length is the x scale: Zone("Zone", 20) gives (20, 1, 1); only pieces named Zone get
        // a ZoneDetector, not the portals.
        zone.transform.localScale = new Vector3(length, 1, 1);
        if (name == "Zone") zone.AddComponent<ZoneDetector>();
        return zone;
    }
}
