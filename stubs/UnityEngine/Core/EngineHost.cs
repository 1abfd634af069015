// Stand-in for the engine's host side: scenes and prefabs registered by the program that plays the game, and the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private class SceneEntry
        {
            public string name;
            public Action build;
        }

        private static readonly Dictionary<int, SceneEntry> s_Scenes = new Dictionary<int, SceneEntry>();
        private static readonly List<Action> s_Deferred = new List<Action>();
        private static readonly HashSet<KeyCode> s_PressedKeys = new HashSet<KeyCode>();

        public static float FrameTime = 1f / 30f;

        public static event Action LateTick;

        public static event Action Resetting;

        public static IReadOnlyList<Exception> Exceptions { get { return EngineRuntime.s_Exceptions; } }

        public static List<GameObject> Objects { get { return EngineRuntime.LiveObjects; } }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            s_Scenes[buildIndex] = new SceneEntry { name = name, build = build };
        }

        public static void RegisterPrefab(string resourcePath, GameObject prefab) { Resources.s_Prefabs[resourcePath] = prefab; }

        public static GameObject CreatePrefab(string name, Action<GameObject> build)
        {
            EngineRuntime.s_AssetDepth++;
            try
            {
                var root = new GameObject(name);
                build?.Invoke(root);
                return root;
            }
            finally
            {
                EngineRuntime.s_AssetDepth--;
            }
        }

        internal static int SceneIndex(string name)
        {
            foreach (KeyValuePair<int, SceneEntry> pair in s_Scenes)
            {
                if (pair.Value.name == name)
                {
                    return pair.Key;
                }
            }
            throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        public static void LoadScene(int buildIndex)
        {
            if (!s_Scenes.TryGetValue(buildIndex, out SceneEntry entry))
            {
                throw new ArgumentException("Scene with build index " + buildIndex + " couldn't be loaded");
            }
            EngineRuntime.UnloadScene();
            EngineRuntime.s_SceneHandle++;
            SceneManager.s_Active = new Scene { buildIndex = buildIndex, name = entry.name };
            EngineRuntime.BeginBuild();
            try
            {
                entry.build();
            }
            finally
            {
                EngineRuntime.EndBuild();
            }
            foreach (GameObject go in EngineRuntime.LiveObjects)
            {
                if (go.m_Scene == EngineRuntime.DontDestroyScene && go.activeInHierarchy)
                {
                    EngineRuntime.SendToObject(go, "OnLevelWasLoaded", buildIndex);
                }
            }
        }

        public static void Defer(Action action) { s_Deferred.Add(action); }

        public static void PressKey(KeyCode key) { s_PressedKeys.Add(key); }

        public static void ApplicationPause(bool paused)
        {
            foreach (GameObject go in EngineRuntime.LiveObjects)
            {
                if (go.activeInHierarchy)
                {
                    EngineRuntime.SendToObject(go, "OnApplicationPause", paused);
                }
            }
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledTime += FrameTime;
            Time.time += Time.deltaTime;
            Input.s_Down.Clear();
            Input.s_Down.UnionWith(s_PressedKeys);
            s_PressedKeys.Clear();

            var deferred = new List<Action>(s_Deferred);
            s_Deferred.Clear();
            foreach (Action action in deferred)
            {
                // Exceptions from deferred actions and from LateTick are recorded and logged, and
                // the frame goes on, much as Unity logs an exception thrown by a callback and
                // carries on.
                Guard(action);
            }

            EngineRuntime.StartPhase();
            if (Time.deltaTime > 0f)
            {
                // Unity steps physics at a fixed interval, zero or more times a frame; here it
                // runs once per frame with the whole scaled delta, for example 1/30 s at time
                // scale 1.
                PhysicsWorld.Simulate(Time.deltaTime);
            }
            EngineRuntime.UpdatePhase("Update");
            EngineRuntime.RunCoroutines();
            EngineRuntime.RunInvokes();
            EngineRuntime.UpdatePhase("LateUpdate");
            Guard(LateTick);

            foreach (AsyncOperation op in SceneManager.s_Loads.ToArray())
            {
                // A queued async load reports 0.3, 0.6 and 0.9 over three frames and, if
                // activation is allowed, loads on the fourth frame, while Unity's timing follows
                // the real load.
                if (op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation)
                {
                    SceneManager.s_Loads.Remove(op);
                    LoadScene(op.m_SceneIndex);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            EngineRuntime.ProcessDestroys();
        }

        private static void Guard(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                EngineRuntime.LogException(e);
            }
        }

        public static void Reset()
        {
            Guard(Resetting);
            Resources.s_Prefabs.Clear();
            EngineRuntime.Clear();
            s_Scenes.Clear();
            s_Deferred.Clear();
            s_PressedKeys.Clear();
            Resources.s_Prefabs.Clear();
            SceneManager.s_Loads.Clear();
            SceneManager.s_Active = new Scene { buildIndex = -1, name = "" };
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            PlayerPrefs.Reload();
        }
    }
}
