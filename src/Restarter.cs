using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Restarter : MonoBehaviour
{
    public GameObject WLobj;//*для обработки событий в проигрыше или выигрыше уровня и вызова окончаний игры
    int restart;// номер уровня для рестарта

    bool RewindActive;//переменная проверки активности перемотки

    Rewinding[] rews;

    int triggerCounerEnter;
    int triggerCounerExit;


    // Use this for initialization
    void Start()
    {
        WLobj = GameObject.Find("wlManger");// ищем UI
        restart = Application.loadedLevel;
        // This tag is what SoundCubeEffects checks to decide which hit sound to play.
        gameObject.tag = "MutePlayerFX";

    }

    void OnTriggerEnter(Collider other)
    {
        triggerCounerEnter+=1;
        Debug.Log("Reset trigger EVENT!! trigger Counter Enter= "+ triggerCounerEnter);
        // RewindActive blocks a second loss while a rewind is running. The next Player entry or
        // exit clears it, so a later entry counts again.
        if (RewindActive != true)//если перемотка не активна
        {

            if (other.gameObject.CompareTag("Player"))
            {
                RewindActive = true;

                Lose();

                // Player physics are frozen here; Rewinding turns them back on when the rewind
                // ends.
                other.gameObject.GetComponent<Rigidbody>().isKinematic = true;

                //останавливаем запись у всех перематываемых объектов
                rews = FindObjectsOfType<Rewinding>();
                // Recording stops on every Rewinding object, so their buffers keep the last
                // seconds before the loss for the rewind.
                foreach (Rewinding rew in rews)
                {
                    rew.GetComponent<Rewinding>().stopRecord = true;
                }
            }
        }
        else if (RewindActive == true)//если перемотка активна, то отключить и после обработать включить если есть вторая перемотка
        {
            if (other.gameObject.CompareTag("Player"))
            {
                RewindActive = false;
            }
        }

        // Both counters are reset at the end of each event, so the logged count is always 1.
        triggerCounerEnter = 0;
    }

       void OnTriggerExit(Collider other)
    {
        triggerCounerExit+=1;
        Debug.Log("Reset trigger EVENT!! trigger Counter Exit= "+ triggerCounerExit);
        if (RewindActive == true)//если перемотка активна, то отключить и после обработать включить если есть вторая перемотка
        {
            if (other.gameObject.CompareTag("Player"))
            {
                RewindActive = false;
            }
        }
        triggerCounerExit = 0;
    }

    IEnumerator WaitForRewind()//вызов корутины для задержки  бесконечного цикла
    {
        yield return new WaitForSeconds(1);
        RewindActive = false;
    }

    void Lose()//вызов ф-ии проигрыша из другого скрипта
    {

        WinLoseManager WLScript = WLobj.GetComponent<WinLoseManager>();//получить компонент
        WLScript.LoseEvent();
    }

}
