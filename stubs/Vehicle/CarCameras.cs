// Stand-in for the car pack's CarCameras: each LateUpdate the camera sits behind and above its target and looks at it.
using UnityEngine;

public class CarCameras : MonoBehaviour
{
    public enum Cameras
    {
        SmoothFollow, MouseOrbit, FixedTo, Map
    }

    public Transform target;
    public Cameras mycamera;
    public float distance = 4f;
    public float height = 2f;
    public float yawAngle;
    public float pitchAngle;
    public float rotationDamping = 3f;
    public float heightDamping = 100f;

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        Vector3 dir = Quaternion.AngleAxis(yawAngle, Vector3.up) * target.forward;
        transform.position = target.position - dir * distance + Vector3.up * height;
        transform.LookAt(target);
    }
}
