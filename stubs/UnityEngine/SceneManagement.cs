// Stand-in for the Unity engine API (UnityEngine.SceneManagement): a plain replacement written from the game's callers; a scene is built by code that the host registers under its name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() => name != null;

        // The root objects, in creation order.
        public GameObject[] GetRootGameObjects() => Host.RootObjects;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static string s_Active;

        // Host API: the code that builds the scene of that name.
        public static void RegisterScene(string name, Action build) => s_Builders[name] = build;

        // At the end of the current frame: every root object is destroyed, then the scene is built again.
        public static void LoadScene(string sceneName)
        {
            if (Known(sceneName)) Engine.pendingScene = sceneName;
        }

        static bool Known(string sceneName)
        {
            if (s_Builders.ContainsKey(sceneName)) return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        public static Scene GetActiveScene() => new Scene { name = s_Active ?? "" };

        internal static void LoadNow(string sceneName)
        {
            if (!Known(sceneName)) return;
            Engine.DestroyAllRoots();
            s_Active = sceneName;
            Engine.Build(s_Builders[sceneName]);
        }
    }
}
