// Stand-in for Unity (UnityEngine): input, saved settings, the application, logs, sound, animation,
// particles, resources, the web, JSON and the Android bridge, as the game's scripts call them.
// Nothing plays or is drawn: each such call prints a line. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }
    public enum RuntimePlatform { LinuxPlayer = 13, IPhonePlayer = 8, Android = 11 }

    /// <summary>Fed by the host; a press or release counts only in the frame that follows it.</summary>
    public static class Input
    {
        static bool down, up;
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only the left button, 0, is tracked here, so buttons 1 and 2, which Unity reports,
        /// always give false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static void Press(float x, float y) { mousePosition = new Vector3(x, y); down = true; }
        public static void Release(float x, float y) { mousePosition = new Vector3(x, y); up = true; }
        public static void ReleaseKey(KeyCode key) { keysUp.Add(key); }
        internal static void EndFrame() { down = up = false; keysUp.Clear(); }
        internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; }
    }

    /// <summary>Kept in PlayerPrefs.txt in Application.persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != File)
                {
                    loadedFrom = File;
                    values = System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return values;
            }
        }
        internal static void Reload() { values = null; }
        static void Set(string key, string value)
        {
            Values[key] = value;
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public static class Application
    {
        static readonly string home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bottleflip");
        static string persistent = home, data = Path.Combine(home, "data");
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string bundleIdentifier = "com.example.bottleflip";
        /// <summary>
        /// Unity's persistentDataPath and dataPath are read-only, but here the host can set them,
        /// and each read creates the folder.
        /// </summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(persistent); return persistent; } set { persistent = value; } }
        public static string dataPath { get { Directory.CreateDirectory(data); return data; } set { data = value; } }
        /// <summary>
        /// Nothing opens here, whereas Unity hands the address to the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Player.Print("[url] " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Player.Print("[log] " + message); }
        public static void LogWarning(object message) { Player.Print("[warning] " + message); }
        public static void LogError(object message) { Player.Print("[error] " + message); }
    }

    /// <summary>A placeholder: a name and no samples.</summary>
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Player.Print(clip == null ? "[error] PlayOneShot was called with a null AudioClip." : "[sound] " + clip.name); }
        public void Pause() { Player.Print("[sound] paused"); }
        public void UnPause() { Player.Print("[sound] unpaused"); }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing, fresh;
        public float time;
        public WrapMode wrapMode;
        public float length { get { return clip.length; } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
    }

    /// <summary>Clips advance with scaled time while the object is active, and call their events' functions on its behaviours.</summary>
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip, wrapMode = clip.wrapMode }; }
        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in states.Values) s.playing = false;
            state.time = 0;
            state.playing = state.fresh = true;
            return true;
        }

        /// <summary>Applies the current time; nothing is drawn here.</summary>
        public void Sample() { }

        internal override void Enabled() { if (playAutomatically && clip != null) Play(clip.name); }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.Values.Where(s => s.playing).ToList())
            {
                float from = s.fresh ? -1 : s.time;
                s.fresh = false;
                s.time += dt;
                foreach (AnimationEvent e in s.clip.events.ToList())
                    if (e.time > from && e.time <= s.time + 1e-4f && gameObject.activeInHierarchy) Player.SendToObject(gameObject, e.functionName);
                if (s.time < s.length - 1e-4f) continue;
                // PingPong stops and rewinds here like Once, whereas Unity plays such a clip back
                // and forth.
                if (s.wrapMode == WrapMode.Loop) s.time -= s.length;
                else if (s.wrapMode != WrapMode.ClampForever) { s.playing = false; s.time = 0; }
            }
        }

        internal override void Cloned(Func<object, object> map)
        {
            states = states.ToDictionary(p => p.Key, p => new AnimationState { clip = p.Value.clip, wrapMode = p.Value.wrapMode });
        }
    }

    public class ParticleSystem : Component
    {
        public float time;
        /// <summary>
        /// Only the time is kept and withChildren is ignored, whereas Unity also steps the
        /// particles, and the children when asked.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
    }

    /// <summary>What the host registered under each path; Load&lt;T&gt; of a component type gives that component of the prefab.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject g) Player.MakeAsset(g);
            assets[path] = asset;
        }
        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            return o as T ?? (o is GameObject g ? g.GetComponent<T>() : null);
        }
    }

    /// <summary>An http(s) GET or a file:/// read, done when made; error is set when it fails.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly byte[] data;
        public string url { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// The whole request runs inside the constructor and blocks the caller, whereas Unity's WWW
        /// works in the background and is waited on by yielding it or checking isDone.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            Player.Print("[www] GET " + url);
            try
            {
                if (url.StartsWith("file://")) data = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7)));
                else
                {
                    HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode) data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    else error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
        }

        byte[] bytes { get { return data ?? new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                return new Texture2D(image.Width, image.Height, image.Data) { name = Path.GetFileNameWithoutExtension(url) };
            }
        }

        public void Dispose() { }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields fills public fields and also public properties,
        /// whereas Unity's JsonUtility fills serialized fields only and skips properties.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true }); }
    }

    /// <summary>The device's Java side: the activity's package name and the share plugin, which prints what it would share.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        readonly object value;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; value = args.FirstOrDefault(); }

        public T Call<T>(string methodName, params object[] args)
        {
            // Only getPackageName and toString are answered and every other method throws, whereas
            // Unity calls the named method on the real Java object.
            if (methodName == "getPackageName") return (T)(object)new AndroidJavaObject("java.lang.String", Application.bundleIdentifier);
            if (methodName == "toString") return (T)(object)(value == null ? className : value.ToString());
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string name;
        public AndroidJavaClass(string className) : base(className) { name = className; }

        public T GetStatic<T>(string fieldName)
        {
            // Only UnityPlayer.currentActivity is known here, and any other static field throws.
            if (name == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw new Exception("java.lang.NoSuchFieldError: " + name + "." + fieldName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            if (name == "com.jaldavel.unity.ShareManager" && methodName == "share") Player.Print("[share] " + args[1] + " | " + args[2]);
            else throw new Exception("java.lang.NoSuchMethodError: " + name + "." + methodName);
        }
    }
}
