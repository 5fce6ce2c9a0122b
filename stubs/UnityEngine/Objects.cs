// Stand-in for Unity (UnityEngine): objects, components and transforms as the game's scripts and
// the host use them. Not Unity's code; the frame loop that sends the messages is in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static T Instantiate<T>(T original) where T : Object { return (T)Player.Clone(original); }
        public static void Destroy(Object obj) { Player.Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Player.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // Here, passing a child keeps the root of its whole hierarchy; Unity keeps only root
            // objects and ignores a child with a warning.
            go.transform.root.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, keep;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Add(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            Player.objects.Add(this);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is Transform tr) transform = tr;
            return c;
        }

        public Component AddComponent(Type type)
        {
            Component c = Add(type);
            if (Player.Live(this)) Player.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Turning an object off calls nothing here, while Unity sends OnDisable to its enabled
            // behaviours.
            if (value && Player.Live(this) && activeInHierarchy) Player.Activate(this);
        }

        /// <summary>An active object of a loaded scene with that name; prefabs and resources are not seen.</summary>
        public static GameObject Find(string name)
        {
            // This matches the exact name only; Unity also accepts a path with '/' separators.
            foreach (GameObject g in Player.objects) if (!g.destroyed && !g.asset && g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        /// <summary>After a copy: fix up what a plain field copy would share with the original.</summary>
        internal virtual void Cloned(Func<object, object> map) { }
        internal virtual void Enabled() { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                // Disabling sends nothing here, while Unity calls OnDisable.
                if (value && awoken && Player.Live(go) && go.activeInHierarchy) Player.Enable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Player.invokes.Add(new Player.Call { target = this, method = methodName, due = Time.time + time }); }
        public void CancelInvoke() { Player.invokes.RemoveAll(c => c.target == this); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartRoutine(this, routine); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        List<Transform> children = new List<Transform>();
        Vector3 localPos;
        float localAngle;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            float angle = AngleOf();
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            // Only position and angle are kept here and localScale is left as is, while Unity also
            // adjusts the scale to keep the world scale.
            if (worldPositionStays) { position = pos; localAngle = angle - (p == null ? 0 : p.AngleOf()); }
        }

        /// <summary>A path of child names such as "scroller/Content"; inactive children are found too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }
        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.Point(localPos); }
            set
            {
                if (parentTransform == null) { localPos = value; return; }
                Vector3 d = value - parentTransform.position, s = parentTransform.lossyScale;
                d = Turn(d, -parentTransform.AngleOf());
                localPos = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }
        Vector3 Point(Vector3 local)
        {
            Vector3 s = lossyScale;
            return position + Turn(new Vector3(local.x * s.x, local.y * s.y, local.z * s.z), AngleOf());
        }
        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
        float AngleOf() { return localAngle + (parentTransform == null ? 0 : parentTransform.AngleOf()); }

        public Quaternion rotation
        {
            get { return Quaternion.AngleAxis(AngleOf(), Vector3.forward); }
            set { localAngle = Mathf.Repeat(value.eulerAngles.z - (parentTransform == null ? 0 : parentTransform.AngleOf()), 360); }
        }
        public Vector3 eulerAngles { get { return new Vector3(0, 0, Mathf.Repeat(AngleOf(), 360)); } }
        /// <summary>
        /// xAngle and yAngle are ignored here; Unity rotates about all three axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) { localAngle = Mathf.Repeat(localAngle + zAngle, 360); }

        internal override void Cloned(Func<object, object> map)
        {
            parentTransform = (Transform)map(parentTransform);
            List<Transform> old = children;
            children = new List<Transform>();
            foreach (Transform c in old) children.Add((Transform)map(c));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax = new Vector2(1, 1), offsetMin, offsetMax;
    }

    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }
}
