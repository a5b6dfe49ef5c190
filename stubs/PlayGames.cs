// Stand-in for the Google Play Games plug-in and the engine's Social API (a sign-in service).
// There is no account on this machine, so sign-in always fails and no achievement data is loaded;
// what is reported or shown is printed, one line each.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
    }

    public interface IAchievementDescription
    {
        int points { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated => false;
        }

        public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();

        public static void ShowAchievementsUI() => Console.WriteLine("[social] show achievements UI");

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[social] report score " + score + " to " + board);
            callback?.Invoke(false);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class Achievement
    {
        public bool IsUnlocked { get; set; }
    }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using UnityEngine.SocialPlatforms;

    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; internal set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance ?? (Instance = new PlayGamesPlatform());
        }

        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("[gpgs] sign-in failed: no account on this device");
            callback(false);
        }

        public void LoadAchievements(Action<IAchievement[]> callback) => callback(new IAchievement[0]);

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) => callback(new IAchievementDescription[0]);

        /// <summary>Nothing is loaded without an account, so every id is unknown.</summary>
        public Achievement GetAchievement(string achievementId) => null;

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Console.WriteLine("[gpgs] report progress " + achievementId + " " + progress);
            callback?.Invoke(false);
        }
    }
}
