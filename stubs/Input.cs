// Stands in for the Unity engine, which can't run here: input from the devices, as the host
// (Host.Hold, Host.SetAxis, Host.joysticks, Host.mouse) says they report it.
using System.Linq;

namespace UnityEngine
{
    /// <summary>The members that src/ names, and those the shipped layout file names.</summary>
    public enum KeyCode
    {
        None = 0,
        Backspace, Return, Escape, Space,
        A, C, D, E, Q, S, W, Z,
        F5,
        Mouse0, Mouse1,
        Joystick1Button9, Joystick2Button9, Joystick3Button9, Joystick4Button9
    }

    /// <summary>
    /// Button and axis names ("1 button 0", "1 X axis", "1 3th axis") are the devices' own inputs;
    /// an unknown name reads as released, or 0. Down and Up hold only in the frame of the change.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.mouse; } }

        static bool Down(object input) { return Host.held.Contains(input) && !Host.heldBefore.Contains(input); }
        static bool Up(object input) { return !Host.held.Contains(input) && Host.heldBefore.Contains(input); }

        public static bool GetKey(KeyCode key) { return Host.held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Down(key); }
        public static bool GetKeyUp(KeyCode key) { return Up(key); }
        public static bool GetButton(string name) { return Host.held.Contains(name); }
        public static bool GetButtonDown(string name) { return Down(name); }
        public static bool GetButtonUp(string name) { return Up(name); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        public static float GetAxis(string name)
        {
            float value;
            return Host.axes.TryGetValue(name, out value) ? value : 0;
        }

        public static string[] GetJoystickNames() { return Host.joysticks.ToArray(); }
    }
}
