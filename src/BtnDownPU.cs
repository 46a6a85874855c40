/*
 * While a pointer is held on this element, TA's UDragMove is disabled, and releasing re-enables
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnDownPU : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject TA;
    public void OnPointerDown(PointerEventData eventData)
    {
        TA.GetComponent<UDragMove>().enabled = false;   
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        TA.GetComponent<UDragMove>().enabled = true;
    }
}
