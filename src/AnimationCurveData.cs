/*
 * Asset that stores one animation curve so several components can share it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AinmationCurveData01", menuName = "Variables/AnimationCurveData", order = 1)]
public class AnimationCurveData : ScriptableObject {
    public AnimationCurve Curve;
}
