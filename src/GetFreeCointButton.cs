/*
 * Clicking plays a video ad through VideoAdHandler and adds one coin to totalCoins when the
 * handler invokes the completion callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel;
using System;

public class GetFreeCointButton : MonoBehaviour, IPointerClickHandler
{
    static Action abo;

    public void OnPointerClick(PointerEventData eventData)
    {
        VideoAdHandler.instance.ShowAdvertisement(()=>
        {
            GameData.instance.totalCoins += 1;
        });
    }
}
