// Plain stand-in for the engine's services (time, logging, saved preferences, application, assets,
// input, camera, inspector attributes, audio), so that the game's scripts build and run without the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 45f;
        internal static double now;
        internal static int frames;
        static float scale = 1;

        /// <summary>
        /// Every frame counts as a fixed 1/45 s times timeScale, whereas Unity's deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return Step * scale; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0, value); }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages are only kept in Host.Logs and shown nowhere, whereas Unity writes them to its
        /// console and log file.
        /// </summary>
        public static void Log(object message)
        {
            Host.Logs.Add(Text(message));
        }

        public static void LogError(object message)
        {
            Host.Logs.Add("Error: " + Text(message));
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }

    // Values live in memory and in PlayerPrefs.txt under Application.persistentDataPath: one line a key,
    // "type key value" with key and value percent-encoded; int, float and string values are told apart.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    Load();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, object>();
        }

        public static void Save()
        {
            if (values == null)
            {
                return;
            }
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(type + " " + Uri.EscapeDataString(pair.Key) + " " + Uri.EscapeDataString(value) + "\n");
            }
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), text.ToString());
        }

        internal static void Reload()
        {
            values = null;
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        static void Load()
        {
            values = new Dictionary<string, object>();
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(' ');
                if (parts.Length == 3)
                {
                    string value = Uri.UnescapeDataString(parts[2]);
                    values[Uri.UnescapeDataString(parts[1])] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
                        : parts[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                }
            }
        }
    }

    public enum SystemLanguage
    {
        English, Japanese
    }

    public static class Application
    {
        public static string persistentDataPath { get { return Host.PersistentDataPath; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Every UI culture other than Japanese gives English, whereas Unity reports the
                // system's own language out of many.
                bool japanese = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja";
                return japanese ? SystemLanguage.Japanese : SystemLanguage.English;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        // Sends OnApplicationQuit and saves PlayerPrefs; Host.QuitRequested tells the host to stop.
        public static void Quit()
        {
            Host.QuitRequested = true;
            Host.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void OpenURL(string url)
        {
            // The address is only recorded for the host and no browser opens, unlike Unity.
            Host.OpenedUrl = url;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text { get { return content; } }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    // Reads the Host.ResourcesPath folder: .csv files give TextAssets, .png files give Sprites, and paths
    // registered with Host.RegisterPrefab give prefab templates.
    public static class Resources
    {
        /// <summary>
        /// Only .csv counts as text and only .png as an image, whereas Unity's Resources also gives
        /// text assets for files such as .txt and .json.
        /// </summary>
        static readonly string[] TextExtensions = { ".csv" };
        static readonly string[] ImageExtensions = { ".png" };
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            GameObject template = Host.GetTemplate(path);
            if (template != null)
            {
                return template;
            }
            string file = FindFile(Host.NormalizePath(path));
            return file != null ? LoadFile(file) : null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return Convert(Load(path), systemTypeInstance);
        }

        // Assets directly in the folder, sorted by path.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Subfolders are not searched, whereas Unity's LoadAll also returns the assets of the
            // folders beneath the path.
            string folder = Host.NormalizePath(path);
            List<string> paths = new List<string>();
            foreach (string prefab in Host.PrefabPaths())
            {
                string dir = prefab.Contains("/") ? prefab.Substring(0, prefab.LastIndexOf('/')) : "";
                if (string.Equals(dir, folder, StringComparison.OrdinalIgnoreCase))
                {
                    paths.Add(prefab);
                }
            }
            string full = Path.Combine(Host.ResourcesPath, folder);
            if (Directory.Exists(full))
            {
                foreach (string file in Directory.GetFiles(full))
                {
                    if (Kind(file) != null)
                    {
                        paths.Add((folder.Length > 0 ? folder + "/" : "") + Path.GetFileNameWithoutExtension(file));
                    }
                }
            }
            paths.Sort(StringComparer.Ordinal);
            List<T> found = new List<T>();
            foreach (string p in paths)
            {
                T asset = Load(p, typeof(T)) as T;
                if (asset != null && !found.Contains(asset))
                {
                    found.Add(asset);
                }
            }
            return found.ToArray();
        }

        static Object Convert(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (asset is GameObject && typeof(Component).IsAssignableFrom(type))
            {
                return ((GameObject)asset).GetComponent(type);
            }
            return null;
        }

        static string Kind(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return Array.IndexOf(TextExtensions, ext) >= 0 ? "text" : Array.IndexOf(ImageExtensions, ext) >= 0 ? "image" : null;
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(Host.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                string fileName = Path.GetFileNameWithoutExtension(file);
                if (Kind(file) != null && string.Equals(fileName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
            return null;
        }

        // The same file gives the same asset object each time.
        static Object LoadFile(string file)
        {
            Object asset;
            if (!loaded.TryGetValue(file, out asset))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (Kind(file) == "text")
                {
                    asset = new TextAsset(File.ReadAllText(file));
                    asset.name = name;
                }
                else
                {
                    asset = new Sprite(name);
                }
                loaded[file] = asset;
            }
            return asset;
        }
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        A, D,
        RightArrow, LeftArrow,
        Mouse0
    }

    // What the host delivered for the current frame; cleared when the frame ends (the mouse position stays).
    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 mouse;

        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Vector3 mousePosition { get { return mouse; } }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button <= 2 && keys.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        internal static void AddTouch(Vector2 position)
        {
            Touch t = new Touch();
            t.fingerId = touchList.Count;
            t.position = position;
            t.phase = TouchPhase.Began;
            touchList.Add(t);
        }

        internal static void AddClick(Vector2 position)
        {
            mouse = position;
            keys.Add(KeyCode.Mouse0);
        }

        internal static void AddKey(KeyCode key)
        {
            keys.Add(key);
        }

        internal static void Clear()
        {
            touchList.Clear();
            keys.Clear();
        }
    }

    // Screen and world coordinates are the same here.
    public class Camera : Behaviour
    {
        static Camera detached;

        // The first enabled camera tagged MainCamera in the scene, else one kept outside the scene.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                // A scene without such a camera gets one made here, whereas Unity's Camera.main is
                // then null.
                if (detached == null)
                {
                    GameObject go = Host.BuildDetached(() => new GameObject("Main Camera"));
                    go.tag = "MainCamera";
                    detached = go.AddComponent<Camera>();
                }
                return detached;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The point comes back unchanged, z included, whereas Unity treats z as the distance
            // from the camera and projects the screen point into the world.
            return position;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    // AddComponent of a class marked with it first adds the named components the object lacks.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type[] types;

        public RequireComponent(params Type[] types)
        {
            this.types = types;
        }
    }

    public class AudioClip : Object
    {
    }

    // Sound is not played here: these calls have nothing to output to.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
