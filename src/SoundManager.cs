/*
 * Keeps one ambient loop playing on its AudioSource and exposes itself through the static sound
 * set in Awake. Start plays clips[soundIndex], and UpdateSound, run as a coroutine, fades to
 * another clip index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    public static SoundManager sound;
    public List<AudioClip> clips = new List<AudioClip>();
    public int soundIndex;
    public float fadeTime = 0.5f;
    private AudioSource audioSource;

    private void Awake()
    {
        sound = this;
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        //PLAYS THE LEVEL'S AMBIENT SOUND
        audioSource.clip = clips[soundIndex];
        audioSource.Play();
    }

    public IEnumerator UpdateSound(int clipIndex)
    {
        //FADES OUT, SWITCHES TO THE AREA'S SOUND AND FADES BACK IN
        if (clipIndex == soundIndex)
        {
            yield break;
        }
        // Each frame lowers the volume by deltaTime/fadeTime: with fadeTime 0.5 at 60 frames a
        // second, each step is about 0.033 and the fade lasts about 30 frames.
        for (float volume = 1; volume > 0; volume -= Time.deltaTime / fadeTime)
        {
            audioSource.volume = volume;
            yield return null;
        }
        audioSource.clip = clips[clipIndex];
        soundIndex = clipIndex;
        audioSource.Play();
        for (float volume = 0; volume < 1; volume += Time.deltaTime / fadeTime)
        {
            audioSource.volume = volume;
            yield return null;
        }
        // Set to exactly 1, because the loop stops on its last step without reaching it.
        audioSource.volume = 1;
    }
}
