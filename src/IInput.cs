/// <summary>
/// Source of one frame's pointer input, such as TouchInput or MouseInput.
/// </summary>
public interface IInput
{
    InputData CollectInput();
}
