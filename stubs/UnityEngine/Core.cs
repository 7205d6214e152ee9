// Stand-in for the Unity engine's core types: a plain replacement, not the engine. It holds only
// the members that the game's scripts call, plus what the host program needs to run them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private readonly List<GameObject> _children = new List<GameObject>();

        private readonly GameObject _parent;
        private bool _activeSelf = true;

        public bool activeInHierarchy => _activeSelf && (_parent == null || _parent.activeInHierarchy);

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            _parent = parent;
            parent?._children.Add(this);
            EngineLoop.Objects.Add(this);
        }

        public void SetActive(bool value) => _activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        /// <summary>Searches this object, then its active children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (GameObject child in _children.Where(c => c._activeSelf))
            {
                if (found != null) break;
                found = child.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>The first active object of the current scene with that name, or null.</summary>
        public static GameObject Find(string name) =>
            EngineLoop.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool Awoken, Started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
    }

    public class Coroutine
    {
        internal MonoBehaviour Owner;
        internal System.Collections.IEnumerator Routine;
    }

    /// <summary>Anything a coroutine can wait on; it resumes once isDone.</summary>
    public class AsyncOperation
    {
        internal System.Threading.Tasks.Task Task;
        public bool isDone => Task == null || Task.IsCompleted;
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
        public Vector2 localPosition;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool playOnAwake;
        public bool isPlaying { get; private set; }

        /// <summary>Prints a line naming the sound's object instead of making a sound.</summary>
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[sound] " + name + (mute ? " (muted)" : ""));
        }

        // Played in its first Update, so that the scripts created before it have set mute.
        private void Update()
        {
            if (playOnAwake && !isPlaying) Play();
        }
    }

    public class ScriptableObject : Object { }

    public class Texture2D : Object { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() => text;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color yellow => new Color(1f, 1f, 0f);

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x; this.y = y;
        }

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    /// <summary>Game time: it advances by one fixed step each frame of the frame loop.</summary>
    public static class Time
    {
        public static float time => (float)EngineLoop.Time;
        public static float deltaTime => EngineLoop.FrameStep;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>The scripts' own assembly, whose Company and Version are the player settings.</summary>
        public const string GameAssemblyName = "Game";

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static string companyName =>
            GameAssembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? "";

        public static string version =>
            GameAssembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "";

        private static Assembly GameAssembly => Assembly.Load(GameAssemblyName);

        public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);

        /// <summary>Ends the frame loop.</summary>
        public static void Quit()
        {
            Console.WriteLine("[quit]");
            EngineLoop.QuitRequested = true;
        }
    }

    /// <summary>Reads the Resources folder beside the running assembly.</summary>
    public static class Resources
    {
        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Root, path + ".txt");
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
        }

        /// <summary>One Sprite for each file in the folder, sorted by name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (typeof(T) != typeof(Sprite) || !Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                            .Select(f => new Sprite { name = Path.GetFileNameWithoutExtension(f) } as T)
                            .ToArray();
        }
    }

    /// <summary>
    /// Settings kept in one file, one key=value a line, so that they survive a restart. The
    /// environment variable PLAYERPREFS_FILE gives its path.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string FilePath =>
            Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string path && path != ""
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "playerprefs.txt");

        private static Dictionary<string, string> Read()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int split = line.IndexOf('=');
                    if (split > 0) values[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
            return values;
        }

        private static void Write(string key, string value)
        {
            var values = Read();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "=" + kv.Value));
        }

        public static int GetInt(string key, int defaultValue) =>
            Read().TryGetValue(key, out string value) && int.TryParse(value, out int result) ? result : defaultValue;

        public static string GetString(string key, string defaultValue) =>
            Read().TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Write(key, value.ToString());

        public static void SetString(string key, string value) => Write(key, value);
    }
}
