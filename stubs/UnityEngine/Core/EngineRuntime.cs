// Stand-in for the engine's player loop: object lifecycle, messages, serialized-field copies, coroutines, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class EngineRuntime
    {
        internal const int DontDestroyScene = -1;
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<GameObject> s_Built = new List<GameObject>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> s_TimedDestroy = new List<KeyValuePair<float, Object>>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        internal static readonly List<Exception> s_Exceptions = new List<Exception>();
        internal static int s_BuildDepth, s_AssetDepth, s_SceneHandle;

        private class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float at, repeat;
            public int frame;
        }

        internal static List<GameObject> LiveObjects { get { return new List<GameObject>(s_Objects); } }

        internal static void Register(GameObject go)
        {
            if (s_AssetDepth > 0)
            {
                go.m_IsAsset = true;
                return;
            }
            go.m_Scene = s_SceneHandle;
            s_Objects.Add(go);
            if (s_BuildDepth > 0)
            {
                s_Built.Add(go);
            }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
        }

        internal static bool Quiet(GameObject go) { return go.m_IsAsset || s_BuildDepth > 0 || go.m_Destroyed; }

        internal static void BeginBuild() { s_BuildDepth++; }

        internal static void EndBuild()
        {
            if (--s_BuildDepth > 0)
            {
                return;
            }
            var built = new List<GameObject>(s_Built);
            s_Built.Clear();
            foreach (GameObject go in built)
            {
                if (go.activeInHierarchy)
                {
                    WakeObject(go);
                }
            }
        }

        #region Lifecycle
        internal static void ComponentAdded(Component c)
        {
            if (!Quiet(c.m_GameObject) && c is MonoBehaviour mb && c.m_GameObject.activeInHierarchy)
            {
                WakeBehaviour(mb);
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (Quiet(go))
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                Wake(go);
            }
            else if (was && !now)
            {
                Sleep(go);
            }
        }

        internal static void ParentChanged(GameObject go, bool was)
        {
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null && !go.m_IsAsset)
            {
                SetScene(go, parent.m_GameObject.m_Scene);
            }
            ActiveChanged(go, was);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || Quiet(b.m_GameObject) || !b.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled)
            {
                WakeBehaviour(mb);
            }
            else if (mb.m_OnEnabled)
            {
                mb.m_OnEnabled = false;
                Call(mb, "OnDisable");
            }
        }

        private static void Wake(GameObject go)
        {
            WakeObject(go);
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf && go.activeInHierarchy)
                {
                    Wake(child.m_GameObject);
                }
            }
        }

        private static void WakeObject(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    WakeBehaviour(mb);
                }
            }
        }

        private static void WakeBehaviour(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.m_Destroyed && mb.enabled && !mb.m_OnEnabled && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Sleep(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb.m_OnEnabled)
                    {
                        mb.m_OnEnabled = false;
                        Call(mb, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    Sleep(child.m_GameObject);
                }
            }
        }
        #endregion

        #region Messages
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (s_Methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && (n == 0 || (withArg && n == 1)) && (found == null || n == 1))
                    {
                        found = m;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_Methods[key] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour mb, string message, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, withArg);
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static bool SendToObject(GameObject go, string message, object arg)
        {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    any |= Call(mb, message, arg, true);
                }
            }
            return any;
        }

        internal static void LogException(Exception e)
        {
            s_Exceptions.Add(e);
            string trace = e.StackTrace ?? "";
            int cut = trace.IndexOf('\n', Math.Min(trace.Length, 1));
            // Unity's Debug.LogException keeps the full stack trace, but this writes one error
            // line with only the first trace line after the type and message.
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + (cut > 0 ? trace.Substring(0, cut) : trace).Trim());
        }
        #endregion

        #region Destroy
        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (t > 0f)
            {
                s_TimedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            }
            else if (!s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            // Unity refuses to destroy a Transform and logs an error, whereas here the request is
            // dropped silently.
            if (Object.IsNull(obj) || obj is Transform)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.m_IsAsset)
                {
                    Sleep(go);
                }
                CallOnDestroy(go);
                if (go.m_Transform.m_Parent != null)
                {
                    go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                }
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_OnEnabled)
                    {
                        mb.m_OnEnabled = false;
                        Call(mb, "OnDisable");
                    }
                    if (mb.m_Awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                    StopCoroutines(mb);
                    CancelInvoke(mb, null);
                }
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                {
                    Call(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CallOnDestroy(child.m_GameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    CancelInvoke(mb, null);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                MarkDestroyed(child.m_GameObject);
            }
        }

        internal static void ProcessDestroys()
        {
            for (int i = s_TimedDestroy.Count - 1; i >= 0; i--)
            {
                if (Time.time >= s_TimedDestroy[i].Key)
                {
                    s_PendingDestroy.Add(s_TimedDestroy[i].Value);
                    s_TimedDestroy.RemoveAt(i);
                }
            }
            var pending = new List<Object>(s_PendingDestroy);
            s_PendingDestroy.Clear();
            foreach (Object o in pending)
            {
                DestroyNow(o);
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (!Object.IsNull(go) && !go.m_IsAsset)
            {
                // Unity applies DontDestroyOnLoad only to root objects or their components and
                // warns otherwise, but here a child object keeps its whole root hierarchy.
                SetScene(go.m_Transform.root.m_GameObject, DontDestroyScene);
            }
        }

        private static void SetScene(GameObject go, int scene)
        {
            go.m_Scene = scene;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                SetScene(child.m_GameObject, scene);
            }
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in LiveObjects)
            {
                if (!go.m_Destroyed && go.m_Scene != DontDestroyScene && go.m_Transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            foreach (GameObject go in LiveObjects)
            {
                if (!go.m_Destroyed && go.m_Scene != DontDestroyScene)
                {
                    DestroyNow(go);
                }
            }
        }
        #endregion

        #region Serialized fields and Instantiate
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !IsSerializable(f.FieldType))
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            return s_Fields[type] = list.ToArray();
        }

        private static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && IsSerializable(e);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer || (t.Namespace ?? "").StartsWith("System"))
            {
                return false;
            }
            return t.IsSerializable;
        }

        private static object Create(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static void FillDefaults(object obj, int depth)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(obj);
                if (v == null)
                {
                    if (ft == typeof(string))
                    {
                        v = "";
                    }
                    else if (ft.IsArray)
                    {
                        v = Array.CreateInstance(ft.GetElementType(), 0);
                    }
                    else if (IsList(ft))
                    {
                        v = Activator.CreateInstance(ft);
                    }
                    else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && depth < 7)
                    {
                        v = Create(ft);
                        FillDefaults(v, depth + 1);
                    }
                    else
                    {
                        continue;
                    }
                    f.SetValue(obj, v);
                }
                else if (!ft.IsValueType && !(v is Object) && !(v is string) && !(v is IEnumerable) && depth < 7)
                {
                    FillDefaults(v, depth + 1);
                }
            }
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (v is IList list)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            if (depth > 7)
            {
                return null;
            }
            object inst = Create(v.GetType());
            CopyFields(v, inst, map, depth + 1);
            return inst;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if (Object.IsNull(source))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            BeginBuild();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            try
            {
                clone = CloneHierarchy(source, null, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map)
                {
                    if (pair.Key is Component c)
                    {
                        CopyFields(c, pair.Value, map, 0);
                    }
                }
                clone.m_Transform.m_LocalPosition = position ?? source.m_Transform.position;
                clone.m_Transform.m_LocalRotation = rotation ?? source.m_Transform.rotation;
            }
            finally
            {
                EndBuild();
            }
            return (Object)map[original];
        }

        private static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.m_Transform.GetType());
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
                go.m_Scene = parent.m_GameObject.m_Scene;
            }
            foreach (Component c in src.m_Components)
            {
                if (!(c is Transform) && !c.m_Destroyed)
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    Attach(go, copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                CloneHierarchy(child.m_GameObject, go.m_Transform, map);
            }
            return go;
        }
        #endregion

        #region Coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator inner)
                {
                    co.stack.Push(inner);
                    continue;
                }
                // Any other yielded value, including null and Unity's WaitForEndOfFrame or
                // WaitForFixedUpdate, resumes in the next frame's coroutine pass after Update,
                // whereas Unity resumes WaitForEndOfFrame at the end of the current frame and
                // WaitForFixedUpdate after physics.
                co.wait = top.Current;
                co.frame = Time.frameCount;
                co.until = co.wait is WaitForSeconds w ? Time.time + w.m_Seconds : 0f;
                return;
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null)
            {
                co.done = true;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    co.done = true;
                }
            }
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.done || co.frame >= Time.frameCount)
                {
                    continue;
                }
                object w = co.wait;
                bool ready = w is WaitForSeconds ? Time.time >= co.until
                    : w is AsyncOperation op ? op.isDone
                    : w is Coroutine other ? other.done
                    : true;
                if (ready)
                {
                    Advance(co);
                }
            }
            s_Coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + time, repeat = repeat, frame = Time.frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            s_Invokes.RemoveAll(e => ReferenceEquals(e.target, target) && (method == null || e.method == method));
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.target.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (e.frame >= Time.frameCount || Time.time < e.at || !s_Invokes.Contains(e))
                {
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.at += e.repeat;
                }
                else
                {
                    s_Invokes.Remove(e);
                }
                if (!Call(e.target, e.method))
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                }
            }
        }
        #endregion

        #region Frame phases
        internal static void StartPhase()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (mb.m_Awoken && !mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed)
                    {
                        mb.m_Started = true;
                        any = true;
                        Call(mb, "Start");
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        internal static void UpdatePhase(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed)
                {
                    Call(mb, message);
                }
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects)
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is MonoBehaviour mb && mb.m_OnEnabled)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        internal static void Clear()
        {
            for (int pass = 0; pass < 5 && s_Objects.Count > 0; pass++)
            {
                foreach (GameObject go in LiveObjects)
                {
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            // Objects made during that teardown (a singleton asked for in OnDisable) must not outlive the reset.
            LiveObjects.ForEach(MarkDestroyed);
            s_Objects.Clear();
            s_Built.Clear();
            s_PendingDestroy.Clear();
            s_TimedDestroy.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Exceptions.Clear();
            s_BuildDepth = 0;
            s_AssetDepth = 0;
        }
        #endregion
    }
}
