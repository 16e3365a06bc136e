using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;
using GooglePlayGames.BasicApi;

public class Portal : MonoBehaviour
{
    GameObject inGameStar1,inGameStar2,inGameStar3;
    [Space]
    public GameObject WLobj;//* Передать завершение уровня

    [HideInInspector]//* время начисления очков
    public float scoreBoard;

    //Время на прохождение уровня для получения трех звезд
    public float TimeStar3;
    public float TimeStar2;

        // переменная для отображения выбранного времени
    public GameObject TimerText;
    private Text textComponent;

    int nextLevel;//* следующий уровень
    float timer;
    private float timeResults; // результат таймера в игре

    bool Authenticated;

    int score = 1;// score переменная для задания количества звезд премии за уровень

    // Use this for initialization
    void Start()
    {
        // The sum of both thresholds is the two-star deadline: TimeStar3 = 20 and TimeStar2 = 10
        // give 30 seconds.
        timer = TimeStar2 + TimeStar3;//ВРЕМЕННОЕ ОГРАНИЧЕНИЕ ДЛЯ 2*ЗВЕЗД
        nextLevel = Application.loadedLevel + 1;
        timeResults = 0;

        inGameStar1 = GameObject.FindGameObjectWithTag("inGameStar1");
        inGameStar2 = GameObject.FindGameObjectWithTag("inGameStar2");
        inGameStar3 = GameObject.FindGameObjectWithTag("inGameStar3");

        TimerText = GameObject.Find("TimeText");

        
            textComponent = TimerText.GetComponent<Text>();
         

        StartCoroutine(Countdown());//* вызов корутины для работы таймера
    }

    //Таймер который отсчитывает время в игре
    void Update()
    {
        timeResults += Time.deltaTime;

    }

    //Корутина для работы таймера
    IEnumerator Countdown()
    {
        // Rounded to whole seconds before formatting, so 65.4 s shows as 00:01:05.
        TimeSpan result = TimeSpan.FromSeconds(Mathf.Round(timeResults));
        textComponent.text = result.ToString();

        if (timeResults < TimeStar3)
        {

        }
        else if (timeResults < (TimeStar2 + TimeStar3))
        {
            inGameStar3.SetActive(false);
        }
        else if (timeResults > (TimeStar2 + TimeStar3))
        {
            inGameStar2.SetActive(false);
        }
        yield return new WaitForSeconds(0.5f); //интервал отражения времени в интерфейсе
        // The coroutine restarts itself, so the display and stars refresh every 0.5 s for as long
        // as this object is alive.
        StartCoroutine(Countdown());
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            // The player is frozen so it stops moving while the win screen is shown.
            other.gameObject.GetComponent<Rigidbody>().isKinematic = true;

            Debug.Log("Collision event. Try to run func");


            //проверка времени за которое пройден уровень, если меньше чем TimeStar3 получит премиальные очки
            if (timeResults < TimeStar3)
            {
                // Bonus grows with the seconds saved and the level index: TimeStar3 = 20, time 15,
                // level 2 gives 20 + 5*2*10 = 120 points.
                scoreBoard = Mathf.Round((TimeStar3 + (( TimeStar3 - timeResults ) * Application.loadedLevel *10)));
                score = 3;
            }


            /* если время выполнения больше чем TimeStar3 но меньше TimeStar2 + TimeStar3, то 2 звезды*/
            else if (timeResults < (TimeStar2 + TimeStar3))
            {
                // Multiplication binds before subtraction, so only the overtime is scaled:
                // TimeStar3 = 20, time 22, level 2 gives 20 - 2*20 = -20, which is then raised to
                // level*10 = 20.
                scoreBoard = Mathf.Round((TimeStar3 - ((timeResults - TimeStar3)) * Application.loadedLevel * 10));
                if (scoreBoard < 0) {
                    scoreBoard = Application.loadedLevel*10;
                }
                score = 2;
            }
            //если когда не вошел ни в какие тайминги
            else if (timeResults > (TimeStar2 + TimeStar3))
            {
                // Same formula as the two-star case, but a negative result is floored at 0 instead
                // of level*10.
                scoreBoard = Mathf.Round((TimeStar3 - ((timeResults - TimeStar3)) * Application.loadedLevel *10));
                if (scoreBoard < 0)
                {
                    scoreBoard = 0f;
                }
                score = 1;
            }

            if (Social.localUser.authenticated)
            {
                GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(GPGSIds.leaderboard_best_players, LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (LeaderboardScoreData lbsd) =>
                {
                    // A player with no leaderboard entry counts as 0. Each win reports the
                    // previous best plus this level's points, so the leaderboard value keeps
                    // growing across levels.
                    long bestScore = lbsd.PlayerScore != null ? lbsd.PlayerScore.value : 0;
                    long totalScore = bestScore+(long)scoreBoard;
                    Social.ReportScore(totalScore, GPGSIds.leaderboard_best_players, (bool success) =>
                    {
                        print("Счет добавлен на сервер");
                    });
                });
            }

            // Stars for this level are stored under "level{n}_score", and the next scene index is
            // unlocked under "level{n+1}".
            PlayerPrefs.SetInt("level" + Application.loadedLevel + "_score", score);
            PlayerPrefs.SetInt("level" + (Application.loadedLevel + 1), 1);

            WinStatement(score, timeResults, scoreBoard);
        }
    }

    public void BackToMenu()
    {
        Application.LoadLevel(0);
    }

    void WinStatement(int _score, float timeResult, float _scoreBoard)
    {
        //сохраняем переданный счет
        WinLoseManager WLScript = WLobj.GetComponent<WinLoseManager>();//получить компонент
        WLScript.WinEvent(_score, timeResult, _scoreBoard);//отправить его на обработку

    }
    
}
