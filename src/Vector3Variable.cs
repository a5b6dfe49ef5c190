/*
 * Shared Vector3 asset plus a serializable reference that returns either an inline constant or the
 * asset's value, as UseConstant decides.
 */
using UnityEngine;

// Represents either a constant value or scriptable variable.
[System.Serializable]
public class Vector3Reference {
    public bool UseConstant = true;
    public Vector3 ConstantValue;
    public Vector3Variable Variable;

    /// <summary>
    /// Variable must be assigned whenever UseConstant is false.
    /// </summary>
    public Vector3 Value => UseConstant ? ConstantValue : Variable.Value;
}

[CreateAssetMenu(fileName = "Vector3Variable", menuName = "Variables/Vector3Variable", order = 1)]
public class Vector3Variable : ScriptableObject {

    public Vector3 Value;
}
