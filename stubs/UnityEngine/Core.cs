// Stand-in for Unity's static services: Time, Debug, Application, Screen, Input, PlayerPrefs, Resources, Handheld.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time => Engine.inFixed ? Engine.fixedTime : Engine.time;
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : Engine.frameDelta * timeScale;
        public static float unscaledTime => Engine.clock;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, type);
        }

        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception exception) => Write(exception, LogType.Exception);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static int targetFrameRate = -1;

        internal static void Raise(string text, LogType type) => logMessageReceived?.Invoke(text, string.Empty, type);

        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") ?? "data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Vibrate");
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920x1080 here; Unity reports the actual window or device
        /// resolution.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.KeyDown(key);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> _prefs;

        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (_prefs == null)
                    _prefs = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                return _prefs;
            }
        }

        internal static void Reload() => _prefs = null;

        static string Get(string key, char type) => Prefs.TryGetValue(key, out var v) && v[0] == type ? v.Substring(2) : null;

        static void Set(string key, char type, string value)
        {
            // Every Set writes the whole file to disk at once; Unity keeps changes in memory until
            // Save or a normal quit.
            Prefs[key] = type + ":" + value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString());
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs));
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }
}
