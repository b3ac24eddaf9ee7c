// Stand-in for the Unity engine (UnityEngine): the scene, its objects and components, and Engine, a small
// frame loop that plays the host's part. No renderer, no sound, no editor; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        static int ids;
        int id = ++ids;
        internal bool destroyed;
        public virtual string name { get; set; }
        public int GetInstanceID() { return id; }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public static bool operator ==(Object a, Object b) { return Dead(a) && Dead(b) || (object)a == b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return id; }

        internal static GameObject Of(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

        /// <summary>
        /// The copy keeps the original's name, whereas Unity appends "(Clone)"; fields are copied
        /// shallowly, so references to objects inside the original still point there, whereas Unity
        /// remaps them to the copy; a started behaviour's copy stays started and never gets Start.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject copy = Copy(Of(original));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return original is Transform ? copy.transform : copy;
        }

        static GameObject Copy(GameObject g) {
            GameObject copy = new GameObject(g.name);
            copy.transform.position = g.transform.position;
            copy.transform.rotation = g.transform.rotation;
            copy.SetActive(g.activeSelf);
            foreach (Component c in g.comps.Where(c => !(c is Transform))) {
                Component k = (Component)c.MemberwiseClone();
                k.id = ++ids;
                k.gameObject = copy;
                copy.comps.Add(k);
            }
            foreach (Transform t in g.transform.children) Copy(t.gameObject).transform.parent = copy.transform;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0) {
            Engine.Later(t, () => Engine.Remove(obj));
        }

        public static void DontDestroyOnLoad(Object target) { Of(target).kept = true; }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Only the object's own activeSelf is checked, so an active child of an inactive parent is
        /// still found, whereas Unity skips anything not active in the hierarchy; Find below does
        /// the same.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object {
            return Engine.scene.Where(g => g.activeSelf).SelectMany(g => g.comps).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object {
        internal List<Component> comps = new List<Component>();
        internal bool kept, asset;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset) {
            this.name = name;
            this.asset = asset;
            activeSelf = true;
            transform = AddComponent<Transform>();
            if (!asset) Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            c.gameObject = this;
            comps.Add(c);
            if (!asset) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent and no Awake is delivered later,
        /// whereas Unity sends these messages on activation.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public static GameObject Find(string name) {
            return Engine.scene.FirstOrDefault(g => g.activeSelf && g.name == name);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        /// <summary>
        /// Inactive children are searched too, whereas Unity's overload without arguments skips
        /// them.
        /// </summary>
        public T GetComponentInChildren<T>() {
            T c = GetComponent<T>();
            foreach (Transform t in transform.children) if (c == null) c = t.GetComponentInChildren<T>();
            return c;
        }
    }

    public class Behaviour : Component {
        bool on = true;
        public bool enabled {
            get { return on; }
            set {
                if (on == value) return;
                on = value;
                if (Engine.scene.Contains(gameObject)) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;
        public static void print(object message) { Console.WriteLine(message); }
        public void Invoke(string methodName, float time) {
            Engine.Later(time, () => { if (!destroyed) Engine.Call(this, methodName); });
        }
    }

    public class Transform : Component {
        Vector3 pos;
        Transform up;
        internal List<Transform> children = new List<Transform>();
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);

        // Children keep their offset when the parent moves; rotation is not handed down.
        public Vector3 position {
            get { return pos; }
            set { foreach (Transform c in children) c.position += value - pos; pos = value; }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
        public Transform root { get { return up == null ? this : up.root; } }
        public Transform parent {
            get { return up; }
            set { up?.children.Remove(this); up = value; up?.children.Add(this); }
        }
        public void LookAt(Vector3 worldPosition) { forward = worldPosition - position; }
    }

    // The host: runs frames as the engine would and sends the scripts their messages by name.
    public static class Engine {
        internal static List<GameObject> scene = new List<GameObject>();
        static List<(float due, Action act)> later = new List<(float, Action)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float time;
        public static bool quit;

        // A GameObject held outside the scene, as an asset: no messages, found by no Find.
        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        // Runs frames for the given game time, or until Application.Quit.
        public static void Run(float seconds) {
            for (float end = time + seconds - 0.001f; time < end && !quit;) Frame();
        }

        // As the phone does when the game goes to the background (true) and back (false).
        public static void Pause(bool paused) {
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationPause", paused);
        }

        // Destroys every object, kept ones too, so that a test starts from an empty scene.
        public static void Clear() {
            foreach (GameObject g in scene.ToList()) Remove(g);
            later.Clear();
            quit = false;
        }

        static void Frame() {
            Time.deltaTime = Time.fixedDeltaTime;
            for (List<MonoBehaviour> s; (s = Behaviours().FindAll(b => !b.started && Alive(b))).Count > 0;) {
                foreach (MonoBehaviour b in s) if (Alive(b)) { b.started = true; Call(b, "Start"); }
            }
            Each("FixedUpdate");
            Physics.Step();
            Each("Update");
            time += Time.deltaTime;
            foreach (var l in later.FindAll(l => l.due <= time)) { later.Remove(l); l.act(); }
        }

        static bool Alive(MonoBehaviour b) { return b.enabled && b.gameObject.activeSelf && !b.destroyed; }

        static void Each(string message) {
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Alive(b)) Call(b, message);
        }

        internal static List<MonoBehaviour> Behaviours() {
            return scene.SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList();
        }

        internal static void Later(float delay, Action act) { later.Add((time + delay, act)); }

        internal static void Call(object target, string message, object arg = null) {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m)) {
                methods[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        internal static void Send(GameObject g, string message, object arg) {
            foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToList()) Call(b, message, arg);
        }

        internal static void Wake(GameObject g) {
            foreach (Component c in g.comps.ToList()) Wake(c);
            foreach (Transform t in g.transform.children) Wake(t.gameObject);
        }

        internal static void Wake(Component c) {
            if (!(c is MonoBehaviour b) || !c.gameObject.activeSelf) return;
            Call(b, "Awake");
            if (b.enabled) Call(b, "OnEnable");
        }

        /// <summary>
        /// No OnDestroy is sent, whereas Unity sends it to destroyed behaviours.
        /// </summary>
        internal static void Remove(Object o) {
            if (o.destroyed) return;
            if (o is GameObject g) {
                foreach (Transform t in g.transform.children.ToList()) Remove(t.gameObject);
                foreach (Component c in g.comps.ToList()) Remove(c);
                g.transform.parent = null;
                scene.Remove(g);
            } else {
                Component c = (Component)o;
                if (c is MonoBehaviour b && b.enabled && scene.Contains(c.gameObject)) Call(b, "OnDisable");
                c.gameObject.comps.Remove(c);
            }
            o.destroyed = true;
        }
    }
}
