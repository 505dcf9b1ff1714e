// Stand-in for Unity's UnityEngine.SocialPlatforms interfaces: a social platform and its local
// user, with the members the game reaches through UnityEngine.Social.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        string userName { get; }

        Texture2D image { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ShowLeaderboardUI();

        void ShowAchievementsUI();

        void ReportScore(long score, string board, Action<bool> callback);

        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}
