/*
 * Polls a rock's speed at random intervals of 0.85 to 1.15 seconds; once the speed is below 0.5,
 * the constant force is turned off and the mass set to 300, otherwise a fresh check is started.
 */
using System;
using System.Collections;

using UnityEngine;

public class RockStoppedCheck : MonoBehaviour
{
    private Rigidbody rb;
    private ConstantForce cf;
    private float speedThreshold = 0.5f;
    private float newMass = 300f;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        cf = GetComponent<ConstantForce>();
        StartCoroutine(CheckVelocity());
    }

    IEnumerator CheckVelocity()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.85f, 1.15f));

        if (rb.velocity.magnitude < speedThreshold)
        {
            cf.enabled = false;
            rb.mass = newMass;
        }
        else
        {
            StartCoroutine(CheckVelocity());
        }
    }
}
