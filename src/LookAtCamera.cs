/*
 * Turns this object to face the main camera every frame.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	void Update ()
    {
        transform.LookAt(Camera.main.transform);
	}
}
