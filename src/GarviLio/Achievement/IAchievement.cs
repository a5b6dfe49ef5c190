/*
 * Contract for an achievement backend: initialise with a success callback, query unlock state, and
 * lock or unlock achievements by type.
 */
namespace GarviLio.Achievement
{
    public interface IAchievement
    {
        void Init(AchievementInitSuccessFunc func);
        bool GetAchievementStatus(AchievementType type);
        void Lock(AchievementType type);
        void Unlock(AchievementType type);
    }
}
