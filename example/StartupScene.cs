/*
 * Builds scene 0 directly: a canvas with the logo, an Initialization object with a 2-second logo
 * time and a slider the player cannot move, and separate TutelaHandler and iCloud objects.
 */
using UnityEngine;

namespace Example
{
    /// <summary>Scene 0: the logo with its loading slider, sign-in and the Tutela start-up.</summary>
    public static class StartupScene
    {
        public static void Build()
        {
            var canvas = Example.Build.Ui("StartupCanvas", null, 640, 360, 1280, 720);
            Example.Build.Image("Logo", canvas.transform, "logo", 640, 400);
            var init = new GameObject("Initialization").Add<Initialization>();
            init.logoTime = 2;
            init.slider = Example.Build.Slider("LoadingSlider", canvas.transform, 0, 1, false, 640, 200);
            init.slider.interactable = false;
            // Runs only after authentication, and reads AchievementsManager.instance at that
            // moment, so that singleton must exist by then.
            init.onAuthenticate.AddListener(() => AchievementsManager.instance.AltStart());
            new GameObject("Tutela").Add<TutelaHandler>();
            new GameObject("iCloud").Add<WelbeVel.iCloud.iCloud>();
        }
    }
}
