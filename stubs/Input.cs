// Stand-in of Unity's two input APIs: the legacy Input class (UnityEngine) and the Input System
// package (UnityEngine.InputSystem). Both read one input state, which the host sets through Engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Mouse0, Mouse1, Mouse2,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Vector2 mouse = new Vector2(960, 540), leftStick, rightStick;
        internal static float scroll;

        internal static void EndFrame() { down.Clear(); up.Clear(); scroll = 0; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition => mouse;
        public static Vector2 mouseScrollDelta => new Vector2(0, scroll);
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    /// <summary>An action read from its bindings: "&lt;Keyboard&gt;/w", "&lt;Mouse&gt;/leftButton",
    /// "&lt;Gamepad&gt;/leftStick", or a 2DVector composite of four keys.</summary>
    public class InputAction
    {
        readonly List<Func<Vector2>> bindings = new List<Func<Vector2>>();
        readonly List<KeyCode> buttons = new List<KeyCode>();
        public string name { get; }
        public InputActionType type { get; }
        public bool enabled { get; private set; }

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            if (binding != null) AddBinding(binding);
        }

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        public InputAction AddBinding(string path)
        {
            string[] p = path.Split('/');
            string device = p[0].Trim('<', '>'), control = p[1];
            if (device == "Gamepad")
                bindings.Add(control == "leftStick" ? () => Input.leftStick : (Func<Vector2>)(() => Input.rightStick));
            else
            {
                KeyCode key = Key(device, control);
                buttons.Add(key);
                bindings.Add(() => new Vector2(Input.held.Contains(key) ? 1 : 0, 0));
            }
            return this;
        }

        /// <summary>
        /// The composite name is ignored, so every composite is read as four keys giving a
        /// normalized 2D vector.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public class CompositeSyntax
        {
            readonly InputAction action;
            readonly Dictionary<string, KeyCode> parts = new Dictionary<string, KeyCode>();
            internal CompositeSyntax(InputAction action)
            {
                this.action = action;
                action.bindings.Add(() =>
                {
                    float Part(string n) => parts.TryGetValue(n, out KeyCode k) && Input.held.Contains(k) ? 1 : 0;
                    return new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down")).normalized;
                });
            }
            public CompositeSyntax With(string part, string path)
            {
                string[] p = path.Split('/');
                parts[part] = Key(p[0].Trim('<', '>'), p[1]);
                return this;
            }
        }

        static KeyCode Key(string device, string control)
        {
            if (device == "Mouse") return control == "leftButton" ? KeyCode.Mouse0 : control == "rightButton" ? KeyCode.Mouse1 : KeyCode.Mouse2;
            return control.ToLowerInvariant() switch
            {
                "space" => KeyCode.Space, "escape" => KeyCode.Escape, "tab" => KeyCode.Tab, "enter" => KeyCode.Return,
                _ => (KeyCode)Enum.Parse(typeof(KeyCode), control, true),
            };
        }

        /// <summary>True for the whole frame in which one of its buttons is pressed.</summary>
        public bool triggered => enabled && buttons.Any(Input.down.Contains);

        public T ReadValue<T>() where T : struct
        {
            Vector2 best = Vector2.zero;
            if (enabled)
                foreach (Func<Vector2> b in bindings) { Vector2 v = b(); if (v.sqrMagnitude > best.sqrMagnitude) best = v; }
            if (typeof(T) == typeof(float)) return (T)(object)best.magnitude;
            return (T)(object)best;
        }
    }

    public class Vector2Control
    {
        public Vector2 ReadValue() => Input.mouse;
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control();
    }

    /// <summary>The component that routes devices to actions; the game only looks it up.</summary>
    public class PlayerInput : Behaviour { }
}
