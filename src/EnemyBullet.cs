/*
 * A projectile that checks for hits on its own in FixedUpdate. It first casts a 0.5-unit ray along
 * its facing, and if that finds nothing it casts a line from lastPos to its current position. Any
 * collider on layerMask that is hit destroys the bullet. Only a collider tagged Player also takes
 * damage, which the shooter sets after spawning the bullet.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    [HideInInspector] public Rigidbody2D rb;

    public float height;

    public float speed;
    public int damage;
    public LayerMask layerMask; 

    /// <summary>
    /// This is set only in Awake, so the fallback linecast covers the whole path from the spawn
    /// point.
    /// </summary>
    Vector3 lastPos;

    private void Awake()
    {
        lastPos = transform.position;
        rb = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        RaycastHit2D rayCastHit2d = Physics2D.Raycast(transform.position, transform.rotation * Vector3.right, 0.5f, layerMask);
        if (rayCastHit2d.collider != null)
        {
            if(rayCastHit2d.collider.tag == "Player")
            {
                rayCastHit2d.collider.GetComponent<Player2D>().Damage(damage);
            }
            Destroy(gameObject);
        }
        else
        { 
            rayCastHit2d = Physics2D.Linecast(lastPos, transform.position, layerMask);
            if (rayCastHit2d.collider != null)
            {
                if(rayCastHit2d.collider.tag == "Player")
                {
                    rayCastHit2d.collider.GetComponent<Player2D>().Damage(damage);
                }
                Destroy(gameObject);
            }
        } 

        Debug.DrawLine(transform.position, transform.position + transform.rotation * Vector3.right * 0.5f);
    }

    public void Die()
    {
        GetComponent<Animator>().SetTrigger("Die");
    }
}
