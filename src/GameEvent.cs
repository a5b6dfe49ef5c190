/*
 * A ScriptableObject event that keeps a list of listeners without duplicates and calls every
 * listener when Invoke runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEvent : ScriptableObject
{
	public List<GameEventListener> Listeners = new List<GameEventListener>();

	public void AddListener(GameEventListener listener)
	{
		if (!Listeners.Contains(listener)) {
			Listeners.Add(listener);
		}
	}

	public void RemoveListener(GameEventListener listener)
	{
		if (Listeners.Contains(listener)) {
			Listeners.Remove(listener);
		}
	}

	public void Invoke()
	{
		// Iterating backward lets a listener remove itself during the call without making the loop
		// skip another.
		for (int i=Listeners.Count-1; i>=0; i--) {
			Listeners[i].Invoke();
		}
	}
}
