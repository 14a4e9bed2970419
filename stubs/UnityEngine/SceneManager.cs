// Stand-in for Unity's scene loading, which comes with the engine that this machine lacks: it
// records the scene asked for and, at the end of the frame, unloads the current one and lets the
// start build the new one's part.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene last asked for.
        /// </summary>
        public static string requestedScene;
        static bool pending;

        /// <summary>
        /// Raised with the scene's name once it has replaced the current one.
        /// </summary>
        public static event Action<string> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            requestedScene = sceneName;
            pending = true;
        }

        internal static void LoadPending()
        {
            if (!pending) return;
            pending = false;
            Engine.UnloadScene();
            sceneLoaded?.Invoke(requestedScene);
        }
    }
}
