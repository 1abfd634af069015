// Stand-in for the AdMob plug-in (AdmobAd, AdmobAdAgent): interstitials and banners "show" and close a frame later; no network.
using System;
using UnityEngine;

public class AdmobAd
{
    public enum BannerAdType { Banner, MediumRectangle, FullBanner, Leaderboard, SmartBanner }

    public enum AdLayout { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Middle }

    private static AdmobAd s_Instance;
    private bool m_Disabled;
    private bool m_Banner;

    static AdmobAd()
    {
        EngineHost.Resetting += () => s_Instance = null;
    }

    public static AdmobAd Instance() => s_Instance ?? (s_Instance = new AdmobAd());

    /// <summary>
    /// Empty here: the ad unit id is ignored and loads work without any Init, whereas the AdMob
    /// plug-in needs the id to request ads.
    /// </summary>
    public void Init(string adUnitId)
    {
    }

    public void EnableAd()
    {
        m_Disabled = false;
    }

    public void DisableAd()
    {
        m_Disabled = true;
    }

    public void LoadInterstitialAd(bool showWhenLoaded = true)
    {
        if (m_Disabled)
        {
            return;
        }
        EngineHost.Defer(() =>
        {
            AdmobAdAgent.RaiseReceiveInterstitial();
            if (showWhenLoaded)
            {
                ShowNow();
                AdmobAdAgent.RaiseDismissScreen();
            }
        });
    }

    public void ShowInterstitialAd()
    {
        if (!m_Disabled)
        {
            EngineHost.Defer(ShowNow);
        }
    }

    public void LoadBannerAd(BannerAdType type, AdLayout layout)
    {
        if (!m_Disabled && !m_Banner)
        {
            m_Banner = true;
            Debug.Log("[ads] banner shown (" + type + ", " + layout + ")");
        }
    }

    public void DestroyBannerAd()
    {
        m_Banner = false;
    }

    private static void ShowNow()
    {
        Debug.Log("[ads] interstitial shown");
        AdmobAdAgent.RaiseDismissInterstitial();
    }
}

public static class AdmobAdAgent
{
    public static event Action OnDismissScreen;
    public static event Action OnDismissScreenInterstitial;
    public static event Action OnReceiveAdInterstitial;
    public static event Action<string> OnFailedToReceiveAd;
    public static event Action<string> OnFailedToReceiveAdInterstitial;

    static AdmobAdAgent()
    {
        EngineHost.Resetting += () =>
        {
            OnDismissScreen = OnDismissScreenInterstitial = OnReceiveAdInterstitial = null;
            OnFailedToReceiveAd = OnFailedToReceiveAdInterstitial = null;
        };
    }

    public static void RetainGameObject(ref bool found, GameObject go)
    {
        found = true;
    }

    internal static void RaiseReceiveInterstitial() => OnReceiveAdInterstitial?.Invoke();

    internal static void RaiseDismissInterstitial() => OnDismissScreenInterstitial?.Invoke();

    internal static void RaiseDismissScreen() => OnDismissScreen?.Invoke();
}
