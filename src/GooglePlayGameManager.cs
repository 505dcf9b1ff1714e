/*
 * Wraps Unity's Social API, backed by Google Play Games, in a singleton reached through Ins. The
 * singleton covers sign-in, sign-out, the player's name and image, score posting and achievement
 * reporting. InitializeGPGS authenticates, and on success with the Google sync option set it
 * starts an account check coroutine. On failure it authenticates again with LoginCallBackGPGS,
 * which only records the result. bLogin is the shared sign-in flag written by these paths.
 * Achievements reported successfully are flagged in PlayerPrefs, so each key is sent again only
 * until a report succeeds.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayGameManager : MonoBehaviour
{
    private static GooglePlayGameManager instance = null;


    /// <summary>
    /// Ins first searches the scene for an existing component and only then creates a GameObject
    /// named _GooglePlayGameManager to hold one, so callers always get a non-null instance.
    /// </summary>
    public static GooglePlayGameManager Ins
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GooglePlayGameManager)) as GooglePlayGameManager;
            }

            if (instance == null)
            {
                var obj = new GameObject("_GooglePlayGameManager");
                instance = obj.AddComponent(typeof(GooglePlayGameManager)) as GooglePlayGameManager;
            }
            return instance;
        }
    }

    void OnApplicationQuit()
    {
        // Clearing the static reference on quit makes a later Ins call search or create again
        // instead of returning the old component.
        instance = null;
    }

    public bool bLogin { get; set; }

	public void InitializeGPGS()
	{
		// bLogin is reset before authenticating, so it stays false until a callback reports
		// success.
		bLogin = false;
		// Authenticate reports back through the callback; bLogin is set on success on this
		// path.
		Social.localUser.Authenticate((bool success) => {
			if (success)
			{
				Debug.Log("Sign in Success");
				bLogin = true;
				if(OptionDataManager.Ins.isGoogleSync)
				{
					SceneManager.Ins.WaitSpr_On_Off(true);
					StartCoroutine(CheckAccount());
					SceneManager.Ins.WaitSpr_On_Off(false);
				} 
			}
			else
			{
				Debug.Log("Sign in Fail");
				// The second attempt's callback only stores its result in bLogin; unlike the first
				// path, it never starts the account check.
				Social.localUser.Authenticate(LoginCallBackGPGS);
			}
			return;
		});
	}


    /// <summary>
    /// Shows the wait sprite, waits until OptionDataManager's account check coroutine finishes,
    /// then hides the sprite.
    /// </summary>
    private System.Collections.IEnumerator CheckAccount()
    {
        SceneManager.Ins.WaitSpr_On_Off(true);
		yield return StartCoroutine(OptionDataManager.Ins.CheckAccount());
		SceneManager.Ins.WaitSpr_On_Off(false);
    }

    public void LoginGPGS()
    {
        // Authentication starts only when the PlayGamesPlatform instance reports no signed-in
        // user.
        if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
            Debug.Log("--------------- No GPGS Login, so Call Authenticate ------------ ");
            Social.localUser.Authenticate(LoginCallBackGPGS);
        }
    }

    public void LoginCallBackGPGS(bool result)
    {
        bLogin = result;
    }

    public void LogoutGPGS()
    {
        // The cast below assumes Social.Active is a PlayGamesPlatform; with any other platform
        // active, it throws InvalidCastException.
        if (Social.localUser.authenticated)
        {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
            bLogin = false;
        }
    }

    public Texture2D GetImageGPGS()
    {
        // This getter and GetNameGPGS return null when signed out, so callers must handle null.
        if (Social.localUser.authenticated)
            return Social.localUser.image;
        else
            return null;
    }

    public string GetNameGPGS()
    {
        if (Social.localUser.authenticated)
            return Social.localUser.userName;
        else
            return null;
    }

    #region Achivement
    
    public class IDs
    {
        public const string LB1 = "YOUR_LEADERBOARD_ID";
        public const string ACHIEVE1 = "YOUR_ACHIEVEMENT_ID_1";
		public const string ACHIEVE2 = "YOUR_ACHIEVEMENT_ID_2";
		public const string ACHIEVE3 = "YOUR_ACHIEVEMENT_ID_3";
		public const string ACHIEVE4 = "YOUR_ACHIEVEMENT_ID_4";
		public const string ACHIEVE5 = "YOUR_ACHIEVEMENT_ID_5";
		public const string ACHIEVE6 = "YOUR_ACHIEVEMENT_ID_6";
		public const string ACHIEVE7 = "YOUR_ACHIEVEMENT_ID_7";
		public const string ACHIEVE8 = "YOUR_ACHIEVEMENT_ID_8";
		public const string ACHIEVE9 = "YOUR_ACHIEVEMENT_ID_9";
		public const string ACHIEVE10 = "YOUR_ACHIEVEMENT_ID_10";
		public const string ACHIEVE11 = "YOUR_ACHIEVEMENT_ID_11";
		public const string ACHIEVE12 = "YOUR_ACHIEVEMENT_ID_12";
		public const string ACHIEVE13 = "YOUR_ACHIEVEMENT_ID_13";
		public const string ACHIEVE14 = "YOUR_ACHIEVEMENT_ID_14";
		public const string ACHIEVE15 = "YOUR_ACHIEVEMENT_ID_15";
		public const string ACHIEVE16 = "YOUR_ACHIEVEMENT_ID_16";
		public const string ACHIEVE17 = "YOUR_ACHIEVEMENT_ID_17";
		public const string ACHIEVE18 = "YOUR_ACHIEVEMENT_ID_18";
		public const string ACHIEVE19 = "YOUR_ACHIEVEMENT_ID_19";
		public const string ACHIEVE20 = "YOUR_ACHIEVEMENT_ID_20";
		public const string ACHIEVE21 = "YOUR_ACHIEVEMENT_ID_21";
		public const string ACHIEVE22 = "YOUR_ACHIEVEMENT_ID_22";
		public const string ACHIEVE23 = "YOUR_ACHIEVEMENT_ID_23";
		public const string ACHIEVE24 = "YOUR_ACHIEVEMENT_ID_24";
		public const string ACHIEVE25 = "YOUR_ACHIEVEMENT_ID_25";

		
	}
	public enum AchievementState
    {
        LOCK = 0,
        UNLOCK
    }
    public enum AchievementType
    {
        PlayCount = 0,
        PlayTime
    }

    public void ProgessiveAchievement(AchievementType type,int value)
    {
        if (type == AchievementType.PlayCount)
        {


        }
        if (type == AchievementType.PlayTime)
        {
        
        }
    }

    #endregion

    #region Leaderboard

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievement()
    {
        Social.ShowAchievementsUI();
    }

    public void PostScore(float time)
    {
        // The long cast truncates the time toward zero, so 12.9 is posted as 12; the outcome is
        // only logged.
        Social.ReportScore((long)time, GooglePlayGameManager.IDs.LB1, (bool success) =>
        {
            if (success)
                Debug.Log("Post Success");
            else
                Debug.Log("Post Fail");
        });
    }

    public void postAchievement(string key)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so an unseen key proceeds. The flag is
        // written only inside the success callback, so a failed report is tried again on the next
        // call.
        if (PlayerPrefs.GetInt(key) == 1) // 이미 달성했음  
            return;

        // A progress of 100.0 reports the achievement as fully complete.
        Social.ReportProgress(key, 100.0, (bool success) =>
        {
            if (success)
            {
                PlayerPrefs.SetInt(key,1);
            }
        }
            );
    }
    #endregion

}
