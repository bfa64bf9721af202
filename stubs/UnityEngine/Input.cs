// Stand-in for UnityEngine's Input, KeyCode and Touch; keys, buttons and the wheel are set by the host (engine stand-in, not the real engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        LeftBracket = 91,
        RightBracket = 93,
        A = 97,
        B = 98,
        D = 100,
        F = 102,
        G = 103,
        H = 104,
        M = 109,
        N = 110,
        R = 114,
        S = 115,
        T = 116,
        V = 118,
        W = 119,
        Y = 121,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        Keypad9 = 265,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        LeftAlt = 308,
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> taps = new HashSet<KeyCode>();
        static HashSet<KeyCode> current = new HashSet<KeyCode>();
        static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        static readonly bool[] mouseHeld = new bool[3];
        static readonly bool[] mouseNow = new bool[3];
        static readonly bool[] mouseBefore = new bool[3];
        static float scrollPending;
        static float scroll;
        static bool reset;

        public static Vector3 mousePosition { get; private set; }

        public static Vector2 mouseScrollDelta
        {
            get { return new Vector2(0f, reset ? 0f : scroll); }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            return new Touch();
        }

        // ---- the host's side ----

        // GetKeyDown is true for the next frame, GetKeyUp the frame after.
        public static void PressKey(KeyCode key)
        {
            taps.Add(key);
        }

        public static void HoldKey(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        public static void SetMouseButton(int button, bool down)
        {
            mouseHeld[button] = down;
        }

        public static void SetMousePosition(Vector3 position)
        {
            mousePosition = position;
        }

        // The wheel turns by this much for the next frame.
        public static void SetScroll(float value)
        {
            scrollPending = value;
        }

        internal static void BeginFrame()
        {
            previous = current;
            current = new HashSet<KeyCode>(held);
            current.UnionWith(taps);
            taps.Clear();
            for (int i = 0; i < 3; i++)
            {
                mouseBefore[i] = mouseNow[i];
                mouseNow[i] = mouseHeld[i];
            }
            scroll = scrollPending;
            scrollPending = 0f;
            reset = false;
        }

        internal static void Reset()
        {
            held.Clear();
            taps.Clear();
            current = new HashSet<KeyCode>();
            previous = new HashSet<KeyCode>();
            for (int i = 0; i < 3; i++)
            {
                mouseHeld[i] = false;
                mouseNow[i] = false;
                mouseBefore[i] = false;
            }
            scrollPending = 0f;
            scroll = 0f;
            reset = false;
            mousePosition = Vector3.zero;
        }

        // ---- the game's side ----

        public static bool GetKey(KeyCode key)
        {
            return !reset && current.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return !reset && current.Contains(key) && !previous.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !reset && !current.Contains(key) && previous.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return !reset && mouseNow[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return !reset && mouseNow[button] && !mouseBefore[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !reset && !mouseNow[button] && mouseBefore[button];
        }

        // The default input manager's buttons, read from the keys and mouse buttons behind them.
        static bool Button(string name, System.Func<KeyCode, bool> key, System.Func<int, bool> mouse)
        {
            switch (name)
            {
                case "Fire1":
                    return key(KeyCode.LeftControl) || mouse(0);
                case "Fire2":
                    return key(KeyCode.LeftAlt) || mouse(1);
                case "Jump":
                    return key(KeyCode.Space);
                case "Submit":
                    return key(KeyCode.Return) || key(KeyCode.KeypadEnter) || key(KeyCode.Space);
                case "Cancel":
                    return key(KeyCode.Escape);
                default:
                    return false;
            }
        }

        public static bool GetButton(string buttonName)
        {
            return Button(buttonName, GetKey, GetMouseButton);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return Button(buttonName, GetKeyDown, GetMouseButtonDown);
        }

        public static float GetAxis(string axisName)
        {
            if (reset)
            {
                return 0f;
            }
            switch (axisName)
            {
                case "Horizontal":
                    return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
                case "Mouse ScrollWheel":
                    return scroll;
                default:
                    return 0f;
            }
        }

        static float Pair(KeyCode a, KeyCode b)
        {
            return current.Contains(a) || current.Contains(b) ? 1f : 0f;
        }

        public static void ResetInputAxes()
        {
            reset = true;
        }
    }
}
