// Plain stand-in for Unity (the engine): UI, scene management and event-system types, used so the game scripts run without Unity.
using UnityStandIn;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components (as in Unity, it lives in this namespace).</summary>
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic { }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int _buildIndex;
        public int buildIndex => _buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Called inside a frame, the load happens at the end of that frame (as in Unity); outside one, at once.</summary>
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { _buildIndex = Host.ActiveBuildIndex() };
    }
}
