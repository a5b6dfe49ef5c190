/*
 * Asset that holds a list of meshes and can be created from the Sets menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MeshSet01", menuName = "Sets/MeshSet", order = 1)]
public class MeshSet : ScriptableObject
{
    public List<Mesh> Meshes = new List<Mesh>();
}
