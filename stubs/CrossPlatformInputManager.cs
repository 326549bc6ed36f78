// Working replacement for the outside asset UnityStandardAssets.CrossPlatformInput's
// CrossPlatformInputManager: it keeps the value of each named axis.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput {

    public static class CrossPlatformInputManager {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

        public static float GetAxis (string name) {
            return axes.TryGetValue (name, out float value) ? value : 0;
        }

        public static void SetAxisPositive (string name) => axes[name] = 1;
        public static void SetAxisNegative (string name) => axes[name] = -1;
        public static void SetAxisZero (string name) => axes[name] = 0;
    }
}
