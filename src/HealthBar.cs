/*
 * Spawns a bar sprite above the object and stretches its width every frame to match healthDisplay.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public float healthDisplay;
    public float sizeMultiplier = 1;
    private SpriteRenderer sprite;
    public Vector3 offset = new Vector3(0, 2, 0);
    public GameObject healthPrefab;
    private GameObject health;

    private void Awake()
    {
        //SETS UP HEALTH
        health = Instantiate(healthPrefab, transform.position + offset, Quaternion.identity);
        sprite = health.GetComponent<SpriteRenderer>();
        // Parenting the bar makes it follow the object.
        health.transform.SetParent(transform);
    }

    // Update is called once per frame
    void Update()
    {
        //SHOWS HEALTH SIZE
        Vector3 size = sprite.size;
        // For example, healthDisplay 0.5 with sizeMultiplier 2 gives a width of 1.
        size.x = healthDisplay * sizeMultiplier;
        sprite.size = size;
    }
}
