// Stand-in for Unity's scene manager, tilemaps, 2D Tilemap Extras' RuleTile, the Input System and
// Cinemachine; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    /// <summary>The load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }

    public class Tile : TileBase { }

    /// <summary>Keeps tiles by cell.</summary>
    public class Tilemap : Behaviour
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();
        public void SetTile(Vector3Int position, TileBase tile) { if (tile == null) tiles.Remove(position); else tiles[position] = tile; }
        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out TileBase tile) ? tile : null;
        public void ClearAllTiles() => tiles.Clear();
        /// <summary>
        /// Cells here are always one unit square, offset only by the transform's position; Unity
        /// derives the cell center from the grid's cell size and layout.
        /// </summary>
        public Vector3 GetCellCenterWorld(Vector3Int position) => transform.position + new Vector3(position.x + 0.5f, position.y + 0.5f, 0);
    }
}

namespace UnityEngine
{
    public class RuleTile : Tilemaps.TileBase { }
}

namespace UnityEngine.Audio { class Namespace { } }

namespace UnityEngine.SocialPlatforms { class Namespace { } }

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    /// <summary>
    /// Reads the keys of its bindings ("&lt;Keyboard&gt;/w", "&lt;Mouse&gt;/leftButton"). A button
    /// fires performed in the frame its key goes down while enabled; a 2D vector composite reads
    /// its four keys, normalized.
    /// </summary>
    public class InputAction
    {
        static readonly List<InputAction> enabledActions = new List<InputAction>();
        readonly InputActionType type;
        readonly List<KeyCode> keys = new List<KeyCode>();
        readonly Dictionary<string, KeyCode> parts = new Dictionary<string, KeyCode>();

        public struct CallbackContext { }

        public event Action<CallbackContext> performed;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.type = type;
            if (binding != null) keys.Add(Key(binding));
        }

        /// <summary>
        /// Only the left mouse button and key names that parse as a KeyCode are understood; any
        /// other path throws here, while the Input System accepts many other controls.
        /// </summary>
        static KeyCode Key(string path) => path.EndsWith("leftButton") ? KeyCode.Mouse0 : Enum.Parse<KeyCode>(path.Split('/').Last(), true);

        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public struct CompositeSyntax
        {
            readonly InputAction action;
            internal CompositeSyntax(InputAction action) { this.action = action; }
            public CompositeSyntax With(string name, string binding) { action.parts[name.ToLowerInvariant()] = Key(binding); return this; }
        }

        public void Enable() { if (!enabledActions.Contains(this)) enabledActions.Add(this); }
        public void Disable() => enabledActions.Remove(this);

        float Axis(string negative, string positive) =>
            (parts.TryGetValue(positive, out KeyCode p) && Input.GetKey(p) ? 1 : 0) - (parts.TryGetValue(negative, out KeyCode n) && Input.GetKey(n) ? 1 : 0);

        public TValue ReadValue<TValue>() where TValue : struct
        {
            Vector2 value = enabledActions.Contains(this) ? new Vector2(Axis("left", "right"), Axis("down", "up")).normalized : Vector2.zero;
            return (TValue)(object)value;
        }

        internal static void FirePerformed()
        {
            // Only Button actions fire performed here, on the frame a key goes down; the Input
            // System also fires it for Value actions when their value changes.
            foreach (InputAction action in enabledActions.ToList())
                if (action.type == InputActionType.Button && action.keys.Any(Input.GetKeyDown) && enabledActions.Contains(action))
                    Engine.Safely(() => action.performed?.Invoke(new CallbackContext()));
        }
    }
}

namespace Cinemachine
{
    public class CinemachineComponentBase { }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain;
    }

    /// <summary>Holds its pipeline's components; it renders nothing.</summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        readonly List<CinemachineComponentBase> pipeline = new List<CinemachineComponentBase>();
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => pipeline.OfType<T>().FirstOrDefault();
        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase, new() { T component = new T(); pipeline.Add(component); return component; }
    }
}
