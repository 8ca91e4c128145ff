// Stand-in for the Unity engine, so that the game's scripts build and run here: time, screen,
// input, maths, logging, the application, PlayerPrefs, animation, audio and sprites. It holds only
// what the game, its example and its tests call; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double scaled;
        internal static double unscaled;

        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * timeScale;
            scaled += deltaTime;
            unscaled += seconds;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttons = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
    }

    public static class Mathf
    {
        public static float Log10(float f) => (float)Math.Log10(f);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color clear => new Color(0, 0, 0, 0);
        public static Color white => new Color(1, 1, 1, 1);

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Random
    {
        static readonly System.Random _random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        static string _data_Path = Environment.CurrentDirectory;

        /// <summary>Unity's folder for saved data; a host may point it at another, which is made.</summary>
        public static string persistentDataPath
        {
            get => _data_Path;
            set => _data_Path = Directory.CreateDirectory(value).FullName;
        }

        public static event Action quitting;

        /// <summary>Sends OnApplicationQuit to every live behaviour and writes PlayerPrefs, as Unity does.</summary>
        public static void Quit()
        {
            Host.Quit();
            PlayerPrefs.Save();
            quitting?.Invoke();
        }
    }

    /// <summary>Ints kept in memory; Save writes them to a file in persistentDataPath, read back at the next start.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> _prefs;
        static string _from;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Prefs
        {
            get
            {
                if (_prefs == null || _from != FilePath)
                {
                    _from = FilePath;
                    _prefs = File.Exists(_from) ? File.ReadAllLines(_from).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                }
                return _prefs;
            }
        }

        internal static void Forget() => _prefs = null;

        public static int GetInt(string key) => Prefs.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void Save()
        {
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    /// <summary>Plays no animation; it keeps the triggers set, in order, for a host to read.</summary>
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component { }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays nothing aloud; a clip counts as playing for its length, or for ever when looped.</summary>
    public class AudioSource : Behaviour
    {
        double _started;
        bool _playing;

        public AudioClip clip;
        public bool loop;

        public bool isPlaying => _playing && clip != null && (loop || Time.unscaled < _started + clip.length);

        public void Play()
        {
            _playing = true;
            _started = Time.unscaled;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame: ends all but the kept objects, has the host build the scene and wakes it.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
    }
}
