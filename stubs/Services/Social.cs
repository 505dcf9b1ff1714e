// Stand-in for Unity's UnityEngine.Social: the social platform front (sign-in, leaderboards,
// achievements). The active platform is the Play Games stand-in, where nobody is signed in: every
// sign-in and report answers false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active
        {
            get { return GooglePlayGames.PlayGamesPlatform.Instance; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }
    }
}
