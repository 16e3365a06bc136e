using UnityEngine;

public class SoundCubeEffects : MonoBehaviour {

    PlayerController player;// переменная определяет скрипт

    //переменные для звуков
    [Space]
    public AudioClip HitWall;
    public AudioClip HitFloor;

    [Space]
    //определитель правда ли что был сбит с земли
    bool detectedDrop;

    [Header("If true - will detect only wals. If false will detect only drop to ground")]
    public bool DetectWals = true;//Переменная задает задачу: отбивания или сбивания с земли игрока (true - отбивание от стен, false - сбивание игрока с пола)
    [Header("Pith Randomizer")]//вместо хедер можно спейс, но тут хедер компексней и позвоолляет вводить подсказки
    public bool RandomForWall = true;// в случае true - звуки будут рандомиться в диапазоне ниже, а в случае false - будут проигрываться в базовом питче
    public bool RandomForFloor = true;

    public float pithA = 0.5f;//диапазон рандомизации звуков при ударении о стены
    public float pithB = 1f;

    AudioSource audioHit;// переменная отображает проигрываемый файл

    // Use this for initialization
    void Start() {
        player = GetComponent<PlayerController>();//определить скрипт

        audioHit = GetComponent<AudioSource>();//определить проигрыватель звука


    }


    void OnTriggerEnter(Collider collision)//эта функция выполняется каждый раз когда ударяемый объект это тригер
    {

        // Non-short-circuit "|" evaluates both sides. The block is skipped only when a sound is
        // already playing and the other object is the Player.
        if (audioHit.isPlaying != true | collision.gameObject.CompareTag("Player")!= true)//если не проигрывается звук, нужно для того чтобы повторные срабатывание сдвигало питч 
        {

            // With DetectWals false, the wall sound still plays for any object without the
            // MutePlayerFX tag.
            if ((DetectWals == true) | (collision.gameObject.CompareTag("MutePlayerFX") != true) )//если нужно обрабатывать  отбития от стен, или объект без тега MutePlayerFX
            {
                audioHit.clip = HitWall;//звук для обработки (файл)
                if (RandomForWall == true) {//если рандомайзер включен, то питч рандомится между параметрами ниже
                    audioHit.pitch = PitchRandomizer(pithA, pithB); };
                audioHit.Play();//проигрывание
            }


            //если нужно обрабатывать сбивания игрока, и при этом игрок сбит, или звук не играет, или объект без тега MutePlayerFX
            if ((DetectWals != true) & ((detectedDrop == true) | (audioHit.isPlaying != true) | (collision.gameObject.CompareTag("MutePlayerFX") != true)))
            {
                //проигрывается второй звук (файл)   
                audioHit.clip = HitFloor;//указываем файл для проигрывания
                if (RandomForFloor == true)
                {//если рандомайзер включен, то питч рандомится между параметрами ниже
                    audioHit.pitch = PitchRandomizer(pithA, pithB);
                };
                audioHit.Play();//проигрывание
                // The flag is set again by the next OnCollisionExit, so a drop counts once per
                // contact lost.
                detectedDrop = false;
            }
        }
    }

    public float PitchRandomizer(float pitchA, float pitchB)//рандомизатор питчей (тональности) при звуках отбития, рандом идет от А до В.
    {
        // Float overload: the pitch falls between pitchA and pitchB, 0.5 to 1 by default.
        return Random.RandomRange(pitchA, pitchB);
    }

    void OnCollisionExit(Collision collision)//эта функция определяет сбивание
    {
        
        detectedDrop = true;//присваению true
       
    }



}
