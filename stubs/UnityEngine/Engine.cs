// Stand-in for the game engine's services (UnityEngine): time, screen and camera, log, saved
// preferences, resources, sound, sprites and animation. Only the members the game's scripts call,
// behaving as the engine does; sound and pictures are names, since nothing is played or drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static double scaledTime, realTime;

        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)scaledTime; } }
        public static float unscaledTime { get { return (float)realTime; } }

        internal static void Reset()
        {
            scaledTime = realTime = 0.0;
            deltaTime = 0f;
            timeScale = 1f;
        }

        internal static void Advance(float frameTime)
        {
            deltaTime = frameTime * timeScale;
            scaledTime += deltaTime;
            realTime += frameTime;
        }
    }

    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                    if (camera.gameObject.tag == "MainCamera")
                        return camera;
                return null;
            }
        }

        // For an orthographic camera: the screen spans twice orthographicSize in height.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(
                centre.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                centre.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
                centre.z + position.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>Saved values, kept in one text file: PLAYERPREFS_FILE, else playerprefs.txt in the
    /// working directory. Set values are written by Save.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> values;

        /// <summary>The stand-in's own: keep the values in this file (the tests use their own).</summary>
        public static void UseFile(string file)
        {
            path = file;
            values = null;
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                    return values;
                path = path ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3)
                            values[Unescape(parts[0])] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : (object)Unescape(parts[2]);
                    }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out object value) && value is string text ? text : string.Empty;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            StringBuilder file = new StringBuilder();
            List<string> keys = new List<string>(Values.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (string key in keys)
            {
                object value = values[key];
                file.Append(Escape(key)).Append('\t').Append(value is int ? "int" : "string").Append('\t')
                    .Append(value is int number ? number.ToString(CultureInfo.InvariantCulture) : Escape((string)value)).Append('\n');
            }
            File.WriteAllText(path, file.ToString());
        }

        /// <summary>The stand-in's own: every value now held, by key.</summary>
        public static SortedDictionary<string, object> All()
        {
            return new SortedDictionary<string, object>(Values, StringComparer.Ordinal);
        }

        static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        }

        static string Unescape(string text)
        {
            StringBuilder plain = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    i++;
                    plain.Append(text[i] == 't' ? '\t' : text[i] == 'n' ? '\n' : text[i]);
                }
                else
                    plain.Append(text[i]);
            }
            return plain.ToString();
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Resources/PATH.txt beside the program gives a TextAsset; a path under Prefabs/
        /// gives the prefab the host registered for it, else a blank placeholder, since the art is
        /// not in the project.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (File.Exists(file))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            if (!path.StartsWith("Prefabs/"))
                return null;
            return prefabs.TryGetValue(path, out GameObject prefab) ? prefab : StandIn.AddPrefab(path);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>A sound, known here by its name only.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void Play()
        {
            PlayOneShot(clip);
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip sound)
        {
            if (volume > 0f && sound != null)
                Console.WriteLine("sound: " + sound.name);
        }
    }

    /// <summary>A picture, known here by its name only.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animation : Behaviour
    {
        public bool Play(string animation)
        {
            return true;
        }
    }

    /// <summary>Plays the clips the host registered with StandIn.AddClip: while a state plays,
    /// each of its events calls its method on this object at its time.</summary>
    public class Animator : Behaviour
    {
        /// <summary>The stand-in's own: the state the controller enters when the object turns on.</summary>
        public string defaultState;

        Dictionary<string, int> integers = new Dictionary<string, int>();
        string state;
        float stateTime;
        bool fresh;

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0f;
            fresh = true;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            return integers.TryGetValue(name, out int value) ? value : 0;
        }

        void OnEnable()
        {
            if (defaultState != null)
                Play(defaultState);
        }

        void OnDisable()
        {
            state = null;
        }

        internal override void OnCopied()
        {
            integers = new Dictionary<string, int>();
            state = null;
        }

        internal void Advance(float dt)
        {
            if (state == null || !StandIn.clips.TryGetValue(state, out StandIn.Clip clip))
                return;
            const float slack = 1e-4f; // frame times add up with rounding
            string playing = state;
            float from = stateTime;
            float to = stateTime + dt;
            bool first = fresh;
            fresh = false;
            while (true)
            {
                foreach ((float time, string method) in clip.events)
                    if ((time > from + slack || (first && time <= from + slack)) && time <= to + slack)
                    {
                        gameObject.SendMessage(method);
                        if (state != playing || !live)
                            return;
                    }
                if (!clip.loop || to + slack < clip.length || clip.length <= 0f)
                    break;
                from = 0f;
                to = Math.Max(0f, to - clip.length);
                first = true;
            }
            stateTime = clip.loop || to < clip.length ? to : clip.length;
        }
    }
}
