/*
 * Data-only marker pairing an area with an ambient clip index and a mixer snapshot.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundArea : MonoBehaviour
{
    public int clipIndex;
    public AudioMixerSnapshot snapshot;
}
