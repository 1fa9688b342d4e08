// Stand-in for Unity's platform and utility classes: Debug (console), PlayerPrefs (a file under
// Application.persistentDataPath), Screen, Input (no input), Handheld, AndroidJavaObject/Class (do
// nothing, return defaults; the game's own activity is ChannelActivity), and the enums and structs
// src/ names (TouchPhase, FontStyle, TextAnchor, UIVertex, FullScreenMovie modes).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, JToken> s_Values;
        static string s_File;

        static Dictionary<string, JToken> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || file != s_File)
                {
                    s_File = file;
                    s_Values = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(file))
                        : new Dictionary<string, JToken>();
                }
                return s_Values;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, JsonConvert.SerializeObject(s_Values, Formatting.Indented));
        }

        static void Set(string key, JToken value)
        {
            Values[key] = value;
            // Each change, including DeleteKey and DeleteAll, is written to the file at once,
            // unlike Unity, which keeps changes in memory until PlayerPrefs.Save or quit.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, new JValue(value)); }

        public static void SetString(string key, string value) { Set(key, new JValue(value)); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            JToken v;
            return Values.TryGetValue(key, out v) && v.Type == JTokenType.Integer ? v.Value<int>() : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            JToken v;
            return Values.TryGetValue(key, out v) && v.Type == JTokenType.String ? v.Value<string>() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size, unlike Unity, which reports the current screen or window.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>
        /// No device input here: zero vectors, no touches, no buttons held, where Unity reports the
        /// device's state.
        /// </summary>
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }

        public static bool GetMouseButton(int button) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            // Plays nothing and returns false, unlike Unity, which plays the movie on a handheld.
            return false;
        }

        public static void ClearShaderCache() { }
    }

    public class AndroidJavaObject
    {
        internal AndroidJavaObject() { }

        // An object result is an inert object, so chained calls also do nothing.
        internal static T Default<T>()
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T);
        }

        /// <summary>
        /// Reaches no Java code, unlike Unity on Android, which calls the Java method.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { return Default<T>(); }

        public virtual void Call(string methodName, params object[] args) { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        // getInstance is asked only of the game's own activity (GameStatsManager.androidClassName).
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName == "getInstance") return (T)(object)new ChannelActivity();
            return Default<T>();
        }

        public T GetStatic<T>(string fieldName) { return Default<T>(); }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
