using UnityEngine.InputSystem;

/// <summary>
/// The actions of the Player map, as the Input System generates them from the actions asset: Move
/// (2D vector from W/A/S/D) and Fire (left mouse button).
/// </summary>
public class PlayerInputActions
{
    public PlayerActions Player { get; } = new PlayerActions();

    public class PlayerActions
    {
        public InputAction Move { get; } = new InputAction("Move", InputActionType.Value);
        public InputAction Fire { get; } = new InputAction("Fire", InputActionType.Button, "<Mouse>/leftButton");

        public PlayerActions()
        {
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
        }
    }
}
