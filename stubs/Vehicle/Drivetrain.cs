// Stand-in for the car pack's Drivetrain: a simple drive that sets the rigidbody's velocity from the AxisCarController inputs.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
    public float maxSpeed = 12f;
    public float acceleration = 6f;
    public float brakeDeceleration = 12f;
    public float rollingDrag = 1f;
    public float steerRate = 60f;

    [System.NonSerialized] public float throttle;
    [System.NonSerialized] public float wheelTireVelo;

    void Update()
    {
        AxisCarController input = GetComponent<AxisCarController>();
        Rigidbody body = GetComponent<Rigidbody>();
        if (input == null || body == null)
        {
            return;
        }
        throttle = input.disableInput ? 0f : Mathf.Clamp01(input.inputThrottle);
        float steer = input.disableInput ? 0f : Mathf.Clamp(input.inputSteer, -1f, 1f);
        float brake = Mathf.Clamp01(input.inputBrake);
        if (body.isKinematic)
        {
            wheelTireVelo = 0f;
            body.velocity = Vector3.zero;
            return;
        }
        float dt = Time.deltaTime;
        Vector3 velocity = body.velocity;
        float speed = Vector3.Dot(velocity, transform.forward);
        int gear = input.inputGear;
        if (gear == 0)
        {
            speed = 0f;
        }
        else
        {
            if (gear == 3 && throttle > 0f)
            {
                speed = Mathf.MoveTowards(speed, maxSpeed, acceleration * throttle * dt);
            }
            else if (gear == 1 && throttle > 0f)
            {
                speed = Mathf.MoveTowards(speed, -maxSpeed * 0.5f, acceleration * throttle * dt);
            }
            else if (brake <= 0f)
            {
                speed = Mathf.MoveTowards(speed, 0f, rollingDrag * dt);
            }
            if (brake > 0f)
            {
                speed = Mathf.MoveTowards(speed, 0f, brakeDeceleration * brake * dt);
            }
        }
        if (steer != 0f && speed != 0f && maxSpeed > 0f)
        {
            float factor = Mathf.Min(1f, Mathf.Abs(speed) / maxSpeed) * Mathf.Sign(speed);
            transform.Rotate(0f, steer * steerRate * dt * factor, 0f);
        }
        Vector3 move = transform.forward * speed;
        move.y = velocity.y;
        body.velocity = move;
        wheelTireVelo = speed;
    }
}
