/*
 * Turns left-button drag callbacks from the EventSystem into serialized UnityEvents. The events
 * fire only after SetCanInteract(true), because _canInteract starts false. A static owner field
 * lets one instance hold a drag at a time: while it is set, begin and end calls on other instances
 * do nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DragInteraction : MonoBehaviour, 
    IBeginDragHandler, IEndDragHandler, IDragHandler
{
	public static DragInteraction _currentDraggingInteraction = null;

	public BeginDragEvent _beginDragEvent;
	public EndDragEvent _endDragEvent;
	public DragEvent _dragEvent;

	private bool _canInteract = false;



	[System.Serializable] public class BeginDragEvent : UnityEvent<PointerEventData> { }
	[System.Serializable] public class EndDragEvent : UnityEvent<PointerEventData> { }
	[System.Serializable] public class DragEvent : UnityEvent<PointerEventData> { }



	public void OnBeginDrag(PointerEventData eventData)
	{
		if (eventData.button != PointerEventData.InputButton.Left)
			return;
		
		// Ownership is taken even when _canInteract is false, so a drag whose events are blocked
		// still stops others from starting until it ends.
		if (_currentDraggingInteraction == null) {
			if (_canInteract && _beginDragEvent != null) {
				_beginDragEvent.Invoke(eventData);
			}
			_currentDraggingInteraction = this;
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (eventData.button != PointerEventData.InputButton.Left)
			return;
		
		if (_canInteract && _dragEvent != null) {
			_dragEvent.Invoke(eventData);
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (eventData.button != PointerEventData.InputButton.Left)
			return;
		
		// Only the owner clears the static slot; end calls on other instances are dropped.
		if (_currentDraggingInteraction != null && _currentDraggingInteraction == this) {
			if (_canInteract && _endDragEvent != null) {
				_endDragEvent.Invoke(eventData);
			}
			_currentDraggingInteraction = null;
		}
	}
	
	public void SetCanInteract(bool b)
	{
		_canInteract = b;
	}
}
