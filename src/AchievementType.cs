/// <summary>
/// One achievement per stage theme, cast from the theme index.
/// </summary>
public enum AchievementType
{
    Theme01,
    Theme02,
    Theme03,
    Theme04,
    Theme05,
    Theme06,
    Theme07,
    Theme08
}
