/*
 * Do-nothing achievement backend. It reports every achievement as locked, never calls the Init
 * callback, and ignores lock and unlock.
 */
namespace GarviLio.Achievement
{
    public class NullAchievement : IAchievement
    {
        public bool GetAchievementStatus(AchievementType type)
        {
            return false;
        }


        public void Init(AchievementInitSuccessFunc func)
        {
        }


        public void Lock(AchievementType type)
        {
        }


        public void Unlock(AchievementType type)
        {
        }
    }
}
