// Stand-in for the Unity engine's UI and event system (not rebuilt): the components hold what they
// show, and the host prints it.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
    }

    public class Image : Component
    {
        public float fillAmount { get; set; } = 1;
    }

    public class RawImage : Component
    {
        public Texture texture { get; set; }
    }

    public class InputField : Component { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; set; }
    }
}
