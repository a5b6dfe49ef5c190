/*
 * Defines a GameEvent asset type, creatable from the Events asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AppearDoneEvent", menuName = "Events/AppearDoneEvent", order = 1)]  
public class AppearDoneEvent : GameEvent
{
}
