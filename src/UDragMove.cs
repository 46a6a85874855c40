using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On the turret icon. Dropping the dragged icon on an empty slot container moves it there: an
/// unlocked cell puts its turret back on the field, a depot slot stores it. Dropped anywhere else
/// it goes back. BtnDownPU turns this off while the icon's button is held, so a press stays a click.
/// </summary>
public class UDragMove : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// The turret this icon stands for, from UPickup's "SetTa" message.
    /// </summary>
    public GameObject Ta;
    Transform startParent;

    public void SetTa(GameObject ta)
    {
        Ta = ta;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startParent = transform.parent;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The icon follows the pointer while it is dragged; a drag that began while this was off
        // has no start and is ignored.
        if (startParent != null)
        {
            transform.position = eventData.position;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (startParent == null)
        {
            return;
        }
        Transform slot = startParent;
        // Only an empty container of an unlocked cell or of a depot slot takes the icon.
        foreach (GameObject cell in UPickup._Instance.cells)
        {
            if (cell.transform.GetChild(0).tag == "UCell" && IsFreeUnder(cell.transform.GetChild(0), eventData.position))
                slot = cell.transform.GetChild(0);
        }
        foreach (GameObject depot in UPickup._Instance.warehouse)
        {
            if (depot.transform.GetChild(0).tag.Contains("Depot") && IsFreeUnder(depot.transform.GetChild(0), eventData.position))
                slot = depot.transform.GetChild(0);
        }
        transform.SetParent(slot);
        // Zero offsets stretch the icon over its container again, as UPickup places it.
        GetComponent<RectTransform>().offsetMax = Vector2.zero;
        GetComponent<RectTransform>().offsetMin = Vector2.zero;
        if (slot != startParent)
        {
            // A stored turret is hidden, so it stops fighting; GameManager reads the key on the
            // next start: 2 puts the turret in the depot, anything else on the field.
            bool store = slot.tag.Contains("Depot");
            Ta.SetActive(!store);
            gameObject.tag = store ? "TaStore" : "Untagged";
            PlayerPrefs.SetInt("Warehouse" + Ta.name, store ? 2 : 1);
        }
        startParent = null;
    }

    bool IsFreeUnder(Transform container, Vector2 point)
    {
        return container.childCount == 0 && RectTransformUtility.RectangleContainsScreenPoint(container.GetComponent<RectTransform>(), point, Camera.main);
    }
}
