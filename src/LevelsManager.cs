/*
 * Builds a level-select list at Start: for each entry in Level_List it creates a button from the
 * goButton prefab under Spacer, takes its label, unlock state and star display from PlayerPrefs,
 * and makes a click load the scene named by that label. The unlock key is "level" plus the label,
 * where 1 means unlocked, and the star key adds "_score". Once the list is built, SaveAll writes
 * the unlock keys from the buttons, but only when "level1" has never been saved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelsManager : MonoBehaviour
{
  

    [System.Serializable]


    public class level
    {
        public string leveltext;
        public int UnLocked;
        public bool IsIncorecteble = true;
    }

    //UI
    public GameObject goButton;
    public Transform Spacer;

    public List<level> Level_List;


    void FillList()
    {
        foreach (level s in Level_List)
        {
            GameObject go = Instantiate(goButton);
            LevelButton buttonSettings = go.GetComponent<LevelButton>();
            buttonSettings.LevelText.text = s.leveltext;

            // GetInt returns 0 for a missing key, so only a saved 1 overrides the inspector
            // values; for example, label "3" reads key "level3".
            if (PlayerPrefs.GetInt("level" + buttonSettings.LevelText.text) == 1)
            {
                s.UnLocked = 1;
                s.IsIncorecteble = true;
            }

            buttonSettings.unlocked = s.UnLocked;

            buttonSettings.GetComponent<Button>().interactable = s.IsIncorecteble;

            // buttonSettings is declared inside the loop, so each lambda captures its own button
            // and loads that button's label at click time.
            buttonSettings.GetComponent<Button>().onClick.AddListener(() => { LoadLevels(buttonSettings.LevelText.text); });

            //load in list
            if (PlayerPrefs.GetInt("level" + buttonSettings.LevelText.text + "_score") == 3)
            {
                // Other score values, including 0 or a missing key, leave the stars as the prefab
                // has them.
                buttonSettings.Star3.SetActive(false);
                buttonSettings.Star2.SetActive(false);
                buttonSettings.Star1.SetActive(false);
            }

            else if (PlayerPrefs.GetInt("level" + buttonSettings.LevelText.text + "_score") == 2)
            {
                buttonSettings.Star3.SetActive(true);
                buttonSettings.Star2.SetActive(false);
                buttonSettings.Star1.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("level" + buttonSettings.LevelText.text + "_score") == 1)
            {
                buttonSettings.Star3.SetActive(true);
                buttonSettings.Star2.SetActive(true);
                buttonSettings.Star1.SetActive(false);
            }
            // worldPositionStays false keeps the prefab's local layout relative to Spacer.
            go.transform.SetParent(Spacer, false);
        }


        SaveAll();
    }

    void SaveAll()
    {
        // Stops after the first save, so later runs keep unlocks earned in play instead of
        // resetting them to the inspector values.
        if (PlayerPrefs.HasKey("level1"))
            return;

        // Collects the buttons by the LevelButton tag, so only active objects with that tag are
        // saved.
        GameObject[] levelButtons = GameObject.FindGameObjectsWithTag("LevelButton");

        foreach (GameObject g in levelButtons)
        {
            LevelButton bs = g.GetComponent<LevelButton>();


            PlayerPrefs.SetInt("level" + bs.LevelText.text, bs.unlocked);

        }
    }

    void LoadLevels(string value)
    {
        // The label must match a scene name in the build, because it is passed straight to the
        // loader.
        Application.LoadLevel(value);
    }

    public void BackToMenu()
    {
        Debug.Log("lol");
        Application.LoadLevel(0);

    }

    // Use this for initialization
    void Start()
    {
        FillList();
    }
    void Update()
    {

    }
}
