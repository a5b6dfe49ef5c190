/*
 * Defines a GameEvent asset type, creatable from the Events asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DisappearBeginEvent", menuName = "Events/DisappearBeginEvent", order = 1)]  
public class DisappearBeginEvent : GameEvent
{
}
