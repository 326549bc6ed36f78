// Plain stand-in for the game engine's core (namespace UnityEngine), not the engine itself: only the
// members that src/ calls, with the behaviour those calls rely on. EngineLoop is what whoever plays
// the engine's part calls: it runs frames, loads scenes and sends the engine's messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

    public class Object {
        public string name;
        internal bool destroyed;

        public static implicit operator bool (Object o) {
            return (object) o != null && !o.destroyed;
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator == (Object a, Object b) {
            return a ? (object) a == (object) b : !b;
        }

        public static bool operator != (Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals (object other) {
            return other is Object o && this == o;
        }

        public override int GetHashCode () {
            return base.GetHashCode ();
        }

        // Takes effect at the end of the frame.
        public static void Destroy (Object obj) {
            EngineLoop.pendingDestroy.Add (obj);
        }

        public static void DontDestroyOnLoad (Object target) {
            (target as GameObject ?? ((Component) target).gameObject).kept = true;
        }

        public static T FindObjectOfType<T> () where T : Object {
            // Only each object's own active flag is checked here, so a component under an inactive
            // parent is found, unlike Unity, which skips objects that are inactive in the
            // hierarchy.
            return EngineLoop.objects.Where (o => o.activeSelf).SelectMany (o => o.components).OfType<T> ().FirstOrDefault ();
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component> ();
        internal bool kept;

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject (string name) {
            this.name = name;
            EngineLoop.objects.Add (this);
            transform = AddComponent<Transform> ();
        }

        // Awake runs once, at the first activation; OnEnable at each. Deactivating stops coroutines.
        public void SetActive (bool value) {
            if (activeSelf == value)
                return;
            activeSelf = value;
            // Deactivating sends no OnDisable here, and a parent's change leaves its children
            // untouched. Unity calls OnDisable and applies activation to the whole hierarchy.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToArray ()) {
                if (!value)
                    behaviour.StopAllCoroutines ();
                else if (activeSelf)
                    EngineLoop.Wake (behaviour);
            }
        }

        public T AddComponent<T> () where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add (component);
            if (activeSelf && component is MonoBehaviour behaviour)
                EngineLoop.Wake (behaviour);
            return component;
        }

        public T GetComponent<T> () {
            return components.OfType<T> ().FirstOrDefault ();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T> () {
            return gameObject.GetComponent<T> ();
        }

        // This object first, then its children, depth first.
        public T GetComponentInChildren<T> () {
            // Inactive objects are searched too here, unlike Unity, whose default skips inactive
            // objects.
            T found = GetComponent<T> ();
            foreach (Transform child in transform.children) {
                if (found != null)
                    break;
                found = child.GetComponentInChildren<T> ();
            }
            return found;
        }

        // This object first, then its parents.
        public T GetComponentInParent<T> () {
            T found = GetComponent<T> ();
            return found == null && transform.parent ? transform.parent.GetComponentInParent<T> () : found;
        }
    }

    public class Behaviour : Component {
        /// <summary>
        /// A plain field here: changing it sends no OnEnable or OnDisable, unlike Unity, where
        /// setting enabled calls them.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine for the started routine.
        /// </summary>
        public void StartCoroutine (IEnumerator routine) {
            EngineLoop.StartRoutine (this, routine);
        }

        public void StartCoroutine (string methodName) {
            StartCoroutine ((IEnumerator) EngineLoop.Send (this, methodName));
        }

        public void StopAllCoroutines () {
            foreach (EngineLoop.Routine routine in EngineLoop.routines.Where (r => r.owner == this).ToArray ()) {
                routine.done = true;
                EngineLoop.routines.Remove (routine);
            }
        }
    }

    // Position and scale follow the parent's; rotation is kept as Euler angles.
    public class Transform : Component {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;
        public readonly List<Transform> children = new List<Transform> ();
        Transform parentTransform;

        public Transform parent {
            get { return parentTransform; }
            set {
                parentTransform?.children.Remove (this);
                parentTransform = value;
                value?.children.Add (this);
            }
        }

        public Vector3 lossyScale => parent ? Vector3.Scale (parent.lossyScale, localScale) : localScale;

        public Vector3 position {
            // The parent's rotation is ignored here, unlike Unity, which rotates the local offset
            // by it.
            get { return parent ? parent.position + Vector3.Scale (parent.lossyScale, localPosition) : localPosition; }
            set {
                Vector3 offset = parent ? value - parent.position : value;
                Vector3 scale = parent ? parent.lossyScale : Vector3.one;
                localPosition = new Vector3 (offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        // Turns by angle degrees about a principal axis.
        public void Rotate (Vector3 axis, float angle) {
            // Angles add up without wrapping here, unlike Unity, whose eulerAngles come back
            // within 0 to 360.
            eulerAngles = eulerAngles + axis * angle;
        }
    }

    public class WaitForSeconds {
        public readonly float seconds;

        public WaitForSeconds (float seconds) {
            this.seconds = seconds;
        }
    }

    public static class EngineLoop {
        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
            public bool done;
        }

        internal static readonly List<GameObject> objects = new List<GameObject> ();
        internal static readonly List<Object> pendingDestroy = new List<Object> ();
        internal static readonly List<Routine> routines = new List<Routine> ();
        static int frameCount;
        static double time;

        // False once Application.Quit has been called.
        public static bool running = true;

        // One frame: a pending scene load, Start for new behaviours, Update, coroutines, destroys.
        // Returns true when the frame loaded a scene, whose objects the caller then builds.
        public static bool RunFrame (float deltaTime) {
            frameCount++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            int scene = SceneManager.pending;
            if (scene >= 0) {
                SceneManager.pending = -1;
                foreach (GameObject o in objects.ToArray ())
                    if (!o.kept && !o.transform.parent)
                        DestroyNow (o);
                SceneManager.active = new Scene (scene);
                foreach (MonoBehaviour behaviour in Live ())
                    Send (behaviour, "OnLevelWasLoaded", scene);
            }
            foreach (MonoBehaviour behaviour in Live ()) {
                if (!behaviour.started && IsLive (behaviour)) {
                    behaviour.started = true;
                    Send (behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Live ())
                if (behaviour.started && IsLive (behaviour))
                    Send (behaviour, "Update");
            foreach (Routine routine in routines.ToArray ())
                if (!routine.done && routine.frame < frameCount && time >= routine.until)
                    Step (routine);
            foreach (Object o in pendingDestroy.ToArray ())
                DestroyNow (o);
            pendingDestroy.Clear ();
            return scene >= 0;
        }

        // Destroys every object, kept ones too, and goes back to scene 0, for a fresh start.
        public static void Reset () {
            foreach (GameObject o in objects.ToArray ())
                DestroyNow (o);
            pendingDestroy.Clear ();
            SceneManager.pending = -1;
            SceneManager.active = new Scene (0);
            running = true;
        }

        // Sends a message as the engine does: calls the method of that name, public or not, if any.
        public static object Send (Object target, string message, params object[] args) {
            MethodInfo method = target.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters ().Length != args.Length)
                return null;
            return method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static List<MonoBehaviour> Live () {
            return objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().Where (IsLive).ToList ();
        }

        // Not destroyed, enabled, on an active object; checked again before each call, since an
        // earlier call in the same phase may have changed it.
        static bool IsLive (MonoBehaviour behaviour) {
            return behaviour && behaviour.enabled && behaviour.gameObject.activeSelf;
        }

        internal static void Wake (MonoBehaviour behaviour) {
            if (!behaviour.awoken) {
                behaviour.awoken = true;
                Send (behaviour, "Awake");
            }
            if (behaviour.gameObject.activeSelf && behaviour.enabled)
                Send (behaviour, "OnEnable");
        }

        internal static void StartRoutine (MonoBehaviour owner, IEnumerator body) {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add (routine);
            Step (routine);
        }

        // Runs to the next yield: WaitForSeconds waits that long in frame time, anything else a frame.
        static void Step (Routine routine) {
            routine.frame = frameCount;
            if (!routine.body.MoveNext ()) {
                routine.done = true;
                routines.Remove (routine);
                return;
            }
            routine.until = routine.body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        static void DestroyNow (Object target) {
            // No OnDisable or OnDestroy is sent here, unlike Unity's Destroy, which calls both on
            // each destroyed behaviour.
            target.destroyed = true;
            if (target is MonoBehaviour behaviour)
                behaviour.StopAllCoroutines ();
            if (!(target is GameObject o))
                return;
            objects.Remove (o);
            foreach (Component component in o.components)
                DestroyNow (component);
            foreach (Transform child in o.transform.children.ToArray ())
                DestroyNow (child.gameObject);
        }
    }

    public struct Vector2 {
        public float x, y;

        public Vector2 (float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2 (0, 0);
        public static Vector2 up => new Vector2 (0, 1);
        public static Vector2 down => new Vector2 (0, -1);
        public static Vector2 left => new Vector2 (-1, 0);
        public static Vector2 right => new Vector2 (1, 0);

        // A vector too short to normalize becomes zero.
        public void Normalize () {
            float length = (float) Math.Sqrt (x * x + y * y);
            this = length > 1e-5f ? new Vector2 (x / length, y / length) : zero;
        }

        // Equal within a small tolerance: the squared distance is below 1e-10.
        public static bool operator == (Vector2 a, Vector2 b) {
            float dx = a.x - b.x, dy = a.y - b.y;
            return dx * dx + dy * dy < 1e-10f;
        }

        public static bool operator != (Vector2 a, Vector2 b) {
            return !(a == b);
        }

        public override bool Equals (object other) {
            return other is Vector2 v && this == v;
        }

        public override int GetHashCode () {
            return (x, y).GetHashCode ();
        }

        public static implicit operator Vector3 (Vector2 v) {
            return new Vector3 (v.x, v.y, 0);
        }

        public override string ToString () {
            // Components print unrounded here, unlike Unity, which formats them to a fixed number
            // of decimals.
            return "(" + x + ", " + y + ")";
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3 (float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3 (0, 0, 0);
        public static Vector3 one => new Vector3 (1, 1, 1);
        public static Vector3 forward => new Vector3 (0, 0, 1);

        public static Vector3 operator + (Vector3 a, Vector3 b) {
            return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator - (Vector3 a, Vector3 b) {
            return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator * (Vector3 a, float d) {
            return new Vector3 (a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 Scale (Vector3 a, Vector3 b) {
            return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
        }

        // t is clamped to 0..1.
        public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
            return a + (b - a) * Mathf.Clamp01 (t);
        }
    }

    public static class Mathf {
        public static float Abs (float f) => Math.Abs (f);
        public static float Log10 (float f) => (float) Math.Log10 (f);
        public static int Max (int a, int b) => Math.Max (a, b);
        public static float Clamp01 (float f) => Math.Clamp (f, 0f, 1f);

        // Halves go to the even number.
        public static float Round (float f) => (float) Math.Round (f, MidpointRounding.ToEven);

        public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);
    }

    public static class Random {
        public static float Range (float minInclusive, float maxInclusive) {
            // NextDouble stays below 1, so the maximum itself is not returned, unlike Unity's
            // float Range, which includes it.
            return minInclusive + (float) System.Random.Shared.NextDouble () * (maxInclusive - minInclusive);
        }
    }

    public static class Time {
        public static float deltaTime;
    }

    public static class Screen {
        /// <summary>
        /// A fixed value here; Unity reports the current screen or window height in pixels.
        /// </summary>
        public static int height = 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input {
        // The touches of this frame, as the example or a test sets them.
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;

        public static Touch GetTouch (int index) {
            return touches[index];
        }
    }

    public enum RuntimePlatform { LinuxPlayer }

    public static class Application {
        /// <summary>
        /// A fixed folder under the user's local application data here, unlike Unity, which derives
        /// the path from the company and product names.
        /// </summary>
        public static string persistentDataPath = System.IO.Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "PuzzleGame");

        /// <summary>
        /// Always LinuxPlayer here, whatever the machine; Unity reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        // Sends OnApplicationQuit and tells the loop to stop.
        public static void Quit () {
            foreach (MonoBehaviour behaviour in EngineLoop.Live ())
                EngineLoop.Send (behaviour, "OnApplicationQuit");
            EngineLoop.running = false;
        }

        public static void OpenURL (string url) {
            // Prints the URL here instead of opening it, as Unity does.
            Console.WriteLine ("Open URL: " + url);
        }
    }

    public static class SystemInfo {
        public static string deviceName => Environment.MachineName;
        /// <summary>
        /// Returns the operating system's description here, not the hardware model that Unity
        /// reports.
        /// </summary>
        public static string deviceModel => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }

    public static class Debug {
        public static void Log (object message) => Console.WriteLine (message);
        public static void LogError (object message) => Console.Error.WriteLine (message);
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5;
    }

    public class SpriteRenderer : Behaviour { }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class Material : Object {
        public Vector2 mainTextureScale = new Vector2 (1, 1);
    }

    public class AudioClip : Object { }

    // Play prints the clip's name; nothing is heard.
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }

        public void Play () {
            // isPlaying never goes back to false here, unlike Unity, where it turns false once a
            // non-looping clip ends.
            isPlaying = true;
            Console.WriteLine ("Sound: " + clip.name);
        }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class ExecuteInEditMode : Attribute { }

    public class SpaceAttribute : Attribute { }

    public class TooltipAttribute : Attribute {
        public TooltipAttribute (string tooltip) { }
    }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute (string header) { }
    }

    public class RangeAttribute : Attribute {
        public RangeAttribute (float min, float max) { }
    }
}
