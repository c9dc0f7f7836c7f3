// Stand-in for the engine's input device: the host's input script holds keys and buttons, sets
// axes and moves the mouse; a change shows as Down or Up in the first frame after it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> lastFrame = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mouse = new Vector3(Screen.width / 2, Screen.height / 2, 0), mouseDelta;
        static Vector3 lastMouse = mouse;

        internal static void NextFrame()
        {
            down = new HashSet<string>(held.Except(lastFrame));
            up = new HashSet<string>(lastFrame.Except(held));
            lastFrame = new HashSet<string>(held);
            mouseDelta = mouse - lastMouse;
            lastMouse = mouse;
        }

        public static Vector3 mousePosition => mouse;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("mouse" + button);
    }
}
