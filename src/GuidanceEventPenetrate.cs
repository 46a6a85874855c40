/*
 * Acts as a raycast filter so that, on a left mouse press, clicks get through only inside a target
 * Image, and this object is then hidden 0.1 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter
{
    Image _targetImage;

    public void SetTargetImage(Image target)
    {
        _targetImage = target;
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (_targetImage == null) { return true; }

            if (RectTransformUtility.RectangleContainsScreenPoint(_targetImage.rectTransform, sp, eventCamera))
            {
                Invoke("Close", 0.1f);
            }
            // Returning false lets the press reach what lies beneath, so only the target stays
            // clickable; without a press nothing here is hit.
            return !RectTransformUtility.RectangleContainsScreenPoint(_targetImage.rectTransform, sp, eventCamera);
        }
        return false;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
