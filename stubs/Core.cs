// Stand-in for Unity's core services (time, input, log, saves, screen, camera, audio, animation,
// renderers); not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 seconds with no setter here; Unity's fixedDeltaTime also starts at 0.02
        /// but can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; internal set; }
        internal static float realtime;
    }

    public enum KeyCode { A, D, E, F, L, Q, S, W, Escape, Mouse0 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>Host: the key goes down; GetKeyDown is true in the next frame.</summary>
        public static void Press(KeyCode key) { if (held.Add(key)) pressed.Add(key); }
        public static void Release(KeyCode key) => held.Remove(key);
        /// <summary>Host: the mouse over a world point, through the main camera.</summary>
        public static void Aim(Vector3 world) => mousePosition = Camera.main != null ? Camera.main.WorldToScreenPoint(world) : world;

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }

    public static class Debug
    {
        public static void LogError(object message) => Engine.Log.Add("Error: " + message);
    }

    /// <summary>Saved to playerprefs.txt in the folder the game starts from.</summary>
    public static class PlayerPrefs
    {
        const string File = "playerprefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        /// <summary>
        /// Each change rewrites the whole file at once, unlike Unity, which keeps changes in memory
        /// until PlayerPrefs.Save or a normal quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
        }

        static string Get(string key, char type) => Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString(CultureInfo.InvariantCulture));
        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            if (System.IO.File.Exists(File)) System.IO.File.Delete(File);
        }
        /// <summary>Host: read the file again, as a new start of the program does.</summary>
        public static void Reload() => values = null;
    }

    public static class Application
    {
        /// <summary>-1: the platform's default, 60 here.</summary>
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() => Engine.QuitRequested = true;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 here; Unity's Screen.width and Screen.height report
        /// the real window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.ExclusiveFullScreen;
        /// <summary>Read from the mode; a change picks borderless fullscreen or a window.</summary>
        public static bool fullScreen
        {
            get => fullScreenMode == FullScreenMode.ExclusiveFullScreen || fullScreenMode == FullScreenMode.FullScreenWindow;
            set { if (value != fullScreen) fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        }
    }

    /// <summary>Orthographic, 100 pixels a unit, the screen's centre at the camera.</summary>
    public class Camera : Behaviour
    {
        const float PixelsPerUnit = 100f;
        public static Camera main => Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        /// <summary>
        /// The result's z is always 0 here; Unity's ScreenToWorldPoint takes the input z as the
        /// distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(transform.position.x + (p.x - Screen.width / 2f) / PixelsPerUnit, transform.position.y + (p.y - Screen.height / 2f) / PixelsPerUnit, 0);
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3((p.x - transform.position.x) * PixelsPerUnit + Screen.width / 2f, (p.y - transform.position.y) * PixelsPerUnit + Screen.height / 2f, 0);
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays its clip until the clip's length has passed, in real time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        float startedAt = float.NegativeInfinity;
        public bool isPlaying => clip != null && Time.realtime - startedAt < clip.length;
        public void Play() => startedAt = Time.realtime;
        public void Stop() => startedAt = float.NegativeInfinity;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class TrailRenderer : Behaviour
    {
        public bool emitting;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing here; Unity draws the outline in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        /// <summary>Host: where the method is called; none means the animator's own object.</summary>
        public Object target;
    }

    public class AnimationClip : Object
    {
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    /// <summary>
    /// SetTrigger and SetBool(name, true) play the clip of that name, if the scene gave one: its
    /// events run in scaled time while the object is active.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        AnimationClip playing;
        float clipTime;
        int nextEvent;

        public void SetTrigger(string name) => Play(name);
        /// <summary>
        /// A false value is ignored here; in Unity, SetBool only sets a parameter, and the
        /// controller's transitions may change state on either value.
        /// </summary>
        public void SetBool(string name, bool value) { if (value) Play(name); }

        void Play(string name)
        {
            AnimationClip clip = clips.FirstOrDefault(c => c.name == name);
            if (clip == null || clip == playing) return;
            playing = clip;
            clipTime = 0;
            nextEvent = 0;
        }

        internal void Advance(float delta)
        {
            if (playing == null || !isActiveAndEnabled) return;
            clipTime += delta;
            AnimationClip clip = playing;
            while (playing == clip && nextEvent < clip.events.Count && clip.events[nextEvent].time <= clipTime && gameObject.activeInHierarchy)
            {
                AnimationEvent e = clip.events[nextEvent++];
                foreach (Object target in e.target != null ? new[] { e.target } : gameObject.GetComponents<MonoBehaviour>())
                    Engine.Call(target, e.functionName);
            }
            if (playing == clip && clipTime >= clip.length && nextEvent >= clip.events.Count) playing = null;
        }
    }
}
