 /*
  * Defines a GameEvent asset type, creatable from the Events asset menu.
  */
 using UnityEngine;

[CreateAssetMenu(fileName = "ScrapValuesEvent01", menuName = "Events/ScrapValues", order = 1)]  
public class ScrapValuesEvent : GameEvent
{
}
