// Stand-in for the Unity engine's UI (not the game's code): widgets keep their state; the host
// calls a button's click method and moves sliders itself, as the player's touches would.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>A touch or click as the event system hands it to a handler.</summary>
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are loaded through Application.LoadLevel here; FirstRunManager only
    /// imports this namespace.</summary>
    public static class SceneManager
    {
    }
}
