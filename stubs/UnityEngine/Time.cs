// Stand-in for Unity's Time, Application, Screen and Debug: game clock, paths and platform, log lines.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f, levelLoadTime;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Advances only when Advance runs a frame, so it stays still within a frame here, unlike
        /// Unity, where it reads a real clock on every call.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        /// <summary>
        /// No smoothing in this stub: it equals the last deltaTime, while Unity averages it over
        /// recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Only stored here: Advance never caps deltaTime by it, unlike Unity.
        /// </summary>
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * scale;
            time += deltaTime;
        }
        internal static void LevelLoaded() => levelLoadTime = time;
        internal static void ResetAll()
        {
            scale = 1f; levelLoadTime = 0f; time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; frameCount = 0;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string data = AppContext.BaseDirectory.TrimEnd('/', '\\');
        static string persistent = Path.Combine(Directory.GetCurrentDirectory(), "save");
        public static string dataPath { get => data; set => data = value; }
        public static string persistentDataPath { get => persistent; set => persistent = value; }
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool isPlaying => true;
        public static string identifier { get; set; } = "com.example.match3";
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only writes a log line in this stub; Unity opens the address.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit() => Engine.ApplicationQuit();
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi => 96f;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.AddLog(Str(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Engine.AddLog("Warning: " + Str(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Engine.AddLog("Error: " + Str(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Engine.AddLog("Exception: " + exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        static string Str(object m) => m == null ? "Null" : m.ToString();
    }
}
