using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A simple UI scale pulse/wobble effect, 
/// can be use on text / image or some thing that implements vector3. 
/// </summary>
public class ScaleWobble : MonoBehaviour
{
    public float pulseScale;
    public Vector3 startScale;
    public float speed = 1f;

    void Update()
    {
        Vector3 scale = Vector3.one;
        scale.x = startScale.x + (float)(Math.Cos(Time.unscaledTime * speed) * pulseScale);
        scale.y = startScale.y + (float)(Math.Cos(Time.unscaledTime * speed) * pulseScale);
        scale.z = startScale.z + (float)(Math.Cos(Time.unscaledTime * speed) * pulseScale);
        transform.localScale = scale;
    }
}
