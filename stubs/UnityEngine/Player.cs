// Stand-in for the Unity engine's player loop and its small static services (Time, Application, Debug,
// Cursor, PlayerPrefs, JsonUtility, Resources). Player is the host side: the tests and the example call
// Frame/Run/Reset to do what the engine's player does; it is not engine API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Action<float>> tweeners = new List<Action<float>>();
        internal static int frameCount;

        /// <summary>True once the game has called Application.Quit.</summary>
        public static bool HasQuit { get; internal set; }

        internal static string SceneForNewObjects { get { return SceneManager.loadingScene ?? SceneManager.activeScene; } }

        /// <summary>Destroys every object and clears scenes, time, input and PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            pendingDestroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            tweeners.Clear();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            XboxCtrlrInput.XCI.Reset();
            PlayerPrefs.values.Clear();
            HasQuit = false;
        }

        /// <summary>Runs frames of 1/60 s until that much scaled game time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - 0.0001f;
            int guard = 0;
            while (Time.time < end && !HasQuit && guard++ < 1000000) Frame();
        }

        /// <summary>One frame of the engine's player loop.</summary>
        public static void Frame(float seconds = 1f / 60f)
        {
            frameCount++;
            Time.Advance(seconds);
            Input.BeginFrame();
            XboxCtrlrInput.XCI.BeginFrame();

            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    object r = Send(mb, "Start");
                    if (r is IEnumerator e) mb.StartCoroutine(e);
                }

            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");

            foreach (Invocation inv in invokes.ToList())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                if (inv.target == null) { invokes.Remove(inv); continue; }
                if (inv.repeat < 0) invokes.Remove(inv); else inv.due += Mathf.Max(inv.repeat, 0.0001f);
                Send(inv.target, inv.method);
            }

            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.atEndOfFrame || co.steppedFrame >= frameCount) continue;
                if (co.waitingOn != null && !co.waitingOn.done) continue;
                if (co.until > Time.time) continue;
                Step(co);
            }

            foreach (Action<float> tween in tweeners.ToList()) tween(Time.deltaTime);

            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");

            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.atEndOfFrame) Step(co);
            coroutines.RemoveAll(c => c.done);

            foreach (var pending in pendingDestroys.ToList())
                if (pending.Value <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.Key);
                }

            SceneManager.CarryOutLoads();
        }

        internal static void Step(Coroutine co)
        {
            co.steppedFrame = frameCount;
            co.atEndOfFrame = false;
            co.waitingOn = null;
            co.until = 0;
            while (!co.done)
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is WaitForSeconds w) { co.until = Time.time + w.seconds; return; }
                if (current is WaitForEndOfFrame) { co.atEndOfFrame = true; return; }
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (current is Coroutine other) { if (other.done) continue; co.waitingOn = other; return; }
                return;
            }
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo FindMessage(Type type, string name, int parameters)
        {
            Dictionary<string, MethodInfo> cache;
            if (!messageCache.TryGetValue(type, out cache)) messageCache[type] = cache = new Dictionary<string, MethodInfo>();
            string key = name + "/" + parameters;
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return cache[key] = found;
        }

        /// <summary>Calls a message on a behaviour, as the engine does, logging what it throws.</summary>
        internal static object Send(Component target, string message, params object[] args)
        {
            MethodInfo m = FindMessage(target.GetType(), message, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            var found = new List<T>();
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is T t && !c.destroyed) found.Add(t);
            return found.Where(c => !c.destroyed);
        }

        internal static List<T> AllObjects<T>(bool includeInactive) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in objects)
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components)
                    if (c is T t && !c.destroyed && (includeInactive || !(c is Behaviour b) || b.enabled)) found.Add(t);
            }
            return found;
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (!(c is MonoBehaviour mb)) return;
            Send(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Hierarchy(go).ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (!c.awoken) Awaken(c);
                    else if (c is MonoBehaviour mb && mb.enabled) Send(mb, "OnEnable");
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (GameObject g in Hierarchy(go).ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToList())
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        if (mb.enabled) Send(mb, "OnDisable");
                        foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, mb)) co.done = true;
                    }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToList()) DestroyComponent(c, active);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabled) Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
            }
            c.destroyed = true;
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, c)) co.done = true;
            invokes.RemoveAll(i => ReferenceEquals(i.target, c));
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale = 1f;

        internal static void Advance(float seconds)
        {
            // deltaTime is the given step times timeScale with no cap, unlike Unity, which limits
            // it by Time.maximumDeltaTime.
            deltaTime = seconds * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset() { deltaTime = 0; time = 0; timeSinceLevelLoad = 0; timeScale = 1f; }
    }

    public static class Application
    {
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// Quit only sets HasQuit, which ends Player.Run early. Unity instead closes the player and
        /// ignores the call in the editor.
        /// </summary>
        public static void Quit() { Player.HasQuit = true; }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
    }

    public static class Debug
    {
        /// <summary>
        /// Log and LogError only print the message to standard output and standard error. Unity
        /// writes them to its console and log file with the calling stack trace.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Cursor
    {
        /// <summary>
        /// A plain field that only stores the value, whereas Unity's property also shows or hides
        /// the system cursor.
        /// </summary>
        public static bool visible = true;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and Player.Reset clears them, so nothing is kept
        /// between runs, unlike Unity, which saves PlayerPrefs to disk.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // Parsing goes through System.Text.Json, which also sets public properties and throws
            // JsonException on bad text. Unity's JsonUtility fills only serializable fields and
            // throws ArgumentException.
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only objects in Player.objects come back, inactive and disabled ones included. Unity's
        /// FindObjectsOfTypeAll also returns loaded assets such as ScriptableObjects, textures and
        /// prefabs.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Player.AllObjects<T>(true).ToArray(); }
    }
}
