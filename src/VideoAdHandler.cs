/*
 * Shows a Unity Ads rewarded video and reacts to its outcome. Only a finished view runs the
 * callback given to ShowAdvertisement, a failure opens the Message menu with an error text, and a
 * skip does nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using System;

using WelbeVel;
using WelbeVel.Menus;

public class VideoAdHandler : Singleton<VideoAdHandler>
{
    private Action callBack;

    public void ShowAdvertisement(Action cb)
    {
        // Kept in a field because the result arrives later through OnVideoCompleted; a second call
        // replaces it.
        callBack = cb;
        ShowOptions option = new ShowOptions();
        option.resultCallback = OnVideoCompleted;
        Advertisement.Show("rewardedVideo", option);
    }

    void OnVideoCompleted(ShowResult result)
    {
        MessageMenu messageMenu;

        switch (result)
        {
            case ShowResult.Failed:
                messageMenu = MenuManager.instance.OpenMenu("Message").menu.GetComponent<MessageMenu>();
                messageMenu.message = "Unable to show the video";
                break;

            case ShowResult.Skipped:
                break;
            case ShowResult.Finished:
                callBack();
                break;

            default:
                break;
        }
    }
}
