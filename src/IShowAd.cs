using System;

/// <summary>
/// An interstitial shown by LoadingScreen between scenes; exactly one of the callbacks reports each Show.
/// </summary>
public interface IShowAd
{
    event Action OnFailCallBack;
    event Action OnCloseCallBack;

    void Show();
    void Preload();
    void ClearFailCallBack();
    void ClearCloseCallBack();
}
