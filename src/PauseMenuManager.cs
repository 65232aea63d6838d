/*
 * Toggles pause with the Cancel button, freezing time and hiding every object in disableOnPause.
 * Element 5 is treated as an open note: if it was active when pausing, unpausing shows only that
 * element and keeps time stopped. The save and menu buttons go through GameManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class PauseMenuManager : MonoBehaviour
{

    /// <summary>
    /// Each Awake overwrites this field, so the most recently awakened instance wins.
    /// </summary>
    public static PauseMenuManager pauseMenuManager;
    public bool IsPaused;
    /// <summary>
    /// Pausing needs Time.time to have passed this value by 0.01. Time.time stops while the time
    /// scale is 0, so after unpausing back into an open note, Cancel cannot pause again.
    /// </summary>
    private float PauseDelay;
    public GameObject PauseMenu;
    public List<GameObject> disableOnPause = new List<GameObject>();
    private bool noteOpen;
    private void Awake()
    {
        pauseMenuManager = this;
        PauseDelay = Time.time;
    }

    public void Pause()
    {
        PauseMenu.SetActive(true);

        //ISN'T ONE THE DISABLED LIST? THEN SKIP THE REST AND LEAVE NOTE OPEN
        if (disableOnPause[5].activeInHierarchy)
        {
            noteOpen = true;
            Debug.Log("Paused While Note is Open");
        }
        for (int i = 0; i < disableOnPause.Count; i++)
        {
            disableOnPause[i].SetActive(false);
        }
        Debug.Log("Player has paused the game");
        IsPaused = true;
        Time.timeScale = 0;
    }

    public void UnPause()
    {
        Time.timeScale = 1;
        IsPaused = false;
        PauseMenu.SetActive(false);
        
        if (!noteOpen)
        {
            for (int i = 0; i < disableOnPause.Count; i++)
            {
                disableOnPause[i].SetActive(true);
            }
            // Every object is reactivated, then element 5 is switched off again so the note stays
            // closed.
            disableOnPause[5].SetActive(false);
        }
        //WAS OPEN WHEN PAUSED, SO KEEP OPEN
        else
        {
            Debug.Log("UnPaused While Note is Open");
            disableOnPause[5].SetActive(true);
            // Time stays stopped while the note remains shown.
            Time.timeScale = 0;
        }
        noteOpen = false;
        Debug.Log("Player has unpaused the game");
    }

    public void MainMenu()
    {
        Time.timeScale = 1;
        // Unlocks and shows the cursor for the menu.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        GameManager.control.GoToScene("MainMenu");
    }

    private void Update()
    {
        if (!IsPaused && Input.GetButtonDown("Cancel") && Time.time > PauseDelay + 0.01)
        {
            PauseDelay = Time.time;
            Pause();
        }
        else if (IsPaused && Input.GetButtonDown("Cancel"))
        {
            PauseDelay = Time.time;
            UnPause();
        }
        
    }

    public void Save()
    {
        //SAVES GAME
        Debug.Log("Started save from Pause Menu.");
        GameManager.control.Save();
        // Closes the pause menu after saving and restores the time scale.
        UnPause();
    }

    public void GoToScene(string scene)
    {
        GameManager.control.GoToScene(scene);
    }

}
