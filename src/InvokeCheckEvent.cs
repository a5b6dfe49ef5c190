/*
 * Defines a GameEvent asset type, creatable from the Events asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "InvokeCheckEvent", menuName = "Events/InvokeCheckEvent", order = 1)]  
public class InvokeCheckEvent : GameEvent
{
}
