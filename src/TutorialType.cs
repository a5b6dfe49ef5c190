/// <summary>
/// How a tutorial advances; the drag tutorial prefab uses ActionToMove.
/// </summary>
public enum TutorialType
{
    ClickToMove,
    ActionToMove
}
