/*
 * Asset holding an array of Vector3 points that components can share.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Vector3ArrayVariable", menuName = "Variables/Vector3ArrayVariable", order = 1)]
public class Vector3ArrayVariable : ScriptableObject {

    public Vector3[] Elements;
}
