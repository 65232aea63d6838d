/*
 * Draws the in-game HUD from the values in GameManager.control. Start registers this manager
 * there, and Update redraws the ammo, key and health displays every frame. UpdateItem sets which
 * ammo mode is shown. OpenNote and CloseNote show or hide a note panel, swap the objects in
 * hideOnNoteOpen and pause or resume game time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameGuiManager : MonoBehaviour
{
    public Image health;

    public List<Sprite> noteSprites;
    public List<Sprite> itemSprites;

    public Text ammoText;
    public Text ammoInClipText;
    public Text medkitText;
    public Text keysText;
    public Text specialKeysText;

    public GameObject note;
    public Text noteTitleText;
    public Text noteBodyText;

    public List<GameObject> hideOnNoteOpen;

    public Image item;

    bool medkit;
    bool showAmmo;

    void Start()
    {
        GameManager.control.guiManager = this;
    }

    public void UpdateItem(int id)
    {
        item.color = Color.white;
        item.sprite = itemSprites[id];

        // Item 1 shows ammo and the clip count. Item 2 shows only healAmmo, in the clip slot. Any
        // other id hides both texts.
        if(id == 1) { medkit = false; showAmmo = true; }
        else if(id == 2) { medkit = true; showAmmo = true; }
        else { medkit = false; showAmmo = false; }
    }

    private void UpdateAmmo()
    {
        if(showAmmo)
        {
            if(medkit == false)
            {
                ammoText.text = GameManager.control.ammo.ToString();
                ammoInClipText.text = GameManager.control.ammoInClip.ToString();
            }
            else
            {
                ammoInClipText.text = GameManager.control.healAmmo.ToString();
                ammoText.text = string.Empty;
            }
        }
        else
        {
            ammoInClipText.text = string.Empty;
            ammoText.text = string.Empty;
        }
    }

    private void UpdateKeys()
    {
        keysText.text = "x " + GameManager.control.keys;
        specialKeysText.text = "x " + GameManager.control.specialKeys;
    }

    private void UpdateHealth()
    {
        // Health is on a 0–100 scale. For example, 75 gives a fill of 0.75, green 0.75 and red
        // 0.25, so the bar shifts from green to red as health falls.
        health.fillAmount = GameManager.control.health * 0.01f;
        Color c = health.color;
        c.g = GameManager.control.health * 0.01f;
        c.r = 1 - (GameManager.control.health * 0.01f);
        health.color = c;
    }

    public void OpenNote(string title, string body, int id)
    {
        note.transform.GetChild(0).GetComponent<Image>().sprite = noteSprites[id];
        noteTitleText.text = title;
        noteBodyText.text = body;
        note.SetActive(true);
        for(int i = 0; i < hideOnNoteOpen.Count; i++)
        {
            hideOnNoteOpen[i].SetActive(false);
        }
        Debug.Log("Opened Note");

        // Setting timeScale to 0 freezes anything that depends on scaled time while the note is
        // open.
        Time.timeScale = 0;
    }

    public void CloseNote()
    {
        // timeScale is set back to 1, not to whatever it was before OpenNote.
        Time.timeScale = 1;
        note.SetActive(false);
        for(int i = 0; i < hideOnNoteOpen.Count; i++)
        {
            hideOnNoteOpen[i].SetActive(true);
        }
        Debug.Log("Closed Note");

    }

    // Update is called once per frame
    void Update()
    {
        // This keeps running while timeScale is 0, so the HUD stays current behind an open note.
        UpdateAmmo();
        UpdateKeys();
        UpdateHealth();
    }
}
