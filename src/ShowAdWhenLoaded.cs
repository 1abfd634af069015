/*
 * Provides IShowAd for an interstitial through the AdmobAd singleton and the events of
 * AdmobAdAgent. Start initialises the ad once and requests a first interstitial. Show subscribes
 * to the agent's dismiss and failure events, then either requests an ad or displays one that has
 * been preloaded. Those events lead to OnClose or OnError, which unsubscribe and raise
 * OnCloseCallBack or OnFailCallBack for the listener. Preload requests an ad and sets isPreLoad
 * once the agent reports that it has arrived, so the next Show displays it directly.
 */
using UnityEngine;
using System;
using System.Net;

public class ShowAdWhenLoaded : MonoBehaviour,IShowAd {

    public event Action OnFailCallBack;
    public event Action OnCloseCallBack;

    private bool refFound = false;
    private bool firstRun = true;
    private bool error = false;
    private bool isPreLoad = false;

    void Awake()
    {
        AdmobAdAgent.RetainGameObject(ref refFound, this.gameObject);
        AdmobAd.Instance();
    }

    // Use this for initialization
    void Start () {
	    if(firstRun)
        {
            AdmobAd.Instance().Init("ca-app-pub-0000000000000000/0000000000");
            AdmobAd.Instance().LoadInterstitialAd(true);
            firstRun = false;
        }
	}
    
    public void Show()
    {
        error = false;
        AdmobAdAgent.OnDismissScreen += OnClose;
        AdmobAdAgent.OnDismissScreenInterstitial += OnClose;
        AdmobAdAgent.OnFailedToReceiveAd += OnError;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnError;
        // isPreLoad is reset after every Show, so only the first Show after a received preload
        // takes the ShowInterstitialAd branch.
        if(!isPreLoad)
            AdmobAd.Instance().LoadInterstitialAd();
        else
            AdmobAd.Instance().ShowInterstitialAd();
        isPreLoad = false;
    }
    void OnError(string err="")
    {
        error = true;
        // error is set first, so the OnClose that follows unsubscribes but skips OnCloseCallBack.
        // The listener hears about the failure only.
        OnFailCallBack();
        OnClose();
    }
    void OnClose()
    {  AdmobAdAgent.OnDismissScreen -= OnClose;
        AdmobAdAgent.OnDismissScreenInterstitial -= OnClose;
        AdmobAdAgent.OnFailedToReceiveAd -= OnError;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnError;
        if(!error)
            OnCloseCallBack();
    }
    bool HasInternetConnection()
    {
        WebClient client = null;
        System.IO.Stream stream = null;
        try
        {
            client = new WebClient();
            stream = client.OpenRead("http://www.google.com");
            Debug.Log("Internet Available");
            return true;
        }
        catch (WebException ex)
        {
            Debug.Log(ex);
            return false;
        }
        finally
        {
            if (client != null) client.Dispose();
            if (stream != null) stream.Dispose();
        }
    }

    public void Preload()
    {
        AdmobAd.Instance().LoadInterstitialAd(false);
        AdmobAdAgent.OnReceiveAdInterstitial += OnReceive;
    }

    void OnReceive()
    {
        AdmobAdAgent.OnReceiveAdInterstitial -= OnReceive;
        isPreLoad = true;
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
    }
}
