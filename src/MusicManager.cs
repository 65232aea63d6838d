/*
 * Plays random music tracks back to back from one persistent instance. Awake keeps the first
 * instance and destroys duplicates. Start picks a track if the list has any, and each pick starts
 * a coroutine that waits out the clip and then picks again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager music;
    public List<AudioClip> tracks = new List<AudioClip>();
    private AudioSource audioSource;

    private void Awake()
    {
        //CHECKS FOR DUPLICATES
        if (music == null)
        {
            music = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (music != this)
        {
            Destroy(gameObject);
        }

        audioSource = gameObject.GetComponent<AudioSource>();
    }

    private void Start()
    {
        //SETS UP MUSIC
        if (tracks.Count > 0)
        {
            ChooseSong();
        }
    }

    private void Update()
    {
    }

    private void ChooseSong()
    {
        //PLAYS RANDOM AUDIO CLIP
        audioSource.clip = tracks[Random.Range(0, tracks.Count)];
        audioSource.Play();
        StartCoroutine(Song());
    }

    private IEnumerator Song()
    {
        //SONG IS OVER, SO CHOOSE A NEW ONE
        yield return new WaitForSecondsRealtime(audioSource.clip.length);
        ChooseSong();
    }

}
