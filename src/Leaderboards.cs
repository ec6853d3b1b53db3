/*
 * Puts the Google Play Games leaderboards behind Unity's Social API as a lazily created singleton.
 * Creating it activates the platform and starts sign-in. Show and ReportScore check sign-in on
 * every call, and the callbacks only log the outcome.
 */
using GooglePlayGames;
using UnityEngine;

public class Leaderboards
{
    private static Leaderboards sharedInstance;

    public static Leaderboards SharedInstance()
    {
        if (sharedInstance == null)
        {
            sharedInstance = new Leaderboards();
            sharedInstance.Setup();
        }

        return sharedInstance;
    }

    private void Setup()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        Authenticate();
    }

    private void Authenticate()
    {        
        Social.localUser.Authenticate(AuthenticateCallback);        
    }

    private void AuthenticateCallback(bool success)
    {
        Debug.Log("Social.localUser.authenticated: " + Social.localUser.authenticated);
    }

    public bool Authenticated()
    {
        return Social.localUser.authenticated;
    }

    /// <summary>
    /// When not signed in, this starts sign-in and returns, so the leaderboard opens only on a
    /// later call.
    /// </summary>
    public void Show()
    {
        if (!Authenticated())
        {            
            Authenticate();
            return;
        }

        Social.ShowLeaderboardUI();        
    }

    /// <summary>
    /// Scores are dropped, not queued, when the user is not signed in or the score is not positive;
    /// a Linechaser death within the first second reports 0 and is skipped.
    /// </summary>
    public void ReportScore(int score, Helper.GameType gameType)
    {
        if (!Authenticated())
            return;

        if (score <= 0)
            return;

        string key = string.Empty;
        string id = string.Empty;

        // Each game mode has its own leaderboard id.
        switch (gameType)
        {
            case Helper.GameType.Gatecrasher:
                key = "level";
                id = "YOUR_LEVEL_LEADERBOARD_ID";
                break;

            case Helper.GameType.Linechaser:
                key = "time";
                id = "YOUR_TIME_LEADERBOARD_ID";
                break;
        }

        key = id;

        Social.ReportScore(score, key, ReportScoreCallback);
    }

    private void ReportScoreCallback(bool success)
    {
        Debug.Log("Social.ReportScore success: " + success);
    }
}
