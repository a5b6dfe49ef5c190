using UnityEngine.SocialPlatforms;

#if UNITY_ANDROID
using GooglePlayGames;
using GooglePlayGames.BasicApi;
#endif


namespace GarviLio.Achievement
{
    public class GoogleAchievement : IAchievement
    {
        public readonly string[] AchievementStrings =
        {
#if UNITY_ANDROID
            "ACHIEVEMENT_ID_1",
            "ACHIEVEMENT_ID_2",
            "ACHIEVEMENT_ID_3",
            "ACHIEVEMENT_ID_4",
            "ACHIEVEMENT_ID_5",
            "ACHIEVEMENT_ID_6",
            "ACHIEVEMENT_ID_7",
            "ACHIEVEMENT_ID_8",
#else
            string.Empty,
#endif
        };

        private UnityEngine.SocialPlatforms.IAchievement[] _achievements;
        private IAchievementDescription[] _achievementDescriptions;


        public void Init(AchievementInitSuccessFunc func)
        {
#if UNITY_ANDROID

            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;

            PlayGamesPlatform.Activate().Authenticate((bool success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Instance.LoadAchievements((achievements) =>
                    {
                        _achievements = achievements;
                    });

                    // GPGS 업적 설명 불러오기
                    PlayGamesPlatform.Instance.LoadAchievementDescriptions((descs) =>
                    {
                        _achievementDescriptions = descs;
                    });

                    if (func != null)
                        func();
                }
                else
                {

                }
            });

#endif
        }


        public bool GetAchievementStatus(AchievementType type)
        {
#if UNITY_ANDROID

            GooglePlayGames.BasicApi.Achievement target = PlayGamesPlatform.Instance.GetAchievement(AchievementStrings[(int)type]);

            if (target != null)
            {
                return target.IsUnlocked;
            }

#endif

            return false;
        }


        public void Lock(AchievementType type)
        {
        }


        public void Unlock(AchievementType type)
        {
#if UNITY_ANDROID

            PlayGamesPlatform.Instance.ReportProgress(AchievementStrings[(int)type], 100f, null);

            if (_achievementDescriptions != null)
            {
                long score = 0;

                for (int a = 0; a <= (int)type; a++)
                    score += _achievementDescriptions[a].points;

                UnityEngine.Social.ReportScore(score, "LEADERBOARD_ID", null);
            }
#endif
        }
    }
}
