/*
 * Moves the object back and forth around its starting local position along a cosine wave, with
 * each axis scaled separately.
 */
using UnityEngine;

public class WobbleUI : MonoBehaviour
{
	public Vector3 scale;
	public float speed = 1;
	
	private Transform myTransform;
	private Vector3 oldPosition;

	private void Awake()
	{
		myTransform = transform;
		// The start point is captured once, and every frame rewrites localPosition from it, so
		// outside moves to this object do not last.
		oldPosition = myTransform.localPosition;
	}

	private void Update()
	{
		myTransform.localPosition = new Vector3(
			Wobble(oldPosition.x,	scale.x),
			Wobble(oldPosition.y,	scale.y),
			Wobble(oldPosition.z,	scale.z));
	}
	
	private float Wobble(float pos, float size)
	{
		// For example, with speed 1 and a scale.y of 10, y swings between 10 below and 10 above
		// its start once every 2π seconds, about 6.28 s.
		return pos + Mathf.Cos(Time.time * speed) * size;
	}
}
