/// <summary>
/// Declared in the same order as TouchPhase, since TouchInput casts one to the other.
/// </summary>
public enum InputPhase
{
    Began,
    Moved,
    Stationary,
    Ended,
    Canceled
}
