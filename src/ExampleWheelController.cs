/*
 * Spins a rigidbody wheel about its local x axis with the arrow keys and passes its spin rate,
 * scaled and clamped, to a renderer's shader for the motion-vector effect.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    private static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration = 0.0f;
    public Renderer motionVectorRenderer;
    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin cap to 100 rad/s, the same figure the spin rate is divided by below.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        // Up wins when both keys are held; Acceleration mode ignores the wheel's mass.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }

        // Camera motion vectors doesn't take rigidbody angular velocity into account
        // so we feed this info here
        float omega = -m_Rigidbody.angularVelocity.x / 100f;

        // An x angular velocity of -50 gives omega 0.5, which the clamp cuts to 0.25.
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(omega, -0.25f, 0.25f));
        }
    }
}
