/*
 * Signs the local user in to the platform social service at Start and keeps the result, user name
 * and ID in public fields. Scores are reported to the "Score" leaderboard.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class IOSManager : MonoBehaviour
{
    public bool GameCenterState;
    public string userName;
    public string userID;

    private string leaderboardID = "Score";

    // Use this for initialization
    void Start()
    {
        Social.localUser.Authenticate(HandleAuthenticated);
    }

    private void HandleAuthenticated(bool success)
    {
        // A failed sign-in also sets the state back to false.
        GameCenterState = success;
        if (success)
        {
            userName = Social.localUser.userName;
            userID = Social.localUser.id;
        }
    }

    public void SetLeaderboardScore(long score)
    {
        // Scores reported before authentication succeeds are dropped with no retry.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, leaderboardID, HandleScoreReported);
        }
    }
    private void HandleScoreReported(bool success)
    {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }
    private void HandleScoresBack(IScore[] scores)
    {
        Social.LoadScores(leaderboardID, HandleScoresBack);
    }
}
