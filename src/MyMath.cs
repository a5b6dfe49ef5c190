/// <summary>
/// Easing helpers. GetEasingFunction returns EaseOutCubic for that type and Linear for any other.
/// Both take start, end and value, for example EaseOutCubic(0, 10, 0.5) = 10 × ((-0.5)³ + 1) =
/// 8.75.
/// </summary>
public static class MyMath
{
    public enum EaseType
    {
        Linear,
        EaseOutCubic
    }

    public delegate float EasingFunction(float start, float end, float value);

    public static EasingFunction GetEasingFunction(EaseType type)
    {
        switch (type)
        {
            case EaseType.EaseOutCubic:
                return EaseOutCubic;
        }

        return Linear;
    }

    public static float Linear(float start, float end, float value)
    {
        return start + (end - start) * value;
    }

    public static float EaseOutCubic(float start, float end, float value)
    {
        value--;
        return start + (end - start) * (value * value * value + 1f);
    }
}
