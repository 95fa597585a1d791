// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement) and the one type of
// UnityEngine.Events and UnityEngine.EventSystems that the scripts' using lines need. Scenes hold no
// files here: the host builds a scene's objects when sceneLoaded is raised.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// An empty EventSystem, which raises no pointer or navigation events; Unity's EventSystem
    /// sends these through its input modules.
    /// </summary>
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// A coroutine that yields one goes on next frame whether or not isDone is set, because
    /// Player.Step has no case for it. Unity waits for the operation to finish.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeScene = "";
        internal static string loadingScene;
        static readonly List<KeyValuePair<string, LoadSceneMode?>> requests = new List<KeyValuePair<string, LoadSceneMode?>>();
        static readonly List<AsyncOperation> unloads = new List<AsyncOperation>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { requests.Add(new KeyValuePair<string, LoadSceneMode?>(sceneName, mode)); }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            requests.Add(new KeyValuePair<string, LoadSceneMode?>(sceneName, null));
            unloads.Add(op);
            return op;
        }

        internal static void Reset() { activeScene = ""; loadingScene = null; requests.Clear(); unloads.Clear(); sceneLoaded = null; }

        static void DestroyScene(System.Func<string, bool> which)
        {
            foreach (GameObject go in Player.objects.ToList())
                if (!go.destroyed && go.transform.parent == null && which(go.sceneName)) Player.DestroyNow(go);
        }

        internal static void CarryOutLoads()
        {
            while (requests.Count > 0)
            {
                var request = requests[0];
                requests.RemoveAt(0);
                if (request.Value == null)
                {
                    DestroyScene(s => s == request.Key);
                    unloads[0].isDone = true;
                    unloads.RemoveAt(0);
                    continue;
                }
                if (request.Value == LoadSceneMode.Single)
                {
                    DestroyScene(s => s != Player.DontDestroyScene);
                    activeScene = request.Key;
                    Time.timeSinceLevelLoad = 0;
                }
                else loadingScene = request.Key;
                try { sceneLoaded?.Invoke(new Scene { name = request.Key }, request.Value.Value); }
                finally { loadingScene = null; }
            }
        }
    }
}
