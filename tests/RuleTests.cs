/*
 * Covers branches the job tests never take by seeding PlayerPrefs, platform, purchase and ad state
 * before or between commands. It then asserts on the same outputs the jobs read. It shares
 * GameTest's reset, so each seed is written after a fresh start, and is followed by another
 * Program.Start only where the start itself must read it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that the jobs rest on, each on a path that no job test takes.</summary>
public class RuleTests : GameTest
{
    [Theory]
    [InlineData("2", 12, 2, 20)] // 2 stars, floored at level x 10
    [InlineData("1", 21, 1, 0)]  // 1 star, floored at 0
    public void PortalScoresTheSlowerBands(string level, int seconds, int stars, float scoreBoard)
    {
        // Unlocks level 2, which the first case plays.
        PlayerPrefs.SetInt("level2", 1);
        Do("click Play", "click " + level, "wait " + seconds, "touch Portal");
        Assert.Equal(scoreBoard, Get<Portal>("Portal").scoreBoard);
        Assert.Equal(stars, PlayerPrefs.GetInt("level" + level + "_score"));
        Assert.Null(Find("Star3"));
        // Star2 shows only in the two-star case, and Star3 shows in neither.
        Assert.Equal(stars == 2, Find("Star2") != null);
    }

    [Fact]
    public void LevelSelectShowsStoredStarsAndSeedsProgressOnce()
    {
        PlayerPrefs.SetInt("level1_score", 3);
        PlayerPrefs.SetInt("level2", 1);
        PlayerPrefs.SetInt("level2_score", 2);
        PlayerPrefs.SetInt("level3", 1);
        PlayerPrefs.SetInt("level3_score", 1);
        Do("click Play");
        LevelButton[] buttons = GameObject.FindObjectsOfType<LevelButton>();
        // Turns a button's Star1, Star2 and Star3 activity into * and - marks, in the order
        // FindObjectsOfType returns the buttons.
        string Stars(int i) => string.Concat(new[] { buttons[i].Star1, buttons[i].Star2, buttons[i].Star3 }.Select(s => s.activeSelf ? "*" : "-"));
        Assert.Equal(new[] { "---", "--*", "-**", "***" }, Enumerable.Range(0, 4).Select(Stars));
        Assert.Equal(new[] { true, true, true, false }, buttons.Take(4).Select(b => b.GetComponent<Button>().interactable));
        Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { "level1", "level2", "level3", "level4" }.Select(k => PlayerPrefs.GetInt(k)));
        // Progress is seeded only once: after level1 is cleared to 0, reopening level select does
        // not write it back.
        PlayerPrefs.SetInt("level1", 0);
        Do("click Back", "click Play");
        Assert.Equal(0, PlayerPrefs.GetInt("level1"));
    }

    [Fact]
    public void DeviceWithoutGyroscopeIsLockedToJoystick()
    {
        PlayerPrefs.SetInt("input", 0);
        Program.Start();
        // Without a gyroscope the start overwrites a stored 0 with 1 and disables both toggles.
        // Calling GyroscopeC directly still leaves input at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("input"));
        Toggle gyroscope = Get<Toggle>("Gyroscope"), joystick = Get<Toggle>("Joystick");
        Assert.Equal((false, true), (gyroscope.isOn, joystick.isOn));
        Assert.False(gyroscope.interactable || joystick.interactable);
        Object.FindObjectOfType<MenuManager>().GyroscopeC();
        Assert.Equal(1, PlayerPrefs.GetInt("input"));
    }

    [Theory]
    [InlineData(2, true, false, 3)] // below AdCount: counted, no ad
    [InlineData(3, true, true, 0)]  // at AdCount: an ad, counter reset
    [InlineData(3, false, false, 3)] // at AdCount with no ad ready: tried again next time
    public void WinNextShowsAnAdEveryAdCountWins(int stored, bool ready, bool shown, int after)
    {
        PlayerPrefs.SetInt("ADcount", stored);
        Do("click Play", "click 1", "touch Portal");
        // In the not-ready case Show is called first, so Next runs with no ad ready and ADcount is
        // left at 3 for the next win.
        if (!ready) Advertisement.Show();
        // Cleared so that earlier log lines cannot satisfy the ad check.
        log.GetStringBuilder().Clear();
        Do("click Next");
        Assert.Equal(shown, log.ToString().Contains("Ad shown"));
        Assert.Equal(after, PlayerPrefs.GetInt("ADcount"));
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void RestarterIgnoresTheEntryOfARewindThenLosesAgain()
    {
        // The first Restarter touch after a rewind and resume is ignored. A second touch loses
        // again.
        Do("click Play", "click 1", "touch Restarter", "click RewindButton", "click Resume", "touch Restarter");
        Assert.Null(Find("LoseMenu"));
        Assert.Equal(1, Time.timeScale);
        Do("touch Restarter");
        Assert.NotNull(Find("LoseMenu"));
    }

    [Fact]
    public void PaidPurchasesAreProcessedByProduct()
    {
        UnityPurchasing.pays = true;
        Purchaser purchaser = Get<Purchaser>("Purchaser");
        Do("click NoAds");
        Assert.Contains("ProcessPurchase: PASS. Product: 'noads'", log.ToString());
        var unknown = new Product { definition = new ProductDefinition { id = "coins" } };
        // A product id the purchaser does not know is still completed, and it is logged as
        // unrecognized.
        Assert.Equal(PurchaseProcessingResult.Complete, purchaser.ProcessPurchase(new PurchaseEventArgs(unknown)));
        Assert.Contains("Unrecognized product: 'coins'", log.ToString());
        Do("click Play", "click 1", "touch Restarter", "click BuyNextLevel");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void RestoreRunsOnApplePlatforms()
    {
        // The platform is read when Restore is clicked, so no restart is needed.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Do("click Restore");
        Assert.Contains("RestorePurchases continuing: True", log.ToString());
    }

    [Fact]
    public void RewindWithNoAdReadyKeepsTheLoseMenuAndAsksForAnAd()
    {
        Do("click Play", "click 1", "touch Restarter");
        Advertisement.Show();
        // With no ad ready, the rewind keeps the lose menu, disables its button, grants no
        // achievement and asks for an ad, so one is ready afterwards.
        Do("click RewindButton");
        Assert.Contains("Advertisement Is not Ready", log.ToString());
        Assert.NotNull(Find("LoseMenu"));
        Assert.False(Get<Button>("RewindButton").interactable);
        Assert.DoesNotContain(GPGSIds.achievement_time_shift, Social.achievements.Keys);
        Assert.True(Advertisement.IsReady());
    }
}
