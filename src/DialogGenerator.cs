/*
 * Plays a tree of dialog lines as speech bubbles parented to this object, one at a time, each
 * shown for 0.2 seconds per character. It then waits for keys 1 to 4 to pick a branch and repeats
 * with that branch's lines. When a branch with no further branches finishes, the coroutine asks
 * the game manager to save. StartDialog runs the tree from the first line, StopDialog ends it and
 * removes the current bubble, and with useTrigger set a Player entering the trigger restarts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogGenerator : MonoBehaviour
{
    public GameObject speechBubblePrefab;
    public DialogBranch dialog;
    [HideInInspector] public int dialogNum;
    GameObject speechBubble;
    Coroutine dialogRoutine;
    public Vector3 offset = new Vector3(0.5f, 4, 0);
    public bool useTrigger;
    public bool talkOnStart = true;

    private void Start()
    {
        if(talkOnStart)
        {
            StartDialog();
        }
    }

    public void StartDialog()
    {
        dialogNum = 0;
        dialogRoutine = StartCoroutine(Dialog());
    }

    public void StopDialog()
    {
        if (dialogRoutine != null)
        {
            StopCoroutine(dialogRoutine);
            dialogRoutine = null;
        }
        Destroy(speechBubble);
    }

    public IEnumerator Dialog()
    {
        DialogBranch currentDialog = dialog;
        while (true)
        {
            // Starts at dialogNum, which StartDialog resets and which is set back to 0 after each
            // branch, so every branch begins at its first line.
            for(int i = dialogNum; i < currentDialog.dialog.Count; i++)
            {
                dialogNum = i;
                speechBubble = Instantiate(speechBubblePrefab, transform.position + offset, transform.rotation, transform);
                TextMeshProUGUI text = speechBubble.GetComponent<SpeechBubble>().text;
                text.text = currentDialog.dialog[i];
                // A 12-character line such as "Hello there." stays for 2.4 seconds.
                yield return new WaitForSeconds(0.2f * currentDialog.dialog[i].Length);
                Destroy(speechBubble);
            }
            dialogNum = 0;
            // A branch with no answers ends the tree. branches must be a list, not null, because
            // its Count is read.
            if (currentDialog.branches.Count == 0)
            {
                break;
            }

            bool pressed = false;
            while (pressed == false)
            {
                // A key without a matching branch is ignored, so with two branches only 1 and 2
                // advance. Each check waits one frame.
                if (Input.GetKeyDown("1") && currentDialog.branches.Count >= 1)
                {
                    currentDialog = currentDialog.branches[0];
                    pressed = true;
                }
                else if (Input.GetKeyDown("2") && currentDialog.branches.Count >= 2)
                {
                    currentDialog = currentDialog.branches[1];
                    pressed = true;
                }
                else if (Input.GetKeyDown("3") && currentDialog.branches.Count >= 3)
                {
                    currentDialog = currentDialog.branches[2];
                    pressed = true;
                }
                else if (Input.GetKeyDown("4") && currentDialog.branches.Count >= 4)
                {
                    currentDialog = currentDialog.branches[3];
                    pressed = true;
                }
                yield return null;
            }
        }
        Debug.Log("Started save from end of dialog");
        GameManager.control.Save();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(useTrigger == true)
        if(collision.tag == "Player")
        {
            // Stopping first removes the running coroutine and any visible bubble, so two runs
            // never overlap.
            StopDialog();
            StartDialog();
        }
    }
}

[System.Serializable]
public class DialogBranch
{
    /// <summary>
    /// The reply a choice stands for; the generator itself never reads it.
    /// </summary>
    public string answer;
    [Multiline]
    public List<string> dialog;
    public List<DialogBranch> branches;
}
