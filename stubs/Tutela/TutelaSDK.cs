// Stand-in for the Tutela SDK: initialising prints and raises Initialized a frame later.
using System;
using UnityEngine;

namespace Tutela
{
    public class FailedToInitializeEventArgs : EventArgs
    {
        public FailedToInitializeEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }
    }

    public static class TutelaSDK
    {
        public static event EventHandler Initialized;
        public static event EventHandler<FailedToInitializeEventArgs> FailedToInitialize;

        static TutelaSDK()
        {
            EngineHost.Resetting += () =>
            {
                Initialized = null;
                FailedToInitialize = null;
            };
        }

        public static void InitializeWithAPIKey(string key)
        {
            Debug.Log("[tutela] initialising with key " + key);
            EngineHost.Defer(() => Initialized?.Invoke(null, EventArgs.Empty));
        }
    }
}
