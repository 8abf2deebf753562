// Stand-in for Standard Assets' CrossPlatformInput: no touch joystick runs here, so an axis is the
// value the host last set, else 0.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0f;

        /// <summary>For the host: moves the joystick.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void Reset() => axes.Clear();
    }
}
