/*
 * Holds the Google Play Games ids and controls the win, lose and pause screens of a level. Awake
 * finds the menus, the in-game UI, the player and the camera by tag, and Start hides the menus and
 * records the current and next build index. WinEvent and LoseEvent both go through MenuShow, which
 * blurs the camera, hides the in-game UI and shows the right menu. A win also spins the camera,
 * plays a sound, shows stars and reports achievements. The buttons reload or advance by build
 * index and set Time.timeScale back to 1, and WinNextLevelButton paces ads through the PlayerPrefs
 * counter "ADcount".
 */
using System; //for System.Math.Round
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects; //for blur
using UnityEngine.Advertisements;


//googleplayservices
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using GooglePlayGames.BasicApi;

/// <summary>
/// Ids of the achievements and the leaderboard. MenuManager uses leaderboard_best_players.
/// </summary>
public static class GPGSIds
{
    public const string achievement_complete_10_levels = "ACHIEVEMENT_ID_COMPLETE_10_LEVELS";
    public const string achievement_first_one = "ACHIEVEMENT_ID_FIRST_ONE";
    public const string achievement_got_3 = "ACHIEVEMENT_ID_GOT_3";
    public const string achievement_you_can_jump = "ACHIEVEMENT_ID_YOU_CAN_JUMP";
    public const string leaderboard_best_players = "LEADERBOARD_ID_BEST_PLAYERS";
    public const string achievement_try_again = "ACHIEVEMENT_ID_TRY_AGAIN";
    public const string achievement_time_shift = "ACHIEVEMENT_ID_TIME_SHIFT";
    public const string achievement_buy_the_next_level = "ACHIEVEMENT_ID_BUY_THE_NEXT_LEVEL";
    public const string achievement_complete_5_level = "ACHIEVEMENT_ID_COMPLETE_5_LEVEL";
    public const string achievement_complete_15_levels = "ACHIEVEMENT_ID_COMPLETE_15_LEVELS";
}

public class WinLoseManager : MonoBehaviour {

    //PermMenu
    GameObject WinMenu;
    /// <summary>
    /// Assigned in WinEvent, not in Awake.
    /// </summary>
    Text WinTime;

    //sfx
    AudioSource AudioMenu;

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    [Space]
    GameObject PauseMenu;
    WinLoseManager[] wlmCount;

    [Space]
    GameObject LoseMenu;

    //levels
    int ThisLVL, nextLevel;

    //deactivating InGameMobileUI on Lose Event(because of blur)
    GameObject[] InGameUIObjects;
    GameObject RewindButton;

    GameObject Player;

    GameObject MainCam;
    /// <summary>
    /// Taken from the main camera in Awake. It is null if the camera has no BlurOptimized.
    /// </summary>
    BlurOptimized blur;

    //achievements
    const string atchiveTimeShift = "ACHIEVEMENT_ID_TIME_SHIFT";
    const string atchiveFirstOne = "ACHIEVEMENT_ID_FIRST_ONE";
    const string atchiveGot3 = "ACHIEVEMENT_ID_GOT_3";
    const string atchiveTryAgain = "ACHIEVEMENT_ID_TRY_AGAIN";
    const string atchiveComplete5Level = "ACHIEVEMENT_ID_COMPLETE_5_LEVEL";
    const string atchiveComplete10Levels = "ACHIEVEMENT_ID_COMPLETE_10_LEVELS";
    const string atchiveComplete15Levels = "ACHIEVEMENT_ID_COMPLETE_15_LEVELS";
    const string atchiveJump = "ACHIEVEMENT_ID_YOU_CAN_JUMP";
    const string atchiveBuyNextlevel = "ACHIEVEMENT_ID_BUY_THE_NEXT_LEVEL";

    bool Authenticated;

