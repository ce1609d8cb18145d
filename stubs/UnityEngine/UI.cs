// Stand-in for the Unity engine's UI and event system (UnityEngine.UI, UnityEngine.EventSystems)
// and the Playables namespace that a script names: plain records of what the screen would show.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        public Text textComponent;
        string value = "";

        /// <summary>The text component shows what is typed.</summary>
        public string text
        {
            get => value;
            set { this.value = value; if (textComponent) textComponent.text = value; }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        void OnEnable() => current = this;

        /// <summary>No UI ray casting here: a touch is never over a UI object.</summary>
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.Playables { }
