// Stand-in for the Unity engine's API (Time, Input, Screen, Application, Debug, PlayerPrefs,
// LayerMask, WWW): only what the game's scripts call, plus the setters that the host and the
// tests use to drive it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static double now;

        public static float deltaTime { get; private set; }
        public static float time { get { return (float)now; } }
        internal static double timeAsDouble { get { return now; } }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            now += dt;
        }

        internal static void Reset()
        {
            now = 0;
            deltaTime = 0f;
        }
    }

    public static class Input
    {
        private static bool down;
        private static bool up;

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        /// <summary>The finger or button goes down at (x, y): true for the next frame.</summary>
        public static void Press(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0f);
            down = true;
        }

        /// <summary>The finger or button comes up at (x, y): true for the next frame.</summary>
        public static void Release(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0f);
            up = true;
        }

        internal static void EndFrame()
        {
            down = false;
            up = false;
        }

        internal static void Reset()
        {
            down = up = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        /// <summary>Where PlayerPrefs and the game's files are kept; the host (or a test) sets it.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string identifier { get; set; } = "com.example.games";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>There is no browser: the address goes to the log.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, as Unity keeps them between runs.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = null;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }
    }

    /// <summary>Reads the file it is given (a path or a file:// address) at once; error when it is absent.</summary>
    public sealed class WWW : IDisposable
    {
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            try
            {
                bytes = File.ReadAllBytes(path);
                text = System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                error = e.Message;
                text = "";
            }
        }

        /// <summary>The file was read whole at once: nothing is held to release.</summary>
        public void Dispose()
        {
        }
    }
}
