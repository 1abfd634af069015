/*
 * Shows a boot screen that fills a slider while a logo is displayed, then loads scene 1 in the
 * background and activates it once loading is nearly done, starting Google Play Games sign-in
 * along the way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class Initialization : MonoBehaviour {

    public enum State
    {
        ShowLogo,
        LoadScene,
        StartScene
    }

    public float logoTime;

    public Slider slider;

    float loadCounter;

    AsyncOperation async;

    public UnityEvent onAuthenticate;

    StateMachine<State> state;

    void Awake()
    {
        state = new StateMachine<State>(this);
    }

    void Update()
    {
        state.Update();
    }

    void Start () 
    {
        state.SetState(State.ShowLogo);

        AnalyticsManager.instance.CreateScreen("Game Started Up");
    }

    void Update_ShowLogo()
    {
        loadCounter += Time.deltaTime;

        if (slider != null)
        {
            // The logo phase fills the first 60% of the slider over logoTime seconds.
            slider.value = (loadCounter / logoTime) * 0.6f;
        }

        if (loadCounter > logoTime)
        {
            state.SetState(State.LoadScene);
        }
    }

    void Begin_LoadScene()
    {
        if (!AchievementsManager.instance.AchievementsDisabled)
        {
            // Sign-in runs only when achievements are enabled; onAuthenticate fires only on
            // success.
            PlayGamesPlatform.Activate();

            Social.localUser.Authenticate((bool b) => {
                if (b)
                {
                    onAuthenticate.Invoke();
                }
            });
        }

        async = SceneManager.LoadSceneAsync(1);
        // Held activation keeps scene 1 from replacing this one until Begin_StartScene.
        async.allowSceneActivation = false;

        StartCoroutine(LoadSceneByIndex());
    }

    IEnumerator LoadSceneByIndex()
    {
        // Unity reports progress up to 0.9 while activation is held, so waiting for 0.85 ends the
        // loop; progress 0.5 shows as 0.6 + 0.2 = 0.8.
        while (async.progress < 0.85f) 
        {
            float progress = 0.6f + (async.progress * 0.4f);

            if (slider != null)
            {
                slider.value = progress;
            }

            yield return null;
        }

        state.SetState(State.StartScene);
    }

    void Begin_StartScene()
    {
        if (slider != null)
        {
            slider.value = 1f;
        }

        async.allowSceneActivation = true;
    }
}
