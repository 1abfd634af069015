/*
 * Provides IShowAd by asking AdsHandler on each Show which ad type to use and wiring that type's
 * close and failure callbacks. A timer in Update, counted in unscaled time, limits how long the
 * caller waits. Close, failure and timeout all end in OnClose, which stops the timer, removes the
 * AdMob handlers when that type was chosen, and raises OnCloseCallBack unless an error was
 * flagged. OnError raises OnFailCallBack before that.
 */
using UnityEngine;
using System;

public class ShowMediatedAdOnLoad : MonoBehaviour, IShowAd
{

    public event Action OnFailCallBack;
    public event Action OnCloseCallBack;

    private bool refFound = false;
    private bool error = false;
    private bool isPreLoad = false;
    private AdType adType;

    /// <summary>
    /// The Ad timeout means that the scene doesnt wait for forever if the ad decision isnt returned. The callback will be called if ads are slow to load
    /// </summary>
    private bool timeoutRunning;     
    private float timeoutTimer;
    private float timeoutLength;
    public float timeoutLengthAndriod;
    public float timeoutLengthIos;

    bool firstRun = true;

	/// <summary>
	/// Returns timeoutLengthAndriod on every platform.
	/// </summary>
	float GetTimeOutLength () {
            return timeoutLengthAndriod; 
	}
	
	// Update is called once per frame
	void Update () {
        if (!timeoutRunning)
            return;

        // For example, with a length of 5, Timeout fires about 5 real seconds after Show. Clearing
        // timeoutRunning stops any further counting.
        timeoutTimer += Time.unscaledDeltaTime;
        if(timeoutTimer > GetTimeOutLength())
        {
            Timeout();
            timeoutRunning = false;
            timeoutTimer = 0f;
        }
	}

    public void Show()
    {
        timeoutRunning = true;
        timeoutTimer = 0;

        error = false;
        // adType still holds the previous Show's choice here, so an AdMob ad that an earlier
        // Timeout disabled is enabled again before AdsHandler picks anew.
        if (adType == AdType.AdMob)
            AdmobAd.Instance().EnableAd();
        adType = AdsHandler.Instance.LoadAd();
        
        Debug.Log("Adding Ad callbacks");
        switch (adType)
        {
            case AdType.AdMob:
                AdmobAdAgent.OnDismissScreenInterstitial += OnClose;
                
                AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnError;
                AdmobAdAgent.OnReceiveAdInterstitial += OnReceive;
                break;

            case AdType.UnityAds:
                // These callbacks are assigned rather than added, so each Show replaces the
                // previous ones and OnClose has nothing to remove for this type.
                AdsHandler.Instance.onContinue = OnClose;
                AdsHandler.Instance.handleFailed = OnFail;
                break;

            // Nothing is wired for this type or the types below, so the wait ends through Timeout
            // or a call to InvokeClose.
            case AdType.InHouse:
                break;

            case AdType.FaceBook:
                break;

            case AdType.PageAd:
                break;

            case AdType.None:
                break;
        }        
    }

    private void OnFail()
    {        
        OnError();
    }

    void OnError(string err="")
    {
        error = true;
        OnFailCallBack();
        // error is already true, so OnClose stops the timer and unsubscribes but does not raise
        // OnCloseCallBack.
        OnClose();
    }
    void OnClose()
    {
        Debug.Log("OnClose Initiated");

        timeoutRunning = false;
        timeoutTimer = 0;

        switch (adType)
        {
            case AdType.AdMob:
                AdmobAdAgent.OnDismissScreenInterstitial -= OnClose;
                AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnError;
                AdmobAdAgent.OnReceiveAdInterstitial -= OnReceive;
                break;
            case AdType.UnityAds:
                break;

            case AdType.InHouse:
                break;

            case AdType.FaceBook:
                break;

            case AdType.PageAd:
                break;

            case AdType.None:
                break;
        }        
        if (!error)
        {
            Debug.Log("OnCloseCallBack Initiating");
            OnCloseCallBack();
        }
    }

    public void Timeout()
    {
        timeoutRunning = false;
        timeoutTimer = 0;

        Debug.Log("Ad time out");

        switch (adType)
        {
            case AdType.AdMob:
                // The ad is disabled before OnClose runs. Show cleared error, so the listener gets
                // OnCloseCallBack and goes on as if the ad had closed.
                AdmobAd.Instance().DisableAd();
                break;

            case AdType.UnityAds:
                break;

            case AdType.InHouse:
                break;

            case AdType.FaceBook:
                break;

            case AdType.PageAd:
                break;

            case AdType.None:
                break;
        }
        OnClose();
    }

    public void Preload()
    {
    }

    void OnReceive()
    {
    }

    public void ClearFailCallBack()
    {
        OnFailCallBack = null;
    }

    public void ClearCloseCallBack()
    {
        OnCloseCallBack = null;
    }

    public void InvokeClose()
    {
        // Raises the close callback directly, without stopping the timer or removing any handlers.
        OnCloseCallBack();
    }
}
