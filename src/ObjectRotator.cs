using UnityEngine;

public class ObjectRotator : MonoBehaviour {

	public Transform target;

	public Vector3 speed;

	Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {

		if (target!= null) {

			// Speed is applied per frame, so turn rate scales with frame rate.
			myTransform.Rotate (speed);
		}

	}
}
