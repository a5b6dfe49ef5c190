/*
 * Defines a GameEvent asset type, creatable from the Events asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DisappearDoneEvent", menuName = "Events/DisappearDoneEvent", order = 1)]  
public class DisappearDoneEvent : GameEvent
{
}
