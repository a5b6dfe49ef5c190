/// <summary>
/// Axis of a block's move; None stands for neither axis.
/// </summary>
public enum MoveDirection
{
    None,
    Horizontal,
    Vertical
}
