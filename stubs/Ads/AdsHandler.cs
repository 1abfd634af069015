// Stand-in for the ad mediation handler (AdsHandler, AdType): the mediated ad is shown and closed a frame later.
using System;
using UnityEngine;

public enum AdType { None, AdMob, UnityAds, InHouse, FaceBook, PageAd }

public class AdsHandler
{
    public static AdsHandler Instance { get; } = new AdsHandler();

    static AdsHandler()
    {
        EngineHost.Resetting += () => Instance.onContinue = Instance.handleFailed = null;
    }

    public Action onContinue;
    public Action handleFailed;

    public AdType LoadAd()
    {
        EngineHost.Defer(() =>
        {
            Debug.Log("[ads] mediated ad shown");
            onContinue?.Invoke();
        });
        return AdType.UnityAds;
    }
}
