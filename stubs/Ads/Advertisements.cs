// Stand-in for Unity Ads (UnityEngine.Advertisements): a rewarded video is watched a frame later, or fails when GAME_ADS_NO_VIDEO=1.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions options)
        {
            bool noVideo = Environment.GetEnvironmentVariable("GAME_ADS_NO_VIDEO") == "1";
            EngineHost.Defer(() =>
            {
                Debug.Log(noVideo ? "[ads] rewarded video: nothing to show (" + placementId + ")" : "[ads] rewarded video watched (" + placementId + ")");
                options?.resultCallback?.Invoke(noVideo ? ShowResult.Failed : ShowResult.Finished);
            });
        }
    }
}
