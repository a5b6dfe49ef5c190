/// <summary>
/// Static tables of stage indices: the stages that have an explanation panel, eight contiguous
/// inclusive theme ranges covering 0 to 99, and the stages listed in RatingShowIndex.
/// </summary>
public static class SceneConstants
{
    /* CONST */

    public static int[] ExplanationsStagesIndex = { 0, 3, 39, 67, 95 };

    /// <summary>
    /// The ranges are contiguous, so every stage from 0 to 99 falls in exactly one of them, for
    /// example 15 in the first and 16 in the second.
    /// </summary>
    public static readonly StageThemeRange[] ThemeRanges = 
    {
        new StageThemeRange()
        {
            From = 0,
            To = 15
        },
        new StageThemeRange()
        {
            From = 16,
            To = 33
        },
        new StageThemeRange()
        {
            From = 34,
            To = 45
        },
        new StageThemeRange()
        {
            From = 46,
            To = 56
        },
        new StageThemeRange()
        {
            From = 57,
            To = 66
        },
        new StageThemeRange()
        {
            From = 67,
            To = 82
        },
        new StageThemeRange()
        {
            From = 83,
            To = 94
        },
        new StageThemeRange()
        {
            From = 95,
            To = 99
        },
    };

    public static readonly int[] RatingShowIndex = { 46 };
}

[System.Serializable]
public struct StageThemeRange
{
    public int From;
    public int To;

    public StageThemeRange(int f, int t)
    {
        From = f;
        To = t;
    }

    public bool IsInRange(int i)
    {
        // Both bounds are inclusive, so From = 16, To = 33 accepts both 16 and 33.
        if (i >= From && i <= To) {
            return true;
        } else {
            return false;
        }
    }
}
