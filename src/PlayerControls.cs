/*
 * Defines the game's input actions by hand: a nested action map, ControlsActions, holds eight
 * InputActions with their bindings. Enable and Disable on the outer class pass straight through to
 * that map, which switches every action on or off together.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The wrapper the Input System generates from the project's input actions, in its plainest form:
/// one action map, Controls, with the actions heroPlayer reads.
/// </summary>
public class PlayerControls
{
    public ControlsActions Controls { get; } = new ControlsActions();

    public void Enable()
    {
        Controls.Enable();
    }

    public void Disable()
    {
        Controls.Disable();
    }

    public class ControlsActions
    {
        public InputAction Movement { get; } = new InputAction("Movement", InputActionType.Value);
        /// <summary>
        /// Facing has only the gamepad right stick bound; nothing here binds the mouse to it.
        /// </summary>
        public InputAction Facing { get; } = new InputAction("Facing", InputActionType.Value, "<Gamepad>/rightStick");
        public InputAction Fire1 { get; } = new InputAction("Fire1", InputActionType.Button, "<Mouse>/leftButton");
        public InputAction Fire2 { get; } = new InputAction("Fire2", InputActionType.Button, "<Mouse>/rightButton");
        public InputAction SLOWMODE { get; } = new InputAction("SLOWMODE", InputActionType.Button, "<Keyboard>/space");
        public InputAction TOGGLEPAUSE { get; } = new InputAction("TOGGLEPAUSE", InputActionType.Button, "<Keyboard>/escape");
        public InputAction RESTART { get; } = new InputAction("RESTART", InputActionType.Button, "<Keyboard>/r");
        public InputAction SHOWMAP { get; } = new InputAction("SHOWMAP", InputActionType.Button, "<Keyboard>/tab");

        public ControlsActions()
        {
            // W, A, S and D form a 2D vector composite, so Movement reads a Vector2 and opposite
            // keys cancel to zero. The left-stick binding added next feeds the same action.
            Movement.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            Movement.AddBinding("<Gamepad>/leftStick");
        }

        /// <summary>
        /// A fresh array is built on each use. An action added as a property but not listed here is
        /// never switched on by Enable.
        /// </summary>
        InputAction[] All => new[] { Movement, Facing, Fire1, Fire2, SLOWMODE, TOGGLEPAUSE, RESTART, SHOWMAP };

        public void Enable()
        {
            foreach (InputAction action in All) action.Enable();
        }

        public void Disable()
        {
            foreach (InputAction action in All) action.Disable();
        }
    }
}
