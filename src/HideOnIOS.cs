/*
 * Runs Validate both on Start and every time the object is enabled.
 */
using UnityEngine;

public class HideOnIOS : MonoBehaviour
{
	void Start()
	{
		Validate();
	}

	void OnEnable()
	{
		Validate();
	}

	void Validate()
	{
	}

}
