/*
 * Plays a defeated boss's ending. Start makes the camera follow it, and Die restarts its dialog,
 * fades the sprite, saves the game, hands the camera back to the player and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeadBoss : MonoBehaviour
{
    private DialogGenerator dialog;
    private Rigidbody2D rb;
    private SpriteRenderer sprite;
    public string dieDialog;
    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        dialog = GetComponent<DialogGenerator>();
        sprite = GetComponent<SpriteRenderer>();
    }
    void Start()
    {
        Camera.main.GetComponent<UnityStandardAssets._2D.Camera2DFollow>().target = transform;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public IEnumerator Die()
    {
        // Gravity off, so the body stops falling while it fades.
        rb.gravityScale = 0;
        dialog.StopDialog();
        // Resetting dialogNum makes the dialog start from its first entry.
        dialog.dialogNum = 0;
        dialog.StartDialog();
        // Alpha starts at 0.5 and drops by 0.025 every 0.1 seconds, about 20 steps or 2 seconds.
        for (float i = 0.5f; i >= 0; i -= 0.025f)
        {
            sprite.color = new Color(1, 1, 1, i);
            yield return new WaitForSeconds(0.1f);
        }
        Debug.Log("Started save from dying boss");
        GameManager.control.Save();
        Camera.main.GetComponent<UnityStandardAssets._2D.Camera2DFollow>().target = GameManager.control.player.transform;
        Destroy(gameObject);
    }
}
