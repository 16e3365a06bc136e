using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DigitalRuby.PyroParticles;

using UnityStandardAssets.ImageEffects;//эффекты камеры
using UnityEngine.Advertisements;


public class Rewinding : MonoBehaviour
{
    #region Public properties
    // какое количество времени сохраняется в перемотке
    public float recordTime = 5f;
    public GameObject RewindButton;
    [HideInInspector]
    public int RewCount = 3;

    [HideInInspector]
    public bool stopRecord;

    #endregion

    #region Private and other
    bool IsRewinding;

    WinLoseManager WinLoseScript;

    List<PointInTime> pointsInTime;
    Rigidbody rb;


    public GameObject LoseMenu;

    BlurOptimized blur;
    CubeRotator rotator;

    GameObject MainCam;
    public GameObject RewindIndicatoroff;
    [HideInInspector]
    public Rewinding[] rewindObjects;

    bool ActivateInGameUI = true;

    bool HasRB;//есть ли Rigidbody у объекта

    string adsGameID;

    bool TestMode;


    //Переменная определяет можно ли считать что реклама была просмотренна
    private bool adFinished = true;


    #endregion


    public void ADresult(ShowResult result)
    {
        // Every result, including Failed and Skipped, sets adFinished to true.
        switch (result)
        {
            case ShowResult.Finished:
                adFinished = true;
                Debug.Log("adFinished");

                break;
            case ShowResult.Failed:
                Debug.Log("AD False");
                adFinished = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("Skiped");
                adFinished = true;
                break;
            default:
                adFinished = true;
                break;
        }
    }

    #region Basic methods

    #region Методы перемотки


    // функция перемотки
    public void PrepareRewind()
    {
        //проверка готовности рекламы
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = ADresult });

            if (adFinished)
            {
                MainCam = GameObject.FindGameObjectWithTag("MainCamera");
                RewindButton.GetComponent<Button>().interactable = true;

                MainCam.GetComponent<BlurOptimized>().enabled = false;
                Destroy(MainCam.GetComponent<CubeRotator>());
                MainCam.GetComponent<NoiseAndGrain>().enabled = true;

                WinLoseManager WLScript = GameObject.Find("wlManger").GetComponent<WinLoseManager>();

                WLScript.InGameUI(ActivateInGameUI);

                RewindIndicatoroff.SetActive(false);
                WLScript.HideMenuLoseMenu();
                WLScript.PauseButton();


                // Перематываем каждый из объектов с компонентом Rewinding
                rewindObjects = FindObjectsOfType<Rewinding>();
                // Each object rewinds on its own and calls StopRewind when its own list runs out,
                // so objects may finish at different steps.
                foreach (var rewindObject in rewindObjects)
                {
                    rewindObject.GetComponent<Rewinding>().StartRewind();
                }

                Debug.Log("Rew objects Count: " + rewindObjects.Length);

            }
            else
            {
                Debug.Log("AD NOT FINISHED!");
            }
        }

        else if (!Advertisement.IsReady())
        {
            Debug.Log(" Advertisement Is not Ready!!!");

            RewindButton.GetComponent<Button>().interactable = false;

            //если реклама по какойто причине не готова, то выполняем повторную попытку инициализиции её в конце

            Advertisement.Initialize(adsGameID);
        }
    }

    void Awake()
    {

    }



    IEnumerator WaitForAd()
    {
        while (Advertisement.isShowing)
        {
            yield return null;
        }
    }

    // Запускаем перемотку
    public void StartRewind()
    {
        string id = GPGSIds.achievement_time_shift;
        WinLoseScript.GetTheAchiv(id);
        if (HasRB == true)
        {
            // Kinematic so that physics does not fight the positions set by Rewind. StopRewind
            // turns it off again only for objects that have a Rigidbody.
            rb.isKinematic = true;
        }
        IsRewinding = true;
    }

    // Остановить перемотку
    public void StopRewind()
    {
        

        //обнуляем клику, чтобы можно было перемоать бесконечном
        adFinished = false;

        IsRewinding = false;

        if (HasRB == true)
        {
            rb.isKinematic = false;
        }

        MainCam.GetComponent<NoiseAndGrain>().enabled = false;

        // Recording resumes after the rewind, refilling the list from empty.
        stopRecord = false;
        Advertisement.Initialize(adsGameID);
    }
    #endregion

    /// <summary>
    /// Each physics step either replays one sample or records one; nothing is recorded while
    /// stopRecord is set.
    /// </summary>
    void FixedUpdate()
    {
        // Если мы перематываем - то продолжать перемотку, если еще нет - записывать
        if (IsRewinding)
        {
            Rewind();
        }
        else if (!stopRecord) RecordRewind();
    }

    // Запись и перемотка
    void Rewind()
    {
        // Считываем информацио о позиции и повороте в определенный момент времени
        if (pointsInTime.Count > 0)
        {
            // The newest sample is at index 0, so the rewind plays positions back from newest to
            // oldest, one per physics step.
            PointInTime pointOfTime = pointsInTime[0];
            transform.position = pointOfTime.position;
            transform.rotation = pointOfTime.rotation;
            pointsInTime.RemoveAt(0);
        }
        // Если кончились записи позиций и поворотов, то перемотка закончилась
        else
        {
            StopRewind();
        }
    }

    void RecordRewind()
    {
        // Если мы записали переменных больше чем нам нужно, тогда мы безопастно уничтожаем последнее значение в листе
        if (pointsInTime.Count > Mathf.Round(recordTime / Time.fixedDeltaTime))
        {
            pointsInTime.RemoveAt(pointsInTime.Count - 1);
        }

        // Записываем позицию и поворот
        pointsInTime.Insert(0, new PointInTime(transform.position, transform.rotation));
    }

    #endregion

    void Start()
    {
        adsGameID = "YOUR_UNITY_ADS_GAME_ID";
        Advertisement.Initialize(adsGameID);

        LoseMenu = GameObject.FindGameObjectWithTag("LoseMenu");

        if (gameObject.GetComponent<Rigidbody>() != null) //если есть рб
        {
            HasRB = true;
        }


        RewindIndicatoroff = GameObject.Find("RewindIndicatoroff");


        MainCam = GameObject.FindGameObjectWithTag("MainCamera");


        pointsInTime = new List<PointInTime>();
        rb = GetComponent<Rigidbody>();

        WinLoseScript = GameObject.Find("wlManger").GetComponent<WinLoseManager>();

    }

}
