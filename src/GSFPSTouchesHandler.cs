/*
 * Relays drag start, movement and end from the UI event system as static events carrying the
 * pointer's screen position. With no listener, a drag is simply ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GSFPSTouchesHandler : EventTrigger
{
    public delegate void TouchDelegate(Vector2 touch);
    public static event TouchDelegate onTouchBeginEvent;
    public static event TouchDelegate onTouchMovEvent;
    public static event TouchDelegate onTouchEndEvent;

    public override void OnBeginDrag(PointerEventData data)
    {
        if (onTouchBeginEvent != null)
            onTouchBeginEvent(data.position);

    }

    /// <summary>
    /// Fires on every pointer move during a drag.
    /// </summary>
    public override void OnDrag(PointerEventData data)
    {
        if (onTouchMovEvent != null)
            onTouchMovEvent(data.position);
    }

    public override void OnEndDrag(PointerEventData data)
    {
        if (onTouchEndEvent != null)
            onTouchEndEvent(data.position);
    }
}
