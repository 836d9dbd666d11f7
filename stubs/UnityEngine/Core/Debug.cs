// Stand-in for UnityEngine.Debug, Application and RuntimePlatform (engine): the log goes to standard error, with
// errors and exceptions counted in EngineLoop.ErrorCount; the app's data folder, platform and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        // A release build's, as a phone's shipped game is.
        public static bool isDebugBuild => false;

        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);

        public static void LogError(object message)
        {
            EngineLoop.ErrorCount++;
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.ErrorCount++;
            Console.Error.WriteLine("Exception: " + exception);
        }

        // Nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        // UNITY_PERSISTENT_DATA_PATH when set, else a folder under the user's local data.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EndlessRunner")
                    : path;
            }
        }

        // A phone's, as Screen and SystemInfo are: the downloaded bundles' manifest bundle is "Android".
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static int targetFrameRate { get; set; } = -1;

        // OnApplicationQuit to the scripts of running objects, then the host's loop ends.
        public static void Quit()
        {
            if (!EngineLoop.QuitRequested)
            {
                EngineLoop.SendToRunning("OnApplicationQuit");
                EngineLoop.QuitRequested = true;
            }
        }
    }
}
