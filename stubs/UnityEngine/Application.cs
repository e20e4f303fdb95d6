// Stand-ins for UnityEngine.Debug, Application, Resources, Cursor and Screen (Unity is not available
// here). Debug prints to the console; Application's paths and names and the screen size are the
// host's settings (Engine); Quit ends the host's loop; Resources answers from the assets the host
// registered. Written from Unity's documented behaviour for this project.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Logs go to the console and to the log event, while paths, the screen size, the cursor and
    /// resources come from the host's Engine settings.
    /// </summary>
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, string message)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            Application.Raise_Log(message, type);
        }

        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null"); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null"); }
        /// <summary>
        /// The context object is ignored here, whereas Unity uses it to mark the object the message
        /// belongs to.
        /// </summary>
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception?.ToString()); }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise_Log(string message, LogType type) { logMessageReceived?.Invoke(message, "", type); }

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static string persistentDataPath { get { return Engine.Persistent_Data_Path; } }
        public static string productName { get { return Engine.Product_Name; } }

        public static void Quit() { Quit(0); }
        /// <summary>
        /// The exit code is ignored here, whereas Unity hands it to the ending player process.
        /// </summary>
        public static void Quit(int exitCode)
        {
            foreach (var behaviour in Engine.s_Behaviours.ToArray()) Engine.Send(behaviour, "OnApplicationQuit");
            Engine.Quit_Requested = true;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Engine.Find_Resource(path) as T; }
    }

    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Engine.Cursor_Texture = texture;
        }
    }

    public static class Screen
    {
        public static int width { get { return Engine.Screen_Width; } }
        public static int height { get { return Engine.Screen_Height; } }
        public static bool fullScreen { get; set; } = true;
    }
}
