/*
 * Drives the main menu: it switches between the play, main and settings panels, stores the input
 * mode and sound switches in PlayerPrefs, sets AudioMixer levels, and opens the Google Play Games
 * achievement and leaderboard screens. "input" is 1 for joystick and 0 for gyroscope. Start
 * defaults it to 1, syncs the toggles, and on devices without a gyroscope forces joystick and
 * locks both toggles. "sfxVol" and "musicVol" hold 1 for on and 0 for off. Mixer levels change
 * only through sfxlvl and musiclvl, not in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;
using GooglePlayGames;

public class MenuManager : MonoBehaviour
{
    public GameObject PlayPanel, MainMenu, SettingsPanel, InputRadioButtons;
    public AudioMixer masterMixer = null;

    public Toggle musicCheck, sfxCheck;

    public Toggle gyroscope;
    public Toggle joystick;

    public void GyroscopeC()
    { 
        // Without a gyroscope the choice falls back to joystick (1), so an unsupported mode is
        // never stored.
        if (SystemInfo.supportsGyroscope == true)
        {
            PlayerPrefs.SetInt("input", 0);
        }

        else
        {
            PlayerPrefs.SetInt("input", 1);
        }
        PlayerPrefs.Save();

    }

    public void JoysticC()
    {
        PlayerPrefs.SetInt("input", 1);
        PlayerPrefs.Save();
    }

    public void InputSettings()
    {
        // The default of 1 matches the value Start seeds. Only the matching toggle is switched on,
        // and the other is left as it is.
        if (PlayerPrefs.GetInt("input", 1) == 1)
        {
            joystick.isOn = true;
        }
        else
        {
            gyroscope.isOn = true;
        }
    }

    void Start()
    {
        

        if (!PlayerPrefs.HasKey("input"))
        {
            PlayerPrefs.SetInt("input", 1);
        }
        InputSettings();

        // Runs after InputSettings so it overrides whatever mode was restored.
        if (SystemInfo.supportsGyroscope == false) 
        {
            PlayerPrefs.SetInt("input", 1);
            gyroscope.isOn = false;
            gyroscope.interactable = false;
            joystick.interactable = false;
            joystick.isOn = true;
            
        }

        //soung
        if (!PlayerPrefs.HasKey("sfxVol"))
        {
            // On first run the key is seeded and the toggle keeps its scene default.
            PlayerPrefs.SetInt("sfxVol", 1);
        }
        else
        {
            if (PlayerPrefs.GetInt("sfxVol") == 0)
            {
                sfxCheck.isOn = false;
            }
            else { sfxCheck.isOn = true; }
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("musicVol"))
        {
            PlayerPrefs.SetInt("musicVol", 1);
        }
        else
        {
            if (PlayerPrefs.GetInt("musicVol") == 0)
            {
                musicCheck.isOn = false;
            }
            else { musicCheck.isOn = true; }
            PlayerPrefs.Save();
        }

        PlayerPrefs.Save();

        
    }

    public void sfxlvl(bool sfxlvl)
    {
        if (sfxlvl == true)
        {
            // Mixer values are in decibels, and -80 is the mixer's floor, used as silence. Each
            // name must be an exposed parameter of masterMixer.
            masterMixer.SetFloat("sfxVol", 0f);
            masterMixer.SetFloat("playerVol", -1f);
            PlayerPrefs.SetInt("sfxVol", 1);
            PlayerPrefs.Save();
        }
        else if (sfxlvl == false)
        {
            masterMixer.SetFloat("sfxVol", -80f);
            masterMixer.SetFloat("playerVol", -80f);
            PlayerPrefs.SetInt("sfxVol", 0);
            PlayerPrefs.Save();
        }
    }

    public void musiclvl(bool musiclvl)
    {
        // Stays 1 unless the off branch runs, so the stored value is always 0 or 1.
        int j = 1;

        if (musiclvl == true)
        {
            masterMixer.SetFloat("musicVol", -20f);
            j = 1;
        }

        else if (musiclvl == false)
        {
            masterMixer.SetFloat("musicVol", -80f);
            j = 0;
        }

        PlayerPrefs.SetInt("musicVol", j);
        PlayerPrefs.Save();

    }


    //achievements
    void GetTheAchiv(string id)
    {
        // Progress 100 unlocks the achievement, and the callback only logs when the report
        // succeeds.
        Social.ReportProgress(id, 100.0f, (bool success) =>
        {
            if (success)
            {
                print("Получено достижение: " + id);

            }
        });
    }

        //PressButton
        public void LoadLevel(int level)
    {
        // Hides this object and every panel before loading the scene by build index.
        gameObject.SetActive(false);
        PlayPanel.SetActive(false);
        MainMenu.SetActive(false);
        InputRadioButtons.SetActive(false);
        SettingsPanel.SetActive(false);
        
        Application.LoadLevel(level);
    }

    public void Exit()
    {
        // Signs out of Play Games before quitting.
        PlayGamesPlatform.Instance.SignOut();
        Application.Quit();
    }

    public void SettingsMenu()
    {
        PlayPanel.SetActive(false);
        MainMenu.SetActive(false);
        InputRadioButtons.SetActive(false);
        SettingsPanel.SetActive(true);
        
    }

    public void BackButton()
    {
        PlayPanel.SetActive(false);
        MainMenu.SetActive(true);
        InputRadioButtons.SetActive(true);
        SettingsPanel.SetActive(false);
    }

    public void PlayMenu()
    {
        MainMenu.SetActive(false);
        InputRadioButtons.SetActive(false);
        SettingsPanel.SetActive(false);
        PlayPanel.SetActive(true);
    }

    public void achiveButn()
    {
        Social.ShowAchievementsUI();
    }

    public void LeaderBoardButn()
    {
        // Opens the generic social leaderboard view and then the Play Games view for the
        // best-players board.
        Social.ShowLeaderboardUI();
        PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_best_players);
    }
}
