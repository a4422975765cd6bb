// Stand-in for the Unity engine: UI (Canvas, UnityEngine.UI Text/Image, LayoutUtility); keeps values, draws nothing.
namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic { }

    public static class LayoutUtility
    {
        public static float GetPreferredHeight(RectTransform rect) { return rect.rect.height; }
    }
}
