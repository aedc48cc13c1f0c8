// Stand-in for UnityEngine (Unity engine): Application, Debug, Screen and the language/log enums.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string dataPath
        {
            get { return Environment.GetEnvironmentVariable("GAME_ASSETS_DIR") ?? Path.Combine(AppContext.BaseDirectory, "Assets"); }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only logs the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    // Each message is one line on standard error ([I], [W], [E]) and goes to Application.logMessageReceived.
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message, "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, Environment.StackTrace);
        }

        public static void LogException(Exception exception)
        {
            string stackTrace = exception.StackTrace ?? "";
            string where = stackTrace.Split('\n')[0].Trim();
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + (where.Length > 0 ? " (" + where + ")" : ""), stackTrace);
        }

        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f)
        {
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "[I] " : type == LogType.Warning ? "[W] " : "[E] ";
            Console.Error.WriteLine(prefix + text);
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    /// <summary>
    /// Fixed at 1080 by 1920, where Unity reports the real screen or window size.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    /// <summary>
    /// No Assert member, so the numbers after Error differ from Unity's.
    /// </summary>
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public enum SystemLanguage
    {
        English,
        German,
        Italian,
        Japanese,
        Spanish
    }
}
