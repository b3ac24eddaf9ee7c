// Stand-in for the Unity engine (UnityEngine): its values, settings and plain components, with only the
// members that the game's scripts and the other stand-ins call.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0), up = new Vector3(0, 1, 0),
            down = new Vector3(0, -1, 0), forward = new Vector3(0, 0, 1);
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
        public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        internal static Vector3 Cross(Vector3 a, Vector3 b) {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion {
        public float x, y, z, w;
        internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        // Degrees, turned about z, then x, then y, as Unity does.
        public static Quaternion Euler(float x, float y, float z) {
            double h = Math.PI / 360;
            float sx = (float)Math.Sin(x * h), cx = (float)Math.Cos(x * h), sy = (float)Math.Sin(y * h),
                cy = (float)Math.Cos(y * h), sz = (float)Math.Sin(z * h), cz = (float)Math.Cos(z * h);
            return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz,
                cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
        }

        internal static Quaternion LookRotation(Vector3 f) {
            f = f.normalized;
            return Euler(-(float)(Math.Asin(f.y) * 180 / Math.PI), (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), 0);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Color {
        public float r, g, b;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
    }

    public static class Random {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
        /// <summary>
        /// The float max is never returned here, while Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static float value { get { return (float)random.NextDouble(); } }
    }

    public static class Time {
        public static float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
    }

    public static class Input {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// An axis name that was never set gives 0, whereas Unity throws for an axis that is not
        /// set up.
        /// </summary>
        public static float GetAxis(string axisName) { axes.TryGetValue(axisName, out float v); return v; }
        // The host's part: what the keys hold now, -1..1.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) { ints.TryGetValue(key, out int v); return v; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public enum RuntimePlatform { Android, WindowsEditor }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application {
        /// <summary>
        /// These values are fixed, whereas Unity reports the platform it runs on.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName = "";
        public static string persistentDataPath { get { return AppContext.BaseDirectory; } }
        public static void Quit() { Engine.quit = true; }
        // There is no renderer: nothing is written.
        public static void CaptureScreenshot(string filename) { }

        // Scenes are not in the repository: the caller builds the level's objects after this.
        public static void LoadLevel(string name) {
            foreach (GameObject g in Engine.scene.ToArray()) if (!g.kept) Engine.Remove(g);
            loadedLevelName = name;
            // Only kept objects exist at this point, so the new level's scripts never get
            // OnLevelWasLoaded, whereas Unity sends it to them too.
            foreach (MonoBehaviour b in Engine.Behaviours()) Engine.Call(b, "OnLevelWasLoaded", 0);
        }
    }

    public class HideInInspector : Attribute { }

    public class GUIText : Behaviour { public string text; }
    public class AudioSource : Behaviour { public float volume = 1; }

    public class Material : Object {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source) {
            mainTextureOffset = source.mainTextureOffset;
            colors = new Dictionary<string, Color>(source.colors);
        }
        public void SetColor(string name, Color color) { colors[name] = color; }
    }

    public class Renderer : Component {
        Material own;
        public Material sharedMaterial;
        // Each renderer gets its own copy of the shared material on first access.
        public Material material { get { return own ?? (own = new Material(sharedMaterial)); } }
    }
}

namespace UnityEngine.UI {
    public class Text : Component { public string text; }
}
