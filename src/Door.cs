/*
 * A door that the player tries to open through Open. It registers itself with GameManager.control
 * in Start so that Save can later append its state (sibling index, id and flags) to the shared
 * doors list. Open picks one of three outcomes and plays the matching sound. A disabled door plays
 * sounds[2]. A locked door with no matching key plays sounds[1]. Otherwise the door opens,
 * spending a key if it was locked.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Door : MonoBehaviour
{
    AudioSource audioSource;
    
    public GameObject dark;
    public List<Sprite> sprites;

    public bool disabled, locked, special, open;
    public int id;

    DoorData data = new DoorData();

    public List<AudioClip> sounds;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // The dark overlay is turned on when the door wakes up, and only a successful Open turns
        // it off.
        dark.SetActive(true);
    }

    private void Start()
    {
        // This runs in Start rather than Awake, so GameManager.control has to exist by then.
        GameManager.control.doors.Add(this);
    }

    public void Save()
    {
        data.index = transform.GetSiblingIndex();
        data.id = id;
        data.disabled = disabled;
        data.locked = locked;
        data.special = special;
        data.open = open;

        GameManager.control.lists.doors.Add(data);
    }

    public void Open()
    {
        if(disabled == false)
        { 
            // A normal locked door needs keys, and a special one needs specialKeys. For example, a
            // door that is locked but not special opens with keys = 1 and leaves keys at 0.
            if(locked == false || (GameManager.control.keys > 0 && special == false) || (GameManager.control.specialKeys > 0 && special == true))
            {
                open = true;
                if(locked == true) {
                    if(special == true) 
                    { 
                        GameManager.control.specialKeys --;
                        // The save happens right away, so the spent key is recorded.
                        GameManager.control.Save();
                    }
                    else
                    {
                        GameManager.control.keys --;
                        GameManager.control.Save();
                    }
                }
                audioSource.clip = sounds[0];
                audioSource.pitch = Random.Range(0.8f, 1.2f);
                audioSource.Play();
                // Turning off the colliders lets things pass through the open doorway. Moving to
                // the Background sorting layer and using sprites[2] draws the door behind other
                // objects, so sprites needs at least three entries.
                foreach (Collider2D collider in GetComponents<Collider2D>())
                {
                    collider.enabled = false;
                }
                dark.SetActive(false);
                GetComponent<SpriteRenderer>().sortingLayerName = "Background";
                GetComponent<SpriteRenderer>().sprite = sprites[2]; 
            }
            else if(locked == true)
            {
                audioSource.clip = sounds[1];
                audioSource.pitch = Random.Range(0.9f, 1.1f);
                audioSource.Play();
            }
        }
        else 
        {
            audioSource.clip = sounds[2];
            audioSource.pitch = Random.Range(0.9f, 1.1f);
            audioSource.Play();
        }
    }
}
