/*
 * Registers with its GameEvent while enabled and runs its UnityEvent response when that event
 * fires; _gameEvent must be assigned before the component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
	public GameEvent _gameEvent;
	public UnityEvent _response;

	private void OnEnable()
	{
		_gameEvent.AddListener(this);
	}

	private void OnDisable()
	{
		_gameEvent.RemoveListener(this);
	}

	public void Invoke()
	{
		_response.Invoke();
	}
}
