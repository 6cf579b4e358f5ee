/*
 * Forwards pointer press and release on this UI object to two optional callbacks. Either callback
 * may be left unset. Both are cleared on destroy so the object no longer holds the handlers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointDownUp : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action onPointerDown;
    public Action onPointerUp;
    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null)
        {
            onPointerDown();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null)
        {
            onPointerUp();
        }
    }

    private void OnDestroy()
    {
        onPointerDown = null;
        onPointerUp = null;
    }
}
