/*
 * Gives an object hit points that Damage lowers, showing what is left on the required HealthBar as
 * a fraction of 100. When health reaches zero or below, the object turns off its own colliders. If
 * explosive, it also spawns instantiatePrefab and hurts everything on layerMask within 5 units. It
 * then raises onDestroy and removes the object if destroy is set. Explode is separate and only
 * pushes nearby rigidbodies.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent (typeof(HealthBar))]
public class Destroyable : MonoBehaviour
{
    public int health;
    public bool destroy = true;
    public bool explosive;
    public LayerMask layerMask;
    public GameObject instantiatePrefab;
    public UnityEvent onDestroy; 

    public void Damage(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            GetComponent<HealthBar>().healthDisplay = 0;
            // The colliders are turned off before the overlap query, because Physics2D queries
            // skip disabled colliders. This keeps the object out of its own blast, and a neighbour
            // that explodes in turn cannot hit it again.
            foreach(Collider2D collider in GetComponents<Collider2D>())
            {
                collider.enabled = false;
            }
            if(explosive)
            {
                Instantiate(instantiatePrefab, transform.position, Quaternion.identity);
                Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 5, layerMask);
                // Each collider in range takes one hit, checked in order: Player2D takes 20,
                // otherwise Enemy takes 50, otherwise another Destroyable takes 50, which can set
                // off a chain of explosions.
                foreach (Collider2D col in cols)
                {
                    if (col.GetComponent<Player2D>() != null)
                    {
                        col.GetComponent<Player2D>().Damage(20);
                    }
                    else if (col.GetComponent<Enemy>() != null)
                    {
                        col.GetComponent<Enemy>().Damage(50);
                    }
                    else if (col.GetComponent<Destroyable>() != null)
                    {
                        if (col != GetComponent<Collider2D>())
                            col.GetComponent<Destroyable>().Damage(50);
                    }
                }
            }

            // Listeners run while the object still exists, because Destroy(gameObject) only takes
            // effect at the end of the frame.
            onDestroy.Invoke();
            if (destroy)
            {
                Destroy();
            }
        }
        else
        {
            // For example, health 35 shows 0.35 on the bar.
            GetComponent<HealthBar>().healthDisplay = health * 0.01f;
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void Explode()
    {
        // The push comes from a point 2 units left of this object and reaches rigidbodies on
        // layerMask within 20 units.
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 20, layerMask);
        foreach (Collider2D col in cols)
        {
            if (col.GetComponent<Rigidbody2D>() != null)
            {
                col.GetComponent<Rigidbody2D>().AddExplosionForce(1000, transform.position + new Vector3(-2, 0, 0), 50);
                Debug.Log("Added explosion force to " + col.name);
            }
        }
    }
}
