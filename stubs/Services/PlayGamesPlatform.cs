// Stand-in for Google Play Games' GooglePlayGames.PlayGamesPlatform: the Play Games social
// platform. Nothing is reachable here: nobody is signed in, sign-in and reports answer false at
// once, and the leaderboard and achievement pages do not open.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void SignOut()
        {
        }

        public void ShowLeaderboardUI()
        {
        }

        public void ShowAchievementsUI()
        {
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
