/*
 * Declares a parameterless void callback type in the achievement namespace.
 */
namespace GarviLio.Achievement
{
    public delegate void AchievementInitSuccessFunc();
}
