using UnityEngine;
using UnityEngine.UI;

public class gpsManager : MonoBehaviour
{
    static gpsManager _instance;

    const string atchiveTimeShift = "ACHIEVEMENT_TIME_SHIFT_ID";//Достижение "А следующий раз мотать не надо" - что-то сделал а потом перемотал
    const string atchiveFirstOne = "ACHIEVEMENT_FIRST_ONE_ID";//Достижени "Первый есть": пройти первый уровень
    const string atchiveGot3 = "ACHIEVEMENT_GOT_3_ID";//Достижение : получил 3 звезды
    const string atchiveTryAgain = "ACHIEVEMENT_TRY_AGAIN_ID";//Попробуй снова

    const string atchiveComplete5Level = "ACHIEVEMENT_COMPLETE_5_LEVELS_ID";//выполни 5 уровень
    const string atchiveComplete10Levels = "ACHIEVEMENT_COMPLETE_10_LEVELS_ID";
    const string atchiveComplete15Levels = "ACHIEVEMENT_COMPLETE_15_LEVELS_ID";

    const string atchiveJump = "ACHIEVEMENT_JUMP_ID";//Достижение за прыжок
    const string atchiveBuyNextlevel = "ACHIEVEMENT_BUY_NEXT_LEVEL_ID"; // Достижение "Не теряет времени зря" - докупил 1 уровень



    public static gpsManager Instance
    {
        get
        {
            // Found on first access and cached. The result is null if the scene has no gpsManager.
            if (_instance == null)
            {
                _instance = FindObjectOfType<gpsManager>();
            }
            return _instance;
        }
    }
   

    void SignIn()//вход в гугл аккаунт
    {
        if (!Social.localUser.authenticated)
        {
            // The callback only logs the result; a failed sign-in is not retried here.
            Social.localUser.Authenticate((bool succsess) =>
            {
                if (succsess)
                {
                    print("Удачно вошел В Google play services");
                }
                else
                {
                    print("!!Не удачно вошел В Google play services");
                }
            }
                );
        }
       
    }

    public void SignOut()//запустить в методе обработки кнопки выхода из аккаунта
    {
        // Clears the stored session, so the automatic sign-in on the next launch does not happen.
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();//GPS SDK изначально настроен на сохранение session token и автоматический вход пользователя при запуске игры.
    }

    void Start()
    {

        //обязательная вставка для подключения к сервисам гугл
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();//обязательная вставка 
        // The configuration must be set before Activate. Activate routes the Social API to Play
        // Games, which SignIn then relies on.
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);//Проинициализировать плей ГЕймс
        GooglePlayGames.PlayGamesPlatform.Activate();//

        SignIn();//метод для входа в аккаунт гугл
    }

    void Awake()
    {
        // Kept across scene loads, so the Play Games setup in Start runs only once for this
        // object.
        DontDestroyOnLoad(gameObject);
    }


}
