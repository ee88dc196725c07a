/*
 * Forwards pointer down, drag and up events from this UI element to any assigned delegates,
 * passing the screen position and, while dragging, the per-event delta. Each delegate is optional,
 * and an unassigned one makes its event do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPad : MonoBehaviour, IEventSystemHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler {
	public delegate void TouchPadDragStartDelegate(Vector2 pos);
	public delegate void TouchPadDraggingDelegate(Vector2 delta, Vector2 pos);
	public delegate void TouchPadDragEndDelegate();

	public TouchPadDragStartDelegate dragStart;
	public TouchPadDraggingDelegate dragging;
	public TouchPadDragEndDelegate dragEnd;

	public void OnPointerDown(PointerEventData eventData) {
		if (dragStart != null)
			dragStart(eventData.position);
	}
	
	public void OnDrag(PointerEventData eventData) {
		if(dragging != null)
			dragging (eventData.delta,  eventData.position);
	}
	public void OnPointerUp(PointerEventData eventData) {
		if (dragEnd != null)
			dragEnd ();
	}
}
