// Stand-in for the Unity engine (UnityEngine), not Unity: only the members that the game's scripts,
// the start (example/) and the tests use, doing plain work so that the scripts run as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

    public class Object {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        internal Object Duplicate() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object {
            // Only a GameObject can be copied here, while Unity also takes a component, copies its
            // object and returns the copy's component.
            var source = original as GameObject;
            var copy = Engine.Clone(source);
            copy.transform.position = source.transform.position;
            return copy as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            var copy = Instantiate(original) as GameObject;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Active().SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.live.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    // Position only: rotation is kept but enters no maths.
    public class Transform : Component {
        public Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public void Translate(Vector3 translation) => position += translation;
        /// <summary>
        /// Does nothing here, while Unity turns the transform to face the point.
        /// </summary>
        public void LookAt(Vector3 worldPosition) { }

        public void SetParent(Transform newParent) {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    public class RectTransform {
        public Vector3 localScale = Vector3.one;
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    // Holds the Euler angles it is given; Slerp blends them. No rotation maths.
    public struct Quaternion {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { x = x, y = y, z = z, w = 1 };

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
            t = Math.Clamp(t, 0f, 1f);
            return new Quaternion { x = a.x + (b.x - a.x) * t, y = a.y + (b.y - a.y) * t, z = a.z + (b.z - a.z) * t, w = 1 };
        }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force * (1 / mass);
    }

    // A box around its object's position; every collider is a trigger.
    public class Collider : Component {
        public bool enabled = true;
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class BoxCollider : Collider { }

    public class Material : Object {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component {
        public Material material;
    }

    public class Camera : Behaviour { }
    public class Canvas : Behaviour { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Animator : Behaviour {
        public string state;
        internal float stateTime;
        // Animation events, set up by the scene: `method` is sent to the object's scripts once `state` has played for `time`.
        public List<(string state, float time, string method)> events = new List<(string, float, string)>();

        public void Play(string stateName) {
            state = stateName;
            stateTime = 0;
        }

        /// <summary>
        /// Switches at once and ignores transitionDuration, while Unity blends into the state over
        /// that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, isPlaying;

        /// <summary>
        /// Prints the clip's name instead of playing it, and isPlaying then stays true until Stop,
        /// whereas Unity clears it when a clip that does not loop ends.
        /// </summary>
        public void Play() {
            isPlaying = true;
            if (!AudioListener.pause) {
                Console.WriteLine("audio: " + clip?.name);
            }
        }

        public void Stop() => isPlaying = false;
    }

    public static class AudioListener {
        public static bool pause;
    }

    public static class Time {
        public static float deltaTime, time, timeScale = 1;
    }

    public enum KeyCode { Space, Escape, LeftShift, LeftArrow, RightArrow, Mouse0 }

    public static class Input {
        // Set by the start and the tests: keys held down, and keys that go down in the next frame.
        public static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 acceleration;
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum RuntimePlatform { WindowsPlayer, WindowsEditor, Android }

    public static class Application {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static bool hasQuit;

        /// <summary>
        /// Unity closes the player, while here it only prints and sets hasQuit, which ends the
        /// start's command loop.
        /// </summary>
        public static void Quit() {
            Console.WriteLine("quit");
            hasQuit = true;
        }
    }

    public static class Handheld {
        public static void Vibrate() => Console.WriteLine("vibrate");
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// The result stays below max, while Unity's float Range can return max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public class WaitForSeconds {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Kept in a text file outside the repository, a "key=value" a line: $PLAYERPREFS_FILE, else one in the temp folder.
    public static class PlayerPrefs {
        static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Path.GetTempPath(), "chicken-playerprefs.txt");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        /// <summary>
        /// Not a Unity member: it switches to another file, which is read on next access.
        /// </summary>
        public static void Open(string file) {
            path = file;
            values = null;
        }

        static void Set(string key, IFormattable value) {
            Values[key] = value.ToString(null, CultureInfo.InvariantCulture);
            // The whole file is rewritten on every set, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllLines(path, Values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out var value) ? int.Parse(value, CultureInfo.InvariantCulture) : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out var value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
    }
}
