/*
 * Each physics step sets the body's x velocity from the Horizontal axis times speed and leaves y
 * alone. It flags crawling while Vertical is negative.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class CharacterController2D : MonoBehaviour
{
    public float speed = 10;
    public bool crawling;
    private Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        //MOVES PLAYER, DOWN CRAWLS
        crawling = Input.GetAxis("Vertical") < 0;
        Vector2 velocity = rb.velocity;
        velocity.x = Input.GetAxis("Horizontal") * speed;
        rb.velocity = velocity;
    }
}
