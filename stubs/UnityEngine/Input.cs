// Stand-in for the Unity engine: Input (touches, mouse, keys and virtual buttons, acceleration) fed by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    /// <summary>
    /// Only position and phase exist on this stub's Touch, unlike Unity's, which also carries
    /// fingerId, deltaPosition, tapCount and more.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
        JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
        JoystickButton18, JoystickButton19,
    }

    public static class Input
    {
        // host-side state (set between frames)
        static Vector2[] hostTouches = new Vector2[0];
        static readonly HashSet<string> hostKeys = new HashSet<string>();
        static Vector3 hostAccel = new Vector3(0, 0, -1);
        // frame state
        static Vector2[] prevTouchPos = new Vector2[0];
        static Touch[] frameTouches = new Touch[0];
        static HashSet<string> held = new HashSet<string>(), prevHeld = new HashSet<string>();
        static Vector3 mousePos;
        static bool mouseHeld, prevMouseHeld;

        internal static void SetTouches(Vector2[] positions) => hostTouches = positions != null ? (Vector2[])positions.Clone() : new Vector2[0];
        internal static void SetKey(string name, bool down) { if (down) hostKeys.Add(name); else hostKeys.Remove(name); }
        internal static void SetAcceleration(Vector3 a) => hostAccel = a;

        internal static void BeginFrame()
        {
            var list = new Touch[hostTouches.Length];
            for (int i = 0; i < list.Length; i++)
            {
                var p = hostTouches[i];
                // Touches are matched to the previous frame by array index, not by finger id, and
                // a lifted finger simply vanishes from the list, so this stub never reports Ended
                // or Canceled, unlike Unity.
                bool known = i < prevTouchPos.Length;
                list[i] = new Touch
                {
                    position = p,
                    phase = !known ? TouchPhase.Began : (p.x == prevTouchPos[i].x && p.y == prevTouchPos[i].y ? TouchPhase.Stationary : TouchPhase.Moved),
                };
            }
            frameTouches = list;
            prevTouchPos = (Vector2[])hostTouches.Clone();
            prevMouseHeld = mouseHeld;
            mouseHeld = list.Length > 0;
            if (mouseHeld) mousePos = list[0].position;
            prevHeld = held;
            held = new HashSet<string>(hostKeys);
        }

        internal static void Reset()
        {
            hostTouches = new Vector2[0];
            hostKeys.Clear();
            hostAccel = new Vector3(0, 0, -1);
            prevTouchPos = new Vector2[0];
            frameTouches = new Touch[0];
            held = new HashSet<string>();
            prevHeld = new HashSet<string>();
            mousePos = Vector3.zero;
            mouseHeld = prevMouseHeld = false;
        }

        public static int touchCount => frameTouches.Length;
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= frameTouches.Length) throw new ArgumentException("Index out of bounds.");
            return frameTouches[index];
        }

        public static Vector3 mousePosition => mousePos;
        /// <summary>
        /// Only button 0 ever reads as held here; in Unity, buttons 1 and 2 report the right and
        /// middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !prevMouseHeld;

        public static Vector3 acceleration => hostAccel;

        /// <summary>
        /// An unknown key name just gives false in this stub, unlike Unity, which throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => held.Contains(name) && !prevHeld.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(KeyName(key));
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(KeyName(key));
        /// <summary>
        /// The button name is looked up as a key name. Unity instead resolves it through the
        /// virtual buttons defined in the Input Manager and throws for an undefined one.
        /// </summary>
        public static bool GetButton(string name) => GetKey(name);
        public static bool GetButtonDown(string name) => GetKeyDown(name);

        /// <summary>The name Unity gives a key code in GetKey(string).</summary>
        public static string KeyName(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.Escape: return "escape";
                case KeyCode.Return: return "return";
                case KeyCode.Backspace: return "backspace";
                case KeyCode.Tab: return "tab";
                case KeyCode.Space: return "space";
                case KeyCode.Delete: return "delete";
                case KeyCode.Pause: return "pause";
                case KeyCode.Menu: return "menu";
                case KeyCode.LeftShift: return "left shift";
                case KeyCode.RightShift: return "right shift";
                case KeyCode.LeftControl: return "left ctrl";
                case KeyCode.RightControl: return "right ctrl";
                case KeyCode.LeftAlt: return "left alt";
                case KeyCode.RightAlt: return "right alt";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
            }
            if (key >= KeyCode.JoystickButton0 && key <= KeyCode.JoystickButton19) return "joystick button " + (key - KeyCode.JoystickButton0);
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2) return "mouse " + (key - KeyCode.Mouse0);
            if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) return ((char)('0' + (key - KeyCode.Alpha0))).ToString();
            return key.ToString().ToLowerInvariant();
        }
    }
}
