// Stand-in for Google Play Games' GooglePlayGames.PlayGamesLocalUser: the local Play Games user,
// never signed in here (Authenticate answers false at once; no id, name or picture).
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated
        {
            get { return false; }
        }

        public string id
        {
            get { return string.Empty; }
        }

        public string userName
        {
            get { return string.Empty; }
        }

        public Texture2D image
        {
            get { return null; }
        }

        public void Authenticate(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
