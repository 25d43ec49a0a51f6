// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems): plain holders of the values the
// scripts set and read; Button.onClick is a real event. The host calls the pointer handlers.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float fill = 1f;
        /// <summary>True once a script has set the fill (a bar rather than a picture).</summary>
        public bool FillSet { get; private set; }
        /// <summary>
        /// The stub stores any value as given, while Unity clamps fillAmount to the range 0 to 1.
        /// </summary>
        public float fillAmount { get { return fill; } set { fill = value; FillSet = true; } }
        /// <summary>
        /// This stub does nothing, whereas Unity's Image.SetNativeSize resizes the RectTransform to
        /// the sprite's native pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override void AfterClone() { onClick = new ButtonClickedEvent(); }
    }

    public class InputField : Selectable
    {
        public string text = "";
        public void SetTextWithoutNotify(string input) { text = input; }
    }

    public class LayoutGroup : Behaviour { }

    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class LayoutElement : Behaviour
    {
        public float preferredWidth, preferredHeight;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.UI.Extensions { public class UILineRenderer : MaskableGraphic { } }

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}
