using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the tutorial mask, beside GuidanceEventPenetrate. Each target lets presses through the mask
/// only on itself, and the mask's highlight (its first child) is moved over it.
/// </summary>
public class RectGuidanceController : MonoBehaviour
{
    public static RectGuidanceController _Instance;

    void Awake()
    {
        _Instance = this;
    }

    public void NextTarget(Image target)
    {
        GetComponent<GuidanceEventPenetrate>().SetTargetImage(target);
        // The highlight takes the target's screen rect.
        Vector3[] corners = new Vector3[4];
        target.rectTransform.GetWorldCorners(corners);
        RectTransform highlight = transform.GetChild(0).GetComponent<RectTransform>();
        // Centred anchors make sizeDelta the highlight's own size.
        highlight.anchorMin = highlight.anchorMax = new Vector2(0.5f, 0.5f);
        highlight.sizeDelta = corners[2] - corners[0];
        highlight.position = (corners[0] + corners[2]) / 2;
    }
}
