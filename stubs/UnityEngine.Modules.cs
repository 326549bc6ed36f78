// Plain stand-in for the game engine's modules that src/ calls: audio mixing, UI, events, scene
// management and analytics. The mixer keeps its values, analytics events are printed, and a scene
// load takes effect at the next EngineLoop.RunFrame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Audio {

    public class AudioMixer : Object {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float> ();

        /// <summary>
        /// Any name is stored and true is returned here, unlike Unity, which returns false for a
        /// parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat (string name, float value) {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat (string name, out float value) {
            return parameters.TryGetValue (name, out value);
        }
    }

    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.Events {

    public delegate void UnityAction ();

    public delegate void UnityAction<T0> (T0 arg0);

    public class UnityEvent {
        readonly List<UnityAction> calls = new List<UnityAction> ();

        public void AddListener (UnityAction call) => calls.Add (call);
        public void RemoveListener (UnityAction call) => calls.Remove (call);

        public void Invoke () {
            foreach (UnityAction call in calls.ToArray ())
                call ();
        }
    }

    public class UnityEvent<T0> {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();

        public void AddListener (UnityAction<T0> call) => calls.Add (call);

        public void Invoke (T0 arg0) {
            foreach (UnityAction<T0> call in calls.ToArray ())
                call (arg0);
        }
    }
}

namespace UnityEngine.UI {

    public class Text : Behaviour {
        public string text = "";
    }

    public class Button : Behaviour {
        public UnityEvent onClick = new UnityEvent ();
        public bool interactable = true;
    }

    // Setting a new value invokes onValueChanged.
    public class Slider : Behaviour {
        public UnityEvent<float> onValueChanged = new UnityEvent<float> ();
        float current;

        public float value {
            get { return current; }
            // The value is not clamped here, unlike Unity, which keeps a slider's value within its
            // range, 0 to 1 by default.
            set {
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke (current);
            }
        }
    }

    // Its textComponent shows what it holds.
    public class InputField : Behaviour {
        public Text textComponent;
        string current = "";

        public string text {
            get { return current; }
            set {
                current = value;
                if (textComponent)
                    textComponent.text = value;
            }
        }
    }
}

namespace UnityEngine.SceneManagement {

    public readonly record struct Scene (int buildIndex);

    public static class SceneManager {
        internal static Scene active;
        internal static int pending = -1;

        public static Scene GetActiveScene () => active;
        public static Scene GetSceneByBuildIndex (int buildIndex) => new Scene (buildIndex);

        public static void LoadScene (int sceneBuildIndex) {
            pending = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.Analytics {

    public enum ScreenName { Settings, Credits }

    public static class AnalyticsEvent {
        public static void ScreenVisit (ScreenName screenName, IDictionary<string, object> eventData = null) {
            Analytics.CustomEvent ("Screen Visit " + screenName, eventData);
        }
    }

    public static class Analytics {
        public static void CustomEvent (string customEventName, IDictionary<string, object> eventData) {
            IEnumerable<string> values = (eventData ?? new Dictionary<string, object> ()).Select (pair => pair.Key + ": " + pair.Value);
            Console.WriteLine ("Analytics: " + customEventName + " {" + string.Join (", ", values) + "}");
        }
    }
}
