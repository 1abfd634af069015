/*
 * Loads a scene asynchronously behind an overlay and holds back its activation until an ad has
 * been shown and closed or has failed. Either Load overload starts a coroutine with
 * allowSceneActivation off. Update waits for progress to reach 0.9, then either has DisplayAd show
 * the ad after a short delay or calls ShowScene at once. The ad's close and fail callbacks reach
 * ShowScene after SceneDelay, and ShowScene lets activation finish. When the operation reports
 * done, Update hides the overlay, can preload the next ad, and clears async so another load can
 * start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using WelbeVel;
using System;

public class LoadingScreen : Singleton<LoadingScreen> {


    /// <summary>
    /// Taken from this GameObject in Awake. When it is null, loads skip the ad and go straight to
    /// ShowScene.
    /// </summary>
    IShowAd ad;

    public System.Action<string> onSceneChanged;

	[Header("Canvas overlay to show when loading")]
    public GameObject OverLay;
    public GameObject BlackOverLay;

    public bool PreloadAfterSceneLoad;
	[Header("Shows the ad when scene is loaded")]
	public bool EnableAd = true;
	
    [Header("Amount of seconds before showing the scene")]
    public float SceneDelay;

    /// <summary>
    /// Set once the 0.9 threshold has been handled, so the ad or ShowScene is triggered only once
    /// per load.
    /// </summary>
    bool isVirtuallyDone = false;

	[HideInInspector]
	public bool sceneIsLoaded = true;

    protected override void Awake()
    {
        base.Awake();
        ad = (IShowAd)gameObject.GetComponent(typeof(IShowAd));
    }

	public float Progress
    {
        // With activation held back, Unity stops reporting progress at 0.9, so a bar reads at most
        // 90% until ShowScene runs.
        get {  return async == null ? 0 :async.progress; }
    }
    public void ShowLoadingScreen(){
        OverLay.SetActive(true);
    }
    public void HideLoadingScreen(){
       OverLay.SetActive(false);
    }
    public void Load(string levelName)
    {
		sceneIsLoaded = false;
        Debug.LogWarning("OnSceneChanged is null " + (this.onSceneChanged == null));
        if (onSceneChanged != null)
            onSceneChanged(levelName);

        // A call made while a load is still running returns here, after sceneIsLoaded has already
        // been cleared and onSceneChanged has fired, so no second load starts.
        if (async != null && async.isDone == false)
            return;

		isVirtuallyDone = false;

        if (ad != null)
        {
            // These handlers are added for each load and removed in ShowScene, which keeps them
            // from piling up over repeated loads.
            ad.OnCloseCallBack += this.OnAdClosed;
            ad.OnFailCallBack += this.OnAdFailClosed;
        }

		OverLay.SetActive(true);
        StartCoroutine(LoadScene(levelName));
        
    }
    /// <summary>
    /// Works like Load(string) but does not raise onSceneChanged.
    /// </summary>
    public void Load(int index)
    {
		sceneIsLoaded = false;
		if(async != null && async.isDone == false)
			return;
		
		isVirtuallyDone = false;
		
		if(ad != null)
		{
			ad.OnCloseCallBack += this.OnAdClosed;
			ad.OnFailCallBack += this.OnAdFailClosed;
		}
		
		OverLay.SetActive(true);
		StartCoroutine(LoadSceneByIndex(index)); 
    }

    IEnumerator LoadSceneByIndex(int index)
    {
        async = SceneManager.LoadSceneAsync(index);
        // The operation stalls at 0.9 and isDone stays false until ShowScene turns activation back
        // on.
        async.allowSceneActivation = false;
        yield return async;
    }

    IEnumerator LoadScene(string levelName)
    {
        async = SceneManager.LoadSceneAsync(levelName);
        async.allowSceneActivation = false;
        yield return async;
    }

	void OnAdFailClosed()
	{
        Debug.Log("Ad failed");
        // A failed ad still leads to the scene. For example, SceneDelay 2 activates it about 2
        // real seconds later, even with timeScale at 0.
        UnscaledInvoke("ShowScene", SceneDelay);
    }

    void OnAdClosed()
	{     
        Debug.Log("Ad Closed by user");
        UnscaledInvoke("ShowScene", SceneDelay);
    }

    void ShowScene()
    {
        Debug.Log("Showing Next Scene");
        async.allowSceneActivation = true;
        if (ad != null)
        {
            ad.OnCloseCallBack -= this.OnAdClosed;
            ad.OnFailCallBack -= this.OnAdFailClosed;
        }
		sceneIsLoaded = true;
    }

    /// <summary>
    /// Unity message sent after each scene load. It hides both overlays, including the black one
    /// raised before the ad.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        SafetyClose();
    }
    void Update()
    {
		// Do we have ad and scene has loaded
		if(!isVirtuallyDone && async != null && async.progress >= 0.9f){
            if (ad != null && EnableAd)
            {
                Debug.Log("Ad.show initiating");
                BlackOverLay.SetActive(true);
                // The black overlay goes up first, and the ad itself follows 0.1 real seconds
                // later through SendMessage.
                UnscaledInvoke("DisplayAd", 0.1f);
            }
            else
            {
                ShowScene();
            }
            isVirtuallyDone = true;
        }

        if (async != null && async.isDone)
        {
            OverLay.SetActive(false);
            
            if(PreloadAfterSceneLoad && ad!=null)
            {
                ad.Preload();
            }

            // Clearing async lets Load start again and stops this branch from running on every
            // frame.
            async = null;
        } 
    }

    void DisplayAd()
    {
        ad.Show();
    }

    float FakeLoad;
    bool isFakeLoading;
    AsyncOperation async;
    /// <summary>
    /// Loads no scene. The overlay stays up until the ad's close or fail event fires. cb is added
    /// to both events, so it runs on either outcome. With no ad, cb runs at once and no overlay shows.
    /// </summary>
    public void LoadFake(System.Action cb)
    {
        FakeLoad = 0;
        if (ad != null)
        {
            // OnFakeLoadClose is added before cb. It sets both events to null, which removes every
            // subscriber, including any that Load added, but the invocation already running keeps
            // its list, so cb still runs this time.
            ad.OnCloseCallBack += this.OnFakeLoadClose;
            ad.OnFailCallBack += this.OnFakeLoadClose;
            if (cb != null)
            {
                ad.OnCloseCallBack += cb;
                ad.OnFailCallBack += cb;
            }

        }
        else if (cb != null)
        {
            cb();
        }
        isFakeLoading = ad != null;
        OverLay.SetActive(ad != null);
    }

    private void OnFakeLoadClose()
    {
        // Overlays come down 1 real second after the ad ends.
        UnscaledInvoke("SafetyClose", 1f);
        ad.ClearCloseCallBack();
        ad.ClearFailCallBack();
        isFakeLoading = false;
    }

    private void SafetyClose()
    {
        OverLay.SetActive(false);
        BlackOverLay.SetActive(false);
    }

    public void UnscaledInvoke(string functionName, float delay)
    {
        StartCoroutine(InvokeRealTimeHelper(functionName, delay));
    }

    /// <summary>
    /// Adds up unscaledDeltaTime, so the delay ignores Time.timeScale. With a delay of 0 or less,
    /// the loop is skipped and the message is sent during the UnscaledInvoke call itself.
    /// SendMessage reaches private methods with that name on this GameObject.
    /// </summary>
    private IEnumerator InvokeRealTimeHelper(string functionName, float delay)
    {       
        var timeElapsed = 0f;       
        while (timeElapsed < delay)
        {
            timeElapsed += Time.unscaledDeltaTime; 
            yield return null;
        } 
        SendMessage(functionName);
    }
}
