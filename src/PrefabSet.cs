/*
 * Asset that holds a list of prefab GameObjects and can be created from the Sets menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PrefabSet01", menuName = "Sets/PrefabSet", order = 1)]
public class PrefabSet : ScriptableObject
{
    public List<GameObject> Prefabs = new List<GameObject>();
}