    /// <summary>
    /// _score sets the stars: 3 shows all three and reports GOT_3, 2 shows two, and any other
    /// value, 0 included, shows one. Math.Round uses banker's rounding, so 12.5 shows as 12 and
    /// 13.5 as 14.
    /// </summary>
    public void WinEvent(int _score, float _timeResult, float _scoreBoard)
    {
        MenuShow(true);
        // The lookup comes after MenuShow, because FindGameObjectWithTag skips inactive objects
        // and the win menu is only active from that point.
        WinTime = GameObject.FindGameObjectWithTag("WinTimeText").GetComponent<Text>();
        WinTime.text = "Your time is: " + Math.Round(_timeResult).ToString()
            + " secounds" + "\n" + "Score: " + _scoreBoard;

        if (_score == 3)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);

            if (Social.localUser.authenticated == true)
            {
                GetTheAchiv(atchiveGot3);
            }
        }

        else if (_score == 2)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(false);
        }

        else
        {
            star1.SetActive(true);
            star2.SetActive(false);
            star3.SetActive(false);
        }


    }


    /// <summary>
    /// Does nothing when no user is signed in.
    /// </summary>
    public void GetTheAchiv(string id)
    {
        if (Social.localUser.authenticated == true)
        {
            Social.ReportProgress(id, 100.0f, (bool success) =>
            {
                if (success)
                {
                    print("Получено достижение: " + id);
                }
            });
        }
    }

    public void HideMenuLoseMenu()
    {
        LoseMenu.SetActive(false);
    }

    void MenuShow(bool win)
    {

        // finally makes the UI switch run even if enabling the blur throws, but the exception
        // still propagates to the caller afterwards.
        try
        {
            //blur effect
            blur.enabled = true;
        }

        finally
        {
            InGameUI(false);

            if (win == true)
            {
                //rotation cam
                CubeRotator crotator = MainCam.AddComponent<CubeRotator>();
                crotator.speed = 1;

                //sfx tap
                if (AudioMenu.isPlaying == false)
                {
                    AudioMenu.Play();
                }
                WinMenu.SetActive(true);

                //GPGS
                if (Social.localUser.authenticated == true)
                {
                    // Achievements are tied to build indexes 1, 5, 10 and 15.
                    if (Application.loadedLevel == 1)
                    {
                        GetTheAchiv(atchiveFirstOne);
                    }

                    else if (Application.loadedLevel == 5)
                    {
                        GetTheAchiv(atchiveComplete5Level);
                    }
                    else if (Application.loadedLevel == 10)
                    {
                        GetTheAchiv(atchiveComplete10Levels);
                    }

                    else if (Application.loadedLevel == 15)
                    {
                        GetTheAchiv(atchiveComplete15Levels);
                    }
                }

            }

            else
            {
                LoseMenu.SetActive(true);

                // Found again here because the lose menu has just been activated. The button can
                // be pressed only when an ad is ready.
                RewindButton = GameObject.FindGameObjectWithTag("RewindButton");
                if (Advertisement.IsReady() == true)
                {
                    RewindButton.GetComponent<Button>().interactable = true;
                }
                else
                {
                    RewindButton.GetComponent<Button>().interactable = false;
                }
            }
        }
    }

    public void LoseEvent()
    {
        // Freezes scaled time and physics. ResumeButton, LoseNextLevelButton and the win menu buttons set it back to 1.
        Time.timeScale = 0;

        MenuShow(false);

        Debug.Log("LOSE");
    }

    public void InGameUI(bool ActivateInGameUI)
    {
        // Covers only the objects that were active and tagged InGameUI when Awake ran.
        foreach(GameObject g in InGameUIObjects)
        {
            g.SetActive(ActivateInGameUI);
        }
    }


    //LoseMenu
    public void LoseNextLevelButton()
    {
        // Advances to the next build index without touching the ad counter.
        Debug.Log("Try to load nextLevel " + nextLevel + " - " + (Application.loadedLevel + 1));
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public void PauseButton()
    {
        Time.timeScale = 0;
        PauseMenu.SetActive(true);
    }

    public void ResumeButton()
    {

        // Restores time before looking up the menu.
        Time.timeScale = 1;

        PauseMenu = GameObject.FindGameObjectWithTag("PauseMenu");

        if (PauseMenu.activeSelf == true)
        {
            PauseMenu.SetActive(false);

        }
    }

    /// <summary>
    /// Ad pacing threshold. A missing counter is seeded at AdCount, so the first call shows an ad
    /// if one is ready. After an ad the counter restarts at 0, and with AdCount 3 it goes 0→1, 1→2,
    /// 2→3, so the ad comes on the fourth call. If the counter is at the threshold but no ad is
    /// ready, it stays there and the ad is tried again next time.
    /// </summary>
    public int AdCount = 3;
    public void WinNextLevelButton()
    {
        //AD 
        if (PlayerPrefs.HasKey("ADcount")) { }
        else { PlayerPrefs.SetInt("ADcount", AdCount); }

        if (PlayerPrefs.GetInt("ADcount") >= AdCount)
        {
            if (Advertisement.IsReady())
            {
                //if Unity Ads is ready to show an ad, show it!

                Advertisement.Show();
                PlayerPrefs.SetInt("ADcount", 0);
            }
        }
        else
        {
            PlayerPrefs.SetInt("ADcount", PlayerPrefs.GetInt("ADcount") + 1);
        }
        Debug.Log("AD Count: " + AdCount);

        //end AD 

        Debug.Log("Try to load nextLevel " + nextLevel + " - " + (Application.loadedLevel + 1));
        
        Debug.Log("AD Count: " + AdCount);

        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public void WinRestartButton()
    {
        
        // A restart also advances the counter, which brings the next ad sooner.
        PlayerPrefs.SetInt("ADcount", PlayerPrefs.GetInt("ADcount") + 1);
        

        // The scene loads once this frame ends, so the lines below still run.
        Application.LoadLevel(Application.loadedLevel);
        Time.timeScale = 1;


        //GPGS
        GetTheAchiv(atchiveTryAgain);

        
    }

    public void WinMainMenuButton()
    {
        Application.LoadLevel(0);
        Time.timeScale = 1;
    }

    void Start()
    {
        AudioMenu = GetComponent<AudioSource>();

        // Replaces the inspector references. The stars are found before the win menu is hidden
        // below, because objects that are inactive are not found by tag.
        star1 = GameObject.FindGameObjectWithTag("Star1");
        star2 = GameObject.FindGameObjectWithTag("Star2");
        star3 = GameObject.FindGameObjectWithTag("Star3");

        if (WinMenu.activeSelf == true)
        {
            WinMenu.SetActive(false);
        }
        if (LoseMenu.activeSelf == true)
        { 
        LoseMenu.SetActive(false);
        }
        if (PauseMenu.activeSelf == true)
        { 
        PauseMenu.SetActive(false);
        }

        

        // In this class both values are used only in the debug logs.
        ThisLVL = Application.loadedLevel;
        nextLevel = Application.loadedLevel + 1;

        Debug.Log("ThisLVL is " + ThisLVL + " Next level is " + nextLevel);
    }

    /// <summary>
    /// Awake runs before Start hides the menus, and FindGameObjectWithTag finds only active
    /// objects, so every tagged menu has to start active in the scene.
    /// </summary>
    void Awake()
    {
        RewindButton = GameObject.FindGameObjectWithTag("RewindButton");
        PauseMenu = GameObject.FindGameObjectWithTag("PauseMenu");
        WinMenu = GameObject.FindGameObjectWithTag("WinMenu");
        LoseMenu = GameObject.FindGameObjectWithTag("LoseMenu");
        InGameUIObjects = GameObject.FindGameObjectsWithTag("InGameUI");


        Player = GameObject.FindGameObjectWithTag("Player");
        MainCam = GameObject.FindGameObjectWithTag("MainCamera");
        blur = MainCam.GetComponent<BlurOptimized>();

    }
}
