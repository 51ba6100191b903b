/*
 * Stops the city map's autoscrolling as soon as the user starts dragging, so manual dragging takes
 * over.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectItem : MonoBehaviour, IBeginDragHandler
{
    public CityUIController CityUI;

    public void OnBeginDrag(PointerEventData data)
    {
        if(CityUI != null)
        {
            CityUI.StopAutoscrolling();
        }
    }
}
