using UnityEngine;

namespace GarviLio.Achievement
{
    public class AchievementManager : MonoBehaviour
    {
        [SerializeField]
        private bool _development;
        private bool[] _achievementStatus;

        [Space]
        private IAchievement _achievement;


        [Space]
        public Progress _progress;


        private void Start()
        {
            _achievement = new GoogleAchievement();

            _achievement.Init(() =>
            {
                GetAchievementsStatus();
            });

            GetAchievementsStatus();
        }


        /// <summary>
        /// 업적 보기
        /// </summary>
        public void ShowAchievements()
        {
            if (!UnityEngine.Social.localUser.authenticated)
            {
                GooglePlayGames.PlayGamesPlatform.Activate().Authenticate((bool success) =>
                {
                    if (success)
                        UnityEngine.Social.ShowAchievementsUI();
                });
            }
            else
                UnityEngine.Social.ShowAchievementsUI();
        }


        /// <summary>
        /// 업적 unlock
        /// </summary>
        public void Unlock(AchievementType type)
        {
            _achievement.Unlock(type);
        }


        /// <summary>
        /// 업적 lock
        /// </summary>
        public void Lock(AchievementType type)
        {
            _achievement.Lock(type);
        }


        /// <summary>
        /// 해금 조건이 충족됐는지 확인
        /// </summary>
        public void Check()
        {
#if UNITY_ANDROID
            for (int a = 0; a < _achievementStatus.Length; a++)
            {
                if (!_achievementStatus[a] && a < SceneConstants.ThemeRanges.Length)
                {
                    if (SatisfyUnlockData(SceneConstants.ThemeRanges[a]))
                    {
                        _achievementStatus[a] = true;
                        Unlock((AchievementType)a);
                    }
                }
            }
#endif
        }


        /// <summary>
        /// 해금 조건 만족하는지 확인
        /// </summary>
        private bool SatisfyUnlockData(StageThemeRange range)
        {
            for (int a = range.From; a <= range.To; a++)
            {
                if (a < _progress.Cleared.Length)
                {
                    if (!_progress.Cleared[a])
                        return false;
                }
            }

            return true;
        }


        /// <summary>
        /// 업적 해금 상태 얻기
        /// </summary>
        private void GetAchievementsStatus()
        {
            _achievementStatus = new bool[8];

            for (int a = 0; a < _achievementStatus.Length; a++)
                _achievementStatus[a] = _achievement.GetAchievementStatus((AchievementType)a);
        }
    }
}
