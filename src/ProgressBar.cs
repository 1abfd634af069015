using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {
    

    
    public Image Bar;
    public Text Text;

    LoadingScreen ls;

	// Use this for initialization
	void Start () {
	    // Needs a LoadingScreen on the same GameObject.
	    ls = GetComponent<LoadingScreen>();
	}
	
	// Update is called once per frame
	void Update () {
        if (Bar != null)
            Bar.fillAmount = ls.Progress;
        if (Text != null)
            Text.text = (int)(ls.Progress * 100) + "%";
	}
}
