using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Play Games leaderboards. Kept across scenes; ResultManager reaches it through instance.
/// </summary>
public class GooglePGS : MonoBehaviour
{
    public static GooglePGS instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Signs in, reports the score to the board, then shows that board.
    /// </summary>
    public void SubmitScoreWithShowLeaderboardUI(long mScore, string mLeaderboardID)
    {
        PlayGamesPlatform.Authenticate(mSignedIn =>
        {
            if (!mSignedIn) return;
            PlayGamesPlatform.ReportScore(mScore, mLeaderboardID, mReported =>
            {
                PlayGamesPlatform.ShowLeaderboardUI(mLeaderboardID);
            });
        });
    }
}
