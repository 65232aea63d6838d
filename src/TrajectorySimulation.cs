/*
 * Draws the predicted arc of a throw into a LineRenderer. The force is applied as one fixed-step
 * impulse, so force 500, mass 1 and a step of 0.02 give speed 10. Then each of up to steps points
 * adds gravity and advances one fixed step, and a linecast per segment ends the line at the first
 * hit.
 */
using UnityEngine;

public static class TrajectorySimulation
{
    public static void PhysicsCast(Vector2 position, Vector2 direction, float force, LineRenderer line, int steps, LayerMask layerMask, float mass, float gravityScale)
    {
        //THE THROW IS ONE PHYSICS STEP OF FORCE, THEN GRAVITY UNTIL SOMETHING IS HIT
        Vector2 velocity = direction * force / mass * Time.fixedDeltaTime;
        line.positionCount = 1;
        line.SetPosition(0, position);
        for (int i = 1; i <= steps; i++)
        {
            velocity += Physics2D.gravity * gravityScale * Time.fixedDeltaTime;
            Vector2 next = position + velocity * Time.fixedDeltaTime;
            RaycastHit2D hit = Physics2D.Linecast(position, next, layerMask);
            line.positionCount = i + 1;
            if (hit.collider != null)
            {
                line.SetPosition(i, hit.point);
                return;
            }
            line.SetPosition(i, next);
            position = next;
        }
    }
}
