// Stand-in for UnityEngine.SceneManagement. Scenes are not files here: loading a scene destroys
// every root object not kept with DontDestroyOnLoad, makes the new name the active scene and
// raises sceneLoaded, where the host builds that scene's objects. The load happens at the end of
// the frame in which it was asked for, as in Unity.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string name)
        {
            sceneName = name;
        }

        public string name
        {
            get { return sceneName; }
        }
    }

    public static class SceneManager
    {
        private static Scene active = new Scene("");

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }

        internal static void Load(string sceneName)
        {
            Host.UnloadScene();
            active = new Scene(sceneName);
            Debug.Log("Scene loaded: " + sceneName);
            if (sceneLoaded != null)
            {
                sceneLoaded(active, LoadSceneMode.Single);
            }
        }

        internal static void Reset()
        {
            active = new Scene("");
            sceneLoaded = null;
        }
    }
}
