// Stands in for UnityEngine.SceneManagement.SceneManager: a scene is built by the builder that the host (the Player, a test)
// registered under its name. Loading one (Single) destroys every object not marked DontDestroyOnLoad and then builds the new
// scene: at the end of the frame when asked during a frame (as Unity loads it before the next), at once between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        static Scene active;

        /// <summary>Registers (or replaces) the builder of the scene called sceneName: it makes the scene's objects.</summary>
        public static void Register(string sceneName, Action build)
        {
            builders.RemoveAll(kv => kv.Key == sceneName);
            builders.Add(new KeyValuePair<string, Action>(sceneName, build));
        }

        // Engine.Reset: no scene is loaded any more (the builders stay registered)
        internal static void Clear() { active = default(Scene); }

        public static int sceneCount { get { return active.IsValid() ? 1 : 0; } }
        public static int sceneCountInBuildSettings { get { return builders.Count; } }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= builders.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded.");
                return;
            }
            LoadScene(builders[sceneBuildIndex].Key, mode);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            int index = builders.FindIndex(kv => string.Equals(kv.Key, sceneName, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            bool inFrame = Engine.phase != Engine.Phase.Idle;
            if (mode == LoadSceneMode.Single)
                foreach (var go in new List<GameObject>(Engine.AllGameObjects()))
                    if (go.transform.parent == null && !go.dontDestroyOnLoad)
                    {
                        if (inFrame) Object.Destroy(go);
                        else Object.DestroyImmediate(go);
                    }
            var build = builders[index];
            Action load = () =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    active = new Scene(build.Key, index);
                    Engine.levelLoadTime = Engine.time;
                }
                build.Value();
            };
            // the frame's destroys run in order, so this one comes after the old scene's objects are gone
            if (inFrame) Object.Destroy(new PendingLoad { run = load });
            else load();
        }

        class PendingLoad : Object
        {
            public Action run;

            internal override void OnDestroyInternal() { run(); }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            return new AsyncOperation();
        }
    }
}
