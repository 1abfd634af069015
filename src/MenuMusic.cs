using UnityEngine;

public class MenuMusic : MonoBehaviour
{
    public AudioClip menuSound;

    private void Start()
    {
        WelbeVel.Singleton<LoadingScreen>.instance.onSceneChanged += onSceneChanged;
        WelbeVel.Singleton<AudioManager>.instance.PlayMusic(menuSound, 1f);
    }

    private void OnDestroy()
    {
        WelbeVel.Singleton<LoadingScreen>.instance.onSceneChanged -= onSceneChanged;
    }

    private void onSceneChanged(string sceneName)
    {
        WelbeVel.Singleton<AudioManager>.instance.StopMusic();
    }
}
