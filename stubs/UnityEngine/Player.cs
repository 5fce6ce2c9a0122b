// Stand-in for Unity's player loop (UnityEngine): the frames, messages, Invoke, coroutines,
// destroys and scene loads that Unity runs for the game's scripts, driven by the host program.
// Not Unity's code. Player, SceneManager.Add and Resources.Add are the host's handles; Unity has no
// such members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        public const float Step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Call> invokes = new List<Call>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Call> delayed = new List<Call>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building, frame;
        static bool inEndOfFrame;
        static double fixedTime;
        internal static string pendingScene;

        /// <summary>Every line the scripts and stand-ins printed, in order.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static void Print(string line) { Console.WriteLine(line); Lines.Add(line); }

        internal class Call { public Object target; public string method; public double due; }
        class Routine { public MonoBehaviour owner; public IEnumerator e; public int frame; public bool endOfFrame; }

        /// <summary>Live scene objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed && !g.asset).ToList(); } }

        /// <summary>A fresh launch: no objects, scenes or resources, time at zero, the seed reset.</summary>
        public static void Reset()
        {
            objects.Clear(); invokes.Clear(); routines.Clear(); toDestroy.Clear(); delayed.Clear(); Lines.Clear();
            frame = 0; fixedTime = 0; pendingScene = null;
            // Seeding with 1 gives the same random numbers on every run, whereas Unity picks a
            // different seed at each launch.
            Time.Reset(); Input.Reset(); Screen.width = 1080; Screen.height = 1920; Random.InitState(1);
            Resources.assets.Clear(); SceneManager.Clear(); PlayerPrefs.Reload(); RenderTexture.active = null;
            admob.Admob.Reset();
        }

        /// <summary>Makes objects with no messages sent; then wakes the active ones, in order, as a scene load does.</summary>
        public static void Build(Action make)
        {
            int first = objects.Count;
            building++;
            try { make(); } finally { building--; }
            foreach (GameObject g in objects.Skip(first).ToList())
                foreach (Component c in g.components.ToList()) if (Live(g)) Wake(c);
        }

        /// <summary>Takes an object and its children out of the scene: a prefab or resource.</summary>
        public static void MakeAsset(GameObject g)
        {
            g.asset = true;
            objects.Remove(g);
            foreach (Transform c in g.transform) MakeAsset(c.gameObject);
        }

        /// <summary>Loads a scene at once, as the player does at launch.</summary>
        public static void Start(string scene) { Load(scene); }

        internal static bool Live(GameObject g) { return building == 0 && !g.asset && !g.destroyed; }

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.awoken || !c.go.activeInHierarchy) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && c.go.activeInHierarchy) Enable(b);
        }

        internal static void Activate(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList())
            {
                if (!c.awoken) Wake(c);
                else if (c is Behaviour b && b.enabled && g.activeInHierarchy) Enable(b);
            }
            foreach (Transform t in g.transform.Cast<Transform>().ToList()) Activate(t.gameObject);
        }

        internal static void Enable(Behaviour b) { Send(b, "OnEnable"); b.Enabled(); }

        /// <summary>Calls a message by name, at any access level; a script's exception is printed, as Unity logs it.</summary>
        public static void Send(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= args.Length);
                methods[(type, message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Print("[exception] " + type.Name + "." + message + ": " + e.InnerException); }
        }

        /// <summary>Sends a message to every behaviour of an object, as an animation event or SendMessage does.</summary>
        internal static void SendToObject(GameObject g, string message, params object[] args)
        {
            foreach (Component c in g.components.ToList()) if (c is MonoBehaviour && c.awoken) Send(c, message, args);
        }

        /// <summary>A message to every active behaviour, such as OnApplicationPause or OnApplicationQuit.</summary>
        public static void SendAll(string message, params object[] args)
        {
            foreach (GameObject g in Objects) if (g.activeInHierarchy) SendToObject(g, message, args);
        }

        static IEnumerable<Behaviour> Running()
        {
            foreach (GameObject g in Objects)
                foreach (Component c in g.components.ToList())
                    if (c is Behaviour b && !g.destroyed && g.activeInHierarchy && b.enabled && b.awoken) yield return b;
        }

        static void Starts()
        {
            foreach (Behaviour b in Running().ToList())
                if (!b.started && b.enabled && b.go.activeInHierarchy) { b.started = true; Send(b, "Start"); }
        }

        /// <summary>One frame of 1/50 s of game time.</summary>
        public static void Frame()
        {
            frame++;
            Time.Advance();
            Starts();
            fixedTime += Time.deltaTime;
            while (fixedTime >= Step - 1e-6)
            {
                fixedTime -= Step;
                foreach (Behaviour b in Running().ToList()) if (b.started) Send(b, "FixedUpdate");
                Physics2D.Simulate(Step);
            }
            Starts();
            foreach (Behaviour b in Running().ToList()) if (b.started && b.enabled && b.go.activeInHierarchy) Send(b, "Update");
            foreach (Behaviour b in Running().ToList()) if (b is Animation a) a.Advance(Time.deltaTime);
            foreach (Call c in invokes.Where(c => c.due <= Time.timeAsDouble + 1e-6).ToList())
            {
                invokes.Remove(c);
                if (!c.target.destroyed) Send((Component)c.target, c.method);
            }
            foreach (Routine r in routines.ToList()) if (!r.endOfFrame && r.frame <= frame) Resume(r);
            inEndOfFrame = true;
            foreach (Routine r in routines.ToList()) if (r.endOfFrame && r.frame <= frame) Resume(r);
            inEndOfFrame = false;
            foreach (Call c in delayed.Where(c => c.due <= Time.timeAsDouble + 1e-6).ToList()) { delayed.Remove(c); toDestroy.Add(c.target); }
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; Load(s); }
            Input.EndFrame();
        }

        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Frame(); }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            Routine r = new Routine { owner = owner, e = e };
            routines.Add(r);
            Resume(r);
            return new Coroutine();
        }

        static void Resume(Routine r)
        {
            if (!routines.Contains(r)) return;
            if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { routines.Remove(r); return; }
            bool more;
            try { more = r.e.MoveNext(); }
            catch (Exception e) { Print("[exception] coroutine: " + e); more = false; }
            if (!more) { routines.Remove(r); return; }
            // Any yielded value other than WaitForEndOfFrame, such as a WaitForSeconds or a nested
            // coroutine, resumes on the next frame here, whereas Unity would wait for the given
            // time or for the inner routine to finish.
            r.endOfFrame = r.e.Current is WaitForEndOfFrame;
            r.frame = r.endOfFrame && !inEndOfFrame ? frame : frame + 1;
        }

        internal static void Destroy(Object o, float t)
        {
            if (o == null) return;
            if (t <= 0) toDestroy.Add(o);
            else delayed.Add(new Call { target = o, due = Time.timeAsDouble + t });
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform.Cast<Transform>().ToList()) DestroyNow(t.gameObject);
                foreach (Component c in g.components.ToList()) DestroyNow(c);
                g.destroyed = true;
                if (g.transform.parent != null) g.transform.SetParent(null, false);
                objects.Remove(g);
            }
            else
            {
                o.destroyed = true;
                if (o is Component c)
                {
                    if (!c.go.destroyed && !(c is Transform)) c.go.components.Remove(c);
                    invokes.RemoveAll(i => i.target == c);
                    // Only OnDestroy is sent here, whereas Unity first sends OnDisable to an
                    // enabled behaviour on an active object.
                    if (c.awoken) Send(c, "OnDestroy");
                }
            }
        }

        static void Load(string name)
        {
            foreach (GameObject g in Objects) if (g.transform.parent == null && !g.keep) DestroyNow(g);
            SceneManager.active = name;
            Action make;
            if (SceneManager.scenes.TryGetValue(name, out make)) Build(make);
            else Print("[error] Scene '" + name + "' couldn't be loaded");
        }

        /// <summary>Object.Instantiate: copies the hierarchy, its components and their fields.</summary>
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).go;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Vector3 pos = src.transform.position;
            GameObject root;
            building++;
            try
            {
                root = CloneTree(src, map);
                Func<object, object> to = v => v != null && map.TryGetValue(v, out object m) ? m : v;
                foreach (KeyValuePair<object, object> p in map.ToList())
                {
                    if (!(p.Key is Component from)) continue;
                    // Every instance field is copied, private and non-serialized ones included,
                    // with references into the copied hierarchy remapped, whereas Unity's
                    // Instantiate copies only serialized fields and leaves the rest at their
                    // initial values.
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(p.Value, to(f.GetValue(from)));
                    ((Component)p.Value).Cloned(to);
                }
            }
            finally { building--; }
            root.transform.SetParent(null, false);
            root.transform.localPosition = pos;
            root.name = src.name + "(Clone)";
            Activate(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name, src.transform.GetType());
            dst.active = src.active;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.components) if (!(c is Transform)) map[c] = dst.Add(c.GetType());
            foreach (Transform child in src.transform) CloneTree(child.gameObject, map);
            return dst;
        }
    }

    public static class Time
    {
        static double now, unscaledNow;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)now; } }
        internal static double timeAsDouble { get { return now; } }
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        internal static void Reset() { now = unscaledNow = 0; timeScale = 1; deltaTime = unscaledDeltaTime = 0; }
        internal static void Advance()
        {
            // Each frame takes exactly Step, so deltaTime and realtimeSinceStartup follow the
            // frame count rather than the clock, whereas in Unity they track real elapsed time.
            unscaledDeltaTime = Player.Step;
            deltaTime = Player.Step * timeScale;
            now += deltaTime;
            unscaledNow += Player.Step;
        }
    }

    public sealed class WaitForEndOfFrame { }
    public sealed class Coroutine { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string active;
        /// <summary>The host registers how each scene is built.</summary>
        public static void Add(string name, Action build) { scenes[name] = build; }
        internal static void Clear() { scenes.Clear(); active = null; }
        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { Player.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = active }; }
    }
}
