/*
 * Starts the Tutela SDK with the key set on this component. On success or failure alike it logs
 * the outcome and calls LoadMain, so startup continues either way.
 */
using UnityEngine;
using System;
using Tutela;


public class TutelaHandler : MonoBehaviour {

	public string key = "YOUR_TUTELA_API_KEY";

	void Start () {
		TutelaSDK.Initialized += (object sender, EventArgs e) => {
			Debug.Log("=======================================================\nTutela SDK successfully initialized.\n=======================================================") ;
			LoadMain();
		};

		TutelaSDK.FailedToInitialize += (object sender, FailedToInitializeEventArgs e) => {
			Debug.Log("=======================================================\nTutela SDK not successfully initialized. Error: "+ e.ErrorMessage+"\n=======================================================");
			LoadMain();
		};

		// The handlers are attached first so they are in place when initialization reports.
		TutelaSDK.InitializeWithAPIKey(key);

	}

	public void LoadMain() {
	}

}
