/*
 * Adds nothing to GameEventListener; it responds to whichever GameEvent asset is assigned.
 */
using UnityEngine;
using UnityEngine.Events;

public class DisappearDoneEventListener : GameEventListener
{
	
}
