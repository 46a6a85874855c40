// Stand-in for the Unity engine, written for this project: UnityEngine.UI (Graphic, Image, Text, Selectable, Button,
// Slider, Toggle), ICanvasRaycastFilter and RectTransformUtility. A UI object's rect is its RectTransform's screen rect.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public sealed class RectTransformUtility
    {
        /// <summary>
        /// cam is ignored here; Unity uses it to map the point onto the rect's plane.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
            => rect != null && rect.ContainsScreenPoint(screenPoint);
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;
        public Sprite overrideSprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        protected internal override void OnCloned(System.Func<object, object> remap) => onClick = onClick?.CloneFor<ButtonClickedEvent>(remap);

        /// <summary>
        /// Invokes onClick for any click, unlike Unity, which skips non-left buttons and inactive
        /// or non-interactable buttons.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn { get; set; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }
}
