using UnityEngine;

/// <summary>
/// One frame of pointer input as InputManager hands it on.
/// </summary>
public struct InputData
{
    public bool Anything;
    public Vector2 Position;
    public Vector2 DeltaPosition;
    public Vector2 WheelDelta;
    public InputPhase Phase;
}
