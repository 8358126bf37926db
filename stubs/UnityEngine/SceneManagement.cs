// Stand-in for UnityEngine.SceneManagement and AsyncOperation (the engine cannot be had here, nor scene files): the host builds a scene's objects in sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int frame = EngineLoop.frame;
        internal Action complete;

        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        /// <summary>The scene whose sceneLoaded handlers are running: root objects created then belong to it.</summary>
        internal static string loading;
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(() =>
            {
                loading = sceneName;
                try { sceneLoaded?.Invoke(new Scene(sceneName), mode); }
                finally { loading = null; }
            });
        }

        /// <summary>Destroys, when done, the root objects created while the scene's sceneLoaded ran, with their children.</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return Queue(() =>
            {
                foreach (GameObject go in GameObject.live.ToArray())
                {
                    if (go.transform.parent is null && go.sceneName == sceneName) { Object.Destroy(go); }
                }
            });
        }

        static AsyncOperation Queue(Action complete)
        {
            AsyncOperation op = new AsyncOperation { complete = complete };
            pending.Add(op);
            return op;
        }

        /// <summary>Completes the operations started before this frame.</summary>
        internal static void Step()
        {
            foreach (AsyncOperation op in pending.ToArray())
            {
                if (op.frame >= EngineLoop.frame) { continue; }
                pending.Remove(op);
                op.isDone = true;
                op.complete();
            }
        }

        internal static void Clear()
        {
            pending.Clear();
            loading = null;
        }
    }
}
