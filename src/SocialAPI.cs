/*
 * Wraps the Unity Social API on Google Play Games. On Start it sets the static instance and hooks
 * the GUI's leaderboard and achievement buttons, and it unhooks them on destroy. Score reports and
 * achievement unlocks are sent only for an authenticated user.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class SocialAPI : MonoBehaviour {
    public static SocialAPI instance;
    public string iosLeaderboardKey;
    public string androidLeaderboardKey;

    public string[] achievementIDs;

    static System.Action<bool> nc;
    static System.Action<bool> nd;

    void Start()
    {
        instance = this;
        
        NewGUI.e_leaderboardsButton += ShowLeaderboards;
        NewGUI.e_achievementsButton += ShowAchievements;

    }

    void OnDestroy()
    {
        NewGUI.e_leaderboardsButton -= ShowLeaderboards;
        NewGUI.e_achievementsButton -= ShowAchievements;
    }

    public void AuthenticateLocalUser(System.Action<bool> onComplete)
    {
        // Play Games is activated as the Social platform before authentication runs.
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(onComplete);
    }
    
    public void ReportScore(int score)
    {
        // This is set to true, so the Android leaderboard key is the one reported to.
        bool isAndroid = true;

        if(Social.localUser.authenticated)
            Social.ReportScore(score, (isAndroid) ? androidLeaderboardKey : iosLeaderboardKey, (bool success) =>
        {
            if (success)
                Debug.Log("Score reported successfully");
            else
                Debug.Log("Score failed to report");
        });
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboards()
    {
		GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(androidLeaderboardKey);    
    }

    public void UnlockAchievement(int no)
    {
        // Out-of-range numbers are dropped; an unlock reports 100 percent progress and ignores the
        // result.
        if(Social.localUser.authenticated && no < achievementIDs.Length)
            Social.ReportProgress(achievementIDs[no], 100.0f, (bool success) =>
        {
        });
        

    }
}
