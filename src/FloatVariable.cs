/*
 * Shared float asset plus a serializable reference that returns either an inline constant or the
 * asset's value, as UseConstant decides.
 */
using UnityEngine;

// Represents either a constant value or scriptable variable.
[System.Serializable]
public class FloatReference {

    public bool UseConstant = true;
    public float ConstantValue;
    public FloatVariable Variable;

    /// <summary>
    /// Variable must be assigned whenever UseConstant is false.
    /// </summary>
    public float Value => UseConstant ? ConstantValue : Variable.Value;
}

[CreateAssetMenu(fileName = "FloatVariable", menuName = "Variables/FloatVarialble", order = 1)]
public class FloatVariable : ScriptableObject {

    public float Value;
}
