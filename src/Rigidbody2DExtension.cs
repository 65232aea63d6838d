using UnityEngine;

public static class Rigidbody2DExtension
{
    public static void AddExplosionForce(this Rigidbody2D body, float force, Vector2 position, float radius)
    {
        //FORCE FALLS FROM FULL AT THE CENTRE TO NONE AT THE RADIUS
        Vector2 away = (Vector2)body.transform.position - position;
        if (away.magnitude <= radius)
        {
            body.AddForce(away.normalized * force * (1 - away.magnitude / radius));
        }
    }
}
