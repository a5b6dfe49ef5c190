/*
 * Logs each pointer down and pointer up that the EventSystem sends and forwards the event data to
 * serialized UnityEvents.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Implementing IPointerDownHandler is also what lets the EventSystem deliver pointer-up to this
/// object.
/// </summary>
public class PointInteraction : MonoBehaviour,
	IPointerDownHandler, IPointerUpHandler
{
	public PointerDownEvent _pointerDownEvent;
	public PointerUpEvent _pointerUpEvent;



	[System.Serializable] public class PointerDownEvent : UnityEvent<PointerEventData> { }
	[System.Serializable] public class PointerUpEvent : UnityEvent<PointerEventData> { }



	public void OnPointerDown(PointerEventData eventData)
	{
		Debug.Log("pointer down");
		if (_pointerDownEvent != null) {
			_pointerDownEvent.Invoke(eventData);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		Debug.Log("pointer up");
		if (_pointerUpEvent != null) {
			_pointerUpEvent.Invoke(eventData);
		}
	}
}
