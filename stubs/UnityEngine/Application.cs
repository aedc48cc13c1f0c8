// Stand-in for UnityEngine (Unity engine): Application, Debug, Screen and the platform/language/log enums.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate { get; set; } = -1;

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

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            EngineHost.Quit();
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

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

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

        public static float dpi
        {
            get { return 420f; }
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans,
        Arabic,
        Basque,
        Belarusian,
        Bulgarian,
        Catalan,
        Chinese,
        Czech,
        Danish,
        Dutch,
        English,
        Estonian,
        Faroese,
        Finnish,
        French,
        German,
        Greek,
        Hebrew,
        Hungarian,
        Icelandic,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Latvian,
        Lithuanian,
        Norwegian,
        Polish,
        Portuguese,
        Romanian,
        Russian,
        SerboCroatian,
        Slovak,
        Slovenian,
        Spanish,
        Swedish,
        Thai,
        Turkish,
        Ukrainian,
        Vietnamese,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }
}
