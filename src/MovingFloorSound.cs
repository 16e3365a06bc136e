/*
 * Plays the attached AudioSource while the object's position or rotation differs from the previous
 * frame, and pauses it on frames where both stay unchanged.
 */
using UnityEngine;

public class MovingFloorSound : MonoBehaviour
{
    private Vector3 PreivousPosition;
    private AudioSource audio;
    private Quaternion rotation;
    void Start()
    {
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // The stored rotation starts as an all-zero quaternion, so the first frame always counts
        // as movement.
        if (PreivousPosition != transform.position || rotation != transform.rotation)
        {
            if (!audio.isPlaying) audio.Play();
        }
        else
        {
            audio.Pause();
        }
        PreivousPosition = transform.position;
        rotation = transform.rotation;
    }

}
