/*
 * Toggles a door sprite between retracted and extended heights, stopping at whatever the downward
 * raycast hits, and plays a sound on each toggle.
 */
using UnityEngine;

public class BlastDoor : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public float retractedLength;
    public float extendedLength;
    public bool open;
    public LayerMask mask;
    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    public void Interact()
    {
        Vector2 sizeVec = spriteRenderer.size;
        // An open door gets its extended height, closing it, before the flag flips.
        sizeVec.y = (open ? extendedLength : retractedLength);
        RaycastHit2D raycastTest = Physics2D.Raycast(transform.position, Vector2.down, sizeVec.y, mask);
        if(raycastTest.collider != null)
        {
            // A hit within the new height stops it there: a door at y 10 extending 5 that hits ground
            // at y 7 gets height 3.
            sizeVec.y = transform.position.y - raycastTest.point.y;
        }
        spriteRenderer.size = sizeVec;
        open = !open;
        GetComponent<AudioSource>().Play();
    }
}
