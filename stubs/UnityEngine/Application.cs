// Stand-in for UnityEngine's Application, Time, Input, Screen, Debug and SystemInfo. The host
// sets what a device would report: the platform, network reachability, keys held down and the
// pointer position. persistentDataPath comes from the UNITY_PERSISTENT_DATA_PATH environment
// variable (else a folder in the user's local application data); OpenURL logs and records the
// address instead of opening it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer,
        WP8Player,
        WSAPlayerX86,
        WSAPlayerX64,
        WSAPlayerARM
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum KeyCode
    {
        Escape,
        Space
    }

    public static class Application
    {
        private static string dataFolder;

        public static readonly List<string> openedURLs = new List<string>();

        public static RuntimePlatform platform { get; set; }

        public static NetworkReachability internetReachability { get; set; }

        public static bool isQuitting { get; private set; }

        static Application()
        {
            Reset();
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.LinuxPlayer;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            isQuitting = false;
            openedURLs.Clear();
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string persistentDataPath
        {
            get
            {
                if (dataFolder == null)
                {
                    string folder = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(folder))
                    {
                        folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "EscapeEngine");
                    }
                    Directory.CreateDirectory(folder);
                    dataFolder = Path.GetFullPath(folder).Replace('\\', '/').TrimEnd('/');
                }
                return dataFolder;
            }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.Replace('\\', '/').TrimEnd('/'); }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            openedURLs.Add(url);
        }

        /// <summary>
        /// Sends OnApplicationQuit to the running scripts and marks the application as quitting;
        /// the host stops its loop.
        /// </summary>
        public static void Quit()
        {
            if (!isQuitting)
            {
                isQuitting = true;
                Host.Broadcast("OnApplicationQuit", null);
            }
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float time { get; private set; }

        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            time = 0f;
            frameCount = 0;
        }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> heldThisFrame = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// For the host: holds a key down or lets it go; GetKeyDown and GetKeyUp report the change
        /// during the next frame.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        internal static void BeginFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(heldThisFrame);
            heldThisFrame.Clear();
            heldThisFrame.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear();
            heldLastFrame.Clear();
            heldThisFrame.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key)
        {
            return heldThisFrame.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return heldThisFrame.Contains(key) && !heldLastFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !heldThisFrame.Contains(key) && heldLastFrame.Contains(key);
        }
    }

    public static class Screen
    {
        static Screen()
        {
            width = 1280;
            height = 720;
        }

        public static int width { get; set; }

        public static int height { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName.ToLowerInvariant(); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }
}
