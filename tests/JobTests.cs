/*
 * Runs the whole game through text commands such as click, toggle, touch, wait, move, leave and
 * send. Afterwards it checks the scene, PlayerPrefs, the mixer, Social scores and achievements,
 * and the captured console log. GameTest's constructor resets the shared static state and points
 * Console at log before Program.Start, so every test begins on a fresh main menu and can read
 * whatever the game writes. Do hands commands to Program.Command one at a time, so each command
 * sees the effects of the ones before it. Each JobTests method walks one job from start to end.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh from empty PlayerPrefs, drives it with the start's commands and reads what it logs.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// Gathers everything written to Console once the constructor redirects it. Tests search its
    /// text, and a test can clear its builder when only later output should count.
    /// </summary>
    protected readonly StringWriter log = new StringWriter();

    /// <summary>
    /// The resets come before Program.Start so the start sees empty prefs, no gyroscope, an Android
    /// platform, purchases that do not pay and no recorded achievements or scores. A test that must
    /// change what the start itself reads has to call Program.Start again, as the input test does.
    /// </summary>
    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        SystemInfo.supportsGyroscope = false;
        Application.platform = RuntimePlatform.Android;
        UnityEngine.Purchasing.UnityPurchasing.pays = false;
        Social.achievements.Clear();
        Social.scores.Clear();
        // Redirected before Program.Start so that output written during start-up also lands in
        // log.
        Console.SetOut(log);
        Program.Start();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// If no object has that name, GameObject.Find gives null and the GetComponent call throws, so
    /// a missing object fails the test here.
    /// </summary>
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// The success flag from GetFloat is not checked, so the value only means something for
    /// parameters the mixer exposes.
    /// </summary>
    protected static float Mixer(string name)
    {
        Scenes.mixer.GetFloat(name, out float value);
        return value;
    }
}

/// <summary>One short test a job of shared/JOBS.md, in its order.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void MainMenuSwitchesPanelsAndExitSignsOutAndQuits()
    {
        Do("click Settings");
        Assert.NotNull(Find("SettingsPanel"));
        Assert.Null(Find("MainMenu"));
        Do("click Back");
        Assert.NotNull(Find("MainMenu"));
        Assert.Null(Find("SettingsPanel"));
        // One Exit click is expected both to sign the local user out of Social and to set
        // Host.quit.
        Do("click Exit");
        Assert.False(Social.localUser.authenticated);
        Assert.True(Host.quit);
    }

    [Fact]
    public void InputSettingIsSavedAndShownAtTheNextStart()
    {
        // Gyroscope support is switched on before a second start, because the constructor's start
        // ran on a device without one.
        SystemInfo.supportsGyroscope = true;
        Program.Start();
        Do("toggle Gyroscope on");
        // Gyroscope is stored as input 0 and Joystick as 1. The next start must show the stored 0
        // as the Gyroscope toggle being on.
        Assert.Equal(0, PlayerPrefs.GetInt("input"));
        Program.Start();
        Assert.True(Get<Toggle>("Gyroscope").isOn);
        Do("toggle Joystick on");
        Assert.Equal(1, PlayerPrefs.GetInt("input"));
    }

    [Fact]
    public void SoundSettingsSetTheMixerAndAreRestored()
    {
        Do("click Settings", "toggle Sfx off", "toggle Music off");
        // The default of 1 makes the check fail if either key was never written, so only an
        // explicit 0 passes.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("sfxVol", 1), PlayerPrefs.GetInt("musicVol", 1)));
        Program.Start();
        // After a restart, the stored zeros must push both mixer values to -80. Switching them
        // back on gives sfx 0 and music -20, so the two channels do not share one level.
        Assert.Equal(-80f, Mixer("sfxVol"));
        Assert.Equal(-80f, Mixer("musicVol"));
        Do("click Settings", "toggle Sfx on", "toggle Music on");
        Assert.Equal(0f, Mixer("sfxVol"));
        Assert.Equal(-20f, Mixer("musicVol"));
    }

    [Fact]
    public void PlayGamesSignInIsKeptAndTheLeaderboardShowsTheScore()
    {
        // Sign-in happens inside Program.Start, so the user is already authenticated before any
        // command.
        Assert.True(Social.localUser.authenticated);
        Do("click Play", "click 1");
        Assert.NotNull(Find("gpsManager"));
        // Touching Portal wins level 1 and reports a score. The menu clicks that follow only open
        // the Achievements and Leaderboard views, which are checked through the log.
        Do("touch Portal", "click MainMenu", "click Achievements", "click Leaderboard");
        Assert.Contains(GPGSIds.achievement_first_one, log.ToString());
        // The expected log line is built from this same stored number.
        long score = Social.scores[GPGSIds.leaderboard_best_players];
        Assert.True(score > 0);
        Assert.Contains("Leaderboard " + GPGSIds.leaderboard_best_players + ": " + score, log.ToString());
    }

    [Fact]
    public void LevelSelectSeedsProgressAndLoadsALevel()
    {
        Do("click Play");
        Assert.Null(Find("MainMenu"));
        Button[] buttons = GameObject.FindObjectsOfType<LevelButton>().Select(b => b.GetComponent<Button>()).ToArray();
        Assert.Equal(15, buttons.Length);
        Assert.Equal(1, buttons.Count(b => b.interactable));
        // On a fresh profile, opening level select writes level1 as 1 and level2 as 0. The -1
        // default proves that level2 was actually written.
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("level1"), PlayerPrefs.GetInt("level2", -1)));
        Do("click 1");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void LevelTimerCountsAndDropsTheInGameStars()
    {
        Do("click Play", "click 1", "wait 11");
        // The timer shows hh:mm:ss. At 11 seconds the third in-game star is gone and the second
        // remains; by 21 seconds the second is gone too.
        Assert.Equal("00:00:11", Get<Text>("TimeText").text);
        Assert.Null(Find("inGameStar3"));
        Assert.NotNull(Find("inGameStar2"));
        Do("wait 10");
        Assert.Null(Find("inGameStar2"));
    }

    [Fact]
    public void WinScoresSavesUnlocksReportsAndShowsTheWinMenu()
    {
        Do("click Play", "click 1", "wait 3", "touch Portal");
        float scoreBoard = Get<Portal>("Portal").scoreBoard;
        // A win after 3 seconds stores 3 stars for level1 and unlocks level2 by setting it to 1.
        Assert.Equal((3, 1), (PlayerPrefs.GetInt("level1_score"), PlayerPrefs.GetInt("level2")));
        Assert.Equal("Your time is: 3 secounds\nScore: " + scoreBoard, Get<Text>("WinTimeText").text);
        Assert.All(new[] { "Star1", "Star2", "Star3" }, star => Assert.NotNull(Find(star)));
        // The leaderboard holds the first win's scoreBoard, truncated to long.
        Assert.Equal((long)scoreBoard, Social.scores[GPGSIds.leaderboard_best_players]);
        Assert.Contains(GPGSIds.achievement_got_3, Social.achievements.Keys);
        // Winning also turns the main camera away from its identity rotation.
        Assert.NotEqual(Quaternion.identity, Find("Main Camera").transform.rotation);
        Do("click Restart", "touch Portal");
        // After Restart and a second win the leaderboard holds the sum of both wins, so scores add
        // up rather than keep only the best.
        Assert.Equal((long)(scoreBoard + Get<Portal>("Portal").scoreBoard), Social.scores[GPGSIds.leaderboard_best_players]);
    }

    [Fact]
    public void WinMenuGoesOnRestartsOrReturns()
    {
        Do("click Play", "click 1", "touch Portal", "click Next");
        // On a fresh profile, Next loads level 2 with ADcount still 0, and by then the log holds
        // an ad line.
        Assert.Equal((2, 0), (Application.loadedLevel, PlayerPrefs.GetInt("ADcount")));
        Assert.Contains("Ad shown", log.ToString());
        Do("touch Portal", "click Restart");
        // A Restart from the win menu raises ADcount to 1 and grants the try-again achievement.
        Assert.Equal((2, 1), (Application.loadedLevel, PlayerPrefs.GetInt("ADcount")));
        Assert.Null(Find("WinMenu"));
        Assert.Contains(GPGSIds.achievement_try_again, Social.achievements.Keys);
        Do("touch Portal", "click MainMenu");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void LoseFreezesTimeAndLoseNextGoesOnWithTimeRunning()
    {
        Do("click Play", "click 1", "touch Restarter");
        // Touching Restarter loses the level: time stops, rewind is offered and every Rewinding
        // stops recording.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Get<Button>("RewindButton").interactable);
        Assert.All(GameObject.FindObjectsOfType<Rewinding>(), r => Assert.True(r.stopRecord));
        // LoseNext must put timeScale back to 1, or the 2-second wait would not move the new
        // level's timer to 00:00:02.
        Do("click LoseNext", "wait 2");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("00:00:02", Get<Text>("TimeText").text);
    }

    [Fact]
    public void PauseAndResume()
    {
        Do("click Play", "click 1", "click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("PauseMenu"));
        Do("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("PauseMenu"));
    }

    [Fact]
    public void RewindPlaysBackTheRecordThenRecordsAgain()
    {
        // The ball is placed at x 1 and then x 2 a second apart, giving a record to play back.
        // Losing and then clicking RewindButton starts the playback.
        Do("click Play", "click 1", "move Ball 1 0 0", "wait 1", "move Ball 2 0 0", "wait 1", "touch Restarter", "click RewindButton");
        Assert.Null(Find("LoseMenu"));
        Assert.Contains(GPGSIds.achievement_time_shift, Social.achievements.Keys);
        Do("click Resume", "wait 1.5");
        // 1.5 seconds after Resume the ball is back at x 1. Two seconds later it is at the origin,
        // recording has resumed and physics is on again.
        Assert.Equal(new Vector3(1, 0, 0), Find("Ball").transform.position);
        Do("wait 2");
        Assert.Equal(new Vector3(0, 0, 0), Find("Ball").transform.position);
        Assert.False(Get<Rewinding>("Ball").stopRecord);
        Assert.False(Get<Rigidbody>("Ball").isKinematic);
    }

    [Fact]
    public void TrapsBreakAndTheWoodLosesTheLevel()
    {
        Do("click Play", "click 1", "touch BrokenFloor", "touch BrokenWall");
        // Traps are removed once touched, while touching Wood loses the level with time frozen.
        Assert.Null(Find("BrokenFloor"));
        Assert.Null(Find("BrokenWall"));
        Do("touch Wood");
        Assert.NotNull(Find("LoseMenu"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TrackIsGeneratedAndZoneManagerAddsPlacedCopies()
    {
        Do("click Play", "click 1");
        Assert.NotNull(Find("StartPortal"));
        Assert.NotNull(Find("EndPortal"));
        // Level 1 builds a start portal, an end portal and three zones. ZoneManager adds three
        // copies at positive x and leaves the Zona entries at the origin.
        Assert.Equal(3, GameObject.FindObjectsOfType<ZoneDetector>().Length);
        Do("send Track ZoneManager");
        ZoneDetector[] zones = GameObject.FindObjectsOfType<ZoneDetector>();
        Assert.Equal(6, zones.Length);
        Assert.All(zones.Skip(3), z => Assert.True(z.transform.position.x > 0));
        Assert.All(Get<GlobalRodCreate>("Track").Zona, z => Assert.Equal(new Vector3(0, 0, 0), z.transform.position));

        // Without the chance, a zone turns only after one that did not; a turn lowers it by 0.01.
        Get<GlobalRodCreate>("Track").ChanseToRotate = 0;
        Do("send Track Start");
        // The leading 0 lets each new zone's height be compared with the height before it, the
        // first with 0. At least one zone must not be lower than the one before, which a turn
        // after every zone would break.
        float[] y = new[] { 0f }.Concat(GameObject.FindObjectsOfType<ZoneDetector>().Skip(6).Select(z => z.transform.position.y)).ToArray();
        Assert.Contains(false, y.Skip(1).Select((height, i) => height < y[i]));
    }

    [Fact]
    public void ZoneNoticesThePlayerLeaving()
    {
        Do("click Play", "click 1");
        // An exit by an object other than the player must not throw and leaves created true. Only
        // the leave command clears it.
        Find("Zone").SendMessage("OnCollisionExit", new Collision(Find("Crate")));
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.True(Get<ZoneDetector>("Zone").created);
        Do("leave Zone");
        Assert.False(Get<ZoneDetector>("Zone").created);
    }

    [Fact]
    public void HitSoundPlaysTheWallClipWithARandomPitch()
    {
        Do("click Play", "click 1", "touch Restarter");
        AudioSource audio = Get<AudioSource>("Ball");
        Assert.True(audio.isPlaying);
        Assert.Equal("HitWall", audio.clip.name);
        // The hit plays the HitWall clip with a pitch between 0.5 and 1. Touching a MovingFloor
        // given a trigger collider must leave that clip in place.
        Assert.InRange(audio.pitch, 0.5f, 1f);
        Find("MovingFloor").AddComponent<Collider>().isTrigger = true;
        Do("touch MovingFloor");
        Assert.Equal("HitWall", audio.clip.name);
    }

    [Fact]
    public void MovingFloorPlaysWhileItMoves()
    {
        Do("click Play", "click 1", "wait 0.02");
        AudioSource audio = Get<AudioSource>("MovingFloor");
        // The floor's sound follows movement between waits: silent while still, playing for the
        // wait after it is moved, then stopped again once it is still.
        Assert.False(audio.isPlaying);
        Do("wait 0.02");
        Assert.False(audio.isPlaying);
        Find("MovingFloor").transform.position = new Vector3(0, 1, 0);
        Do("wait 0.02");
        Assert.True(audio.isPlaying);
        Do("wait 0.02");
        Assert.False(audio.isPlaying);
    }

    [Fact]
    public void PurchasesAreDeclinedAndRestoreIsRefusedOffApple()
    {
        // With purchases that do not pay, both products are declined and Restore is refused on
        // Android. The failed BuyNextLevel leaves the game on level 1.
        Do("click NoAds", "click Restore", "click Play", "click 1", "touch Restarter", "click BuyNextLevel");
        Assert.Contains("Product: 'noads', PurchaseFailureReason: PaymentDeclined", log.ToString());
        Assert.Contains("Product: 'nextlevel', PurchaseFailureReason: PaymentDeclined", log.ToString());
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", log.ToString());
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void EveryWayBackLoadsTheMenu()
    {
        // Each way back must load scene 0 with timeScale back at 1. Commas split one entry into
        // separate commands.
        foreach (string back in new[] { "click Home", "touch Restarter,click Menu", "send Portal BackToMenu" })
        {
            Do("click Play", "click 1");
            Do(back.Split(','));
            Assert.Equal(0, Application.loadedLevel);
            Assert.Equal(1, Time.timeScale);
        }
        // Back from level select returns to the main menu instead of loading a scene.
        Do("click Play", "click Back");
        Assert.NotNull(Find("MainMenu"));
    }
}
