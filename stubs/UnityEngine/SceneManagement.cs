// Stand-in for Unity's scene manager, not Unity's code: LoadScene asks the stand-in player
// (Engine) to swap scenes at the end of the frame, and sceneLoaded is raised once the new
// scene is built and awake.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);

        internal static void ClearCallbacks() => sceneLoaded = null;
    }
}
