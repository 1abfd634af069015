using UnityEngine;

public class FaceCamera : MonoBehaviour {

	Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {

        // Camera.main is null when no camera is tagged MainCamera.
        if (Camera.main != null)
        {
            myTransform.LookAt(Camera.main.transform);
        }
	}
}
