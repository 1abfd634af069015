/*
 * Starts the menu music when this object starts and stops it at the first scene change the
 * LoadingScreen reports, unsubscribing on destroy.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour
{
    public AudioClip menuSound;

    private void Start()
    {
        LoadingScreen.instance.onSceneChanged += onSceneChanged;
        AudioManager.instance.PlayMusic(menuSound, 1f);
    }

    private void OnDestroy()
    {
        LoadingScreen.instance.onSceneChanged -= onSceneChanged;
    }

    private void onSceneChanged(string sceneName)
    {
        AudioManager.instance.StopMusic();
    }
}
