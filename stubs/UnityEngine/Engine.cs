// Stand-in for the Unity engine's player loop and scene loading (UnityEngine, UnityEngine.SceneManagement):
// a frame loop that a host drives in simulated time, with messages found by name, coroutines,
// Invoke, deferred destroys and scenes that the host builds by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The host's side of the stand-in: it registers scene builders, builds objects as a scene
    /// load does and runs frames.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal const int PersistentScene = -1;
        internal static int ActiveScene;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<ScriptableObject> s_Assets = new List<ScriptableObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Object> s_Destroy = new List<Object>();
        internal static readonly List<Action> EndOfFrame = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int s_Loading;
        static int s_SceneCount;
        static string s_PendingScene;
        static double s_Time;

        public static string SceneName { get; private set; } = "";

        /// <summary>
        /// Live objects of the loaded scene and those kept across loads, in creation order.
        /// </summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return SceneObjects(); }
        }

        internal static GameObject[] SceneObjects()
        {
            return s_Objects.Where(go => !go.m_Destroyed && !go.IsPrefab).ToArray();
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        /// <summary>
        /// Marks a built object tree as a prefab: it stays out of the scene and gets no messages.
        /// </summary>
        public static void MakePrefab(GameObject go)
        {
            go.m_IsPrefab = true;
        }

        /// <summary>
        /// Runs build with messages held back, then awakes its assets and active objects, so all
        /// references are set before any Awake.
        /// </summary>
        public static void Build(Action build)
        {
            int first = s_Objects.Count;
            s_Loading++;
            try
            {
                build();
            }
            finally
            {
                s_Loading--;
            }
            foreach (ScriptableObject asset in s_Assets.ToArray())
                Send(asset, "Awake");
            s_Assets.Clear();
            foreach (GameObject go in s_Objects.Skip(first).ToArray())
                AwakenObject(go);
        }

        internal static void AwakenAsset(ScriptableObject asset)
        {
            if (s_Loading > 0)
                s_Assets.Add(asset);
            else
                Send(asset, "Awake");
        }

        internal static void Activate(GameObject go)
        {
            AwakenObject(go);
            foreach (Transform child in go.transform.m_Children.ToArray())
                Activate(child.gameObject);
        }

        static void AwakenObject(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                Awaken(c);
        }

        internal static void Awaken(Component component)
        {
            if (s_Loading > 0 || !(component is MonoBehaviour mb) || mb.m_Destroyed)
                return;
            if (mb.gameObject.IsPrefab || mb.gameObject.m_Destroyed || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.m_AwakeCalled)
            {
                mb.m_AwakeCalled = true;
                Send(mb, "Awake");
            }
            if (mb.isActiveAndEnabled)
                Send(mb, "OnEnable");
        }

        internal static void Deactivate(GameObject go)
        {
            // This only stops coroutines. Unity also sends OnDisable to each enabled script of an
            // object that goes inactive, which this stub never sends.
            foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>())
                StopCoroutines(mb);
            foreach (Transform child in go.transform.m_Children)
                Deactivate(child.gameObject);
        }

        /// <summary>
        /// Calls a message by name (private ones and those of base classes too); an exception is
        /// logged and the frame goes on, as in Unity.
        /// </summary>
        public static object Send(object target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message, args.Length);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (s_Methods.TryGetValue((type, name, argc), out MethodInfo found))
                return found;
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(Flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            return s_Methods[(type, name, argc)] = found;
        }

        /// <summary>
        /// Sends a message to every active script, as Unity does with OnApplicationPause.
        /// </summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours())
                Send(mb, message, args);
        }

        static MonoBehaviour[] Behaviours()
        {
            return SceneObjects().SelectMany(go => go.m_Components.OfType<MonoBehaviour>())
                .Where(mb => !mb.m_Destroyed && mb.m_AwakeCalled && mb.isActiveAndEnabled).ToArray();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Routine = routine, m_Owner = owner };
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                s_Coroutines.Remove(co);
                return;
            }
            object wait = co.m_Routine.Current;
            co.m_Wait = wait is WaitForSeconds seconds ? s_Time + seconds.m_Seconds : wait;
            co.m_Frame = Time.frameCount;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            s_Coroutines.RemoveAll(co => co.m_Owner == (object)owner);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            s_Invokes.Add((owner, method, (float)(s_Time + time)));
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !s_Destroy.Contains(obj))
                s_Destroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray())
                    if (!(c is Transform))
                        DestroyNow(c);
                go.transform.m_Destroyed = true;
                go.transform.SetParent(null);
                s_Objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                    return;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    // Unity sends OnDisable before OnDestroy to an enabled script, but this stub
                    // sends only OnDestroy.
                    if (mb.m_AwakeCalled)
                        Send(mb, "OnDestroy");
                }
                c.gameObject.m_Components.Remove(c);
            }
            obj.m_Destroyed = true;
        }

        internal static void RequestScene(string name)
        {
            s_PendingScene = name;
        }

        /// <summary>
        /// One frame: Starts, Updates, Invokes, coroutines, camera callbacks, end of frame (its
        /// coroutines, then screenshots), deferred destroys and a requested scene load.
        /// </summary>
        public static void Frame()
        {
            s_Time += FrameTime;
            // Every frame lasts exactly FrameTime, so deltaTime and unscaledDeltaTime are always
            // equal. In Unity both follow real frame time, and deltaTime also follows
            // Time.timeScale.
            Time.deltaTime = Time.unscaledDeltaTime = FrameTime;
            Time.time = (float)s_Time;
            Time.frameCount++;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_StartCalled || !mb.isActiveAndEnabled || mb.m_Destroyed)
                    continue;
                mb.m_StartCalled = true;
                if (Send(mb, "Start") is IEnumerator routine)
                    StartCoroutine(mb, routine);
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.m_StartCalled && mb.isActiveAndEnabled && !mb.m_Destroyed)
                    Send(mb, "Update");
            foreach (var call in s_Invokes.Where(i => i.time <= s_Time + 1e-4).ToArray())
            {
                s_Invokes.Remove(call);
                if (call.owner != null)
                    Send(call.owner, call.method);
            }
            ResumeCoroutines(false);
            foreach (Camera cam in SceneObjects().Select(go => go.GetComponent<Camera>()).Where(c => c != null && c.isActiveAndEnabled).ToArray())
                foreach (string message in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                    foreach (MonoBehaviour mb in cam.gameObject.GetComponents<MonoBehaviour>())
                        Send(mb, message);
            ResumeCoroutines(true);
            foreach (Action action in EndOfFrame.ToArray())
                action();
            EndOfFrame.Clear();
            // Queued destroys run after the camera callbacks and the end-of-frame work, where
            // Unity finishes them after the Update loop and before rendering. So an object
            // destroyed in Update still gets OnPreCull and OnPostRender here.
            while (s_Destroy.Count > 0)
            {
                Object obj = s_Destroy[0];
                s_Destroy.RemoveAt(0);
                DestroyNow(obj);
            }
            if (s_PendingScene != null)
                LoadScene();
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!s_Coroutines.Contains(co) || (co.m_Wait is WaitForEndOfFrame) != endOfFrame)
                    continue;
                bool ready = endOfFrame || (co.m_Wait is double until ? s_Time >= until - 1e-4 : Time.frameCount > co.m_Frame);
                if (ready)
                    Step(co);
            }
        }

        static void LoadScene()
        {
            string name = s_PendingScene;
            s_PendingScene = null;
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: the host builds no scene of that name.");
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.parent == null && go.m_Scene != PersistentScene)
                    DestroyNow(go);
            ActiveScene = ++s_SceneCount;
            SceneName = name;
            Build(build);
        }

        /// <summary>
        /// Plays that much simulated time, a frame at a time.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
                Frame();
        }

        /// <summary>
        /// Destroys every object and clears the loop, so a host or a test starts from nothing.
        /// </summary>
        public static void Reset()
        {
            // The newest first, so a scene's scripts go before the objects kept across scenes.
            foreach (GameObject go in s_Objects.AsEnumerable().Reverse().ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroy.Clear();
            EndOfFrame.Clear();
            s_PendingScene = null;
            SceneName = "";
            s_Time = 0;
            Time.time = 0;
            Time.frameCount = 0;
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            s_Loading++;
            try
            {
                copy = CloneTree(source, map);
            }
            finally
            {
                s_Loading--;
            }
            copy.name = source.name + "(Clone)";
            copy.m_Scene = ActiveScene;
            copy.transform.SetParent(parent);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            if (copy.activeInHierarchy)
                Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components)
                if (!(c is Transform) && !c.m_Destroyed)
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.m_Children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        // Copies what Unity serializes: a script's public and [SerializeField] fields, and the
        // state of the engine's own components; references into the copied tree are remapped.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(Flags))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
            if (from is Behaviour behaviour)
                ((Behaviour)to).enabled = behaviour.enabled;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object obj:
                    return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case Events.UnityEvent _:
                    // Listeners added at run time are not copied.
                    return Activator.CreateInstance(value.GetType());
                case Array array:
                    Array items = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        items.SetValue(CopyValue(array.GetValue(i), map), i);
                    return items;
                case IList list when value.GetType().IsGenericType:
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        copy.Add(CopyValue(item, map));
                    return copy;
            }
            return value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame: the objects not kept are destroyed and the host
        /// builds the named scene.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.SceneName };
        }
    }
}
