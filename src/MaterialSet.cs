/*
 * Asset that holds a list of materials and can be created from the Sets editor menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MaterialSet01", menuName = "Sets/MaterialSet", order = 1)]
public class MaterialSet : ScriptableObject
{
    public List<Material> Materials = new List<Material>();
}
