/*
 * Keeps the shared instance that holds the eaten-ball flags and the visual effect count, and wraps
 * the Play Games platform. Awake activates the platform and starts sign-in; every report and UI
 * call does nothing unless sign-in has succeeded. One-off achievements are reported at full
 * progress, while the five-games and revive ones advance one step per call.
 */
using GooglePlayGames;
using UnityEngine;

public class PlayGame : MonoBehaviour
{
    public static PlayGame instance;

    public const string achievement50Pts = "achievement_50_balls";
    public const string achievement120Pts = "achievement_120_balls";
    public const string achievement500Pts = "achievement_500_balls";
    public const string achievement20Visual = "achievement_20_visual_effects";
    public const string achievementEatAllBall = "achievement_eat_every_ball";
    public const string achievementFiveGames = "achievement_five_games";
    public const string achievementRevive5 = "achievement_revive_5_times";
    public const string achievementRevive20 = "achievement_revive_20_times";
    public const string leaderboardHighScore = "leaderboard_high_score";

    public int countVisual = 0;
    /// <summary>
    /// One flag per ball kind, in the order of DestroyBall's kinds.
    /// </summary>
    public bool[] boolArray = new bool[10];

    /// <summary>
    /// False until the sign-in callback reports success, so calls made before then are dropped.
    /// </summary>
    bool signedIn;

    void Awake ()
    {
        instance = this;
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.Instance.Authenticate(success => signedIn = success);
    }

    public void Unlock50Pts () { Unlock(achievement50Pts); }
    public void Unlock120Pts () { Unlock(achievement120Pts); }
    public void Unlock500Pts () { Unlock(achievement500Pts); }
    public void Unlock20Visual () { Unlock(achievement20Visual); }
    public void UnlockEatAllBall () { Unlock(achievementEatAllBall); }
    public void UnlockFiveGames () { Increment(achievementFiveGames); }
    public void UnlockRevive5 () { Increment(achievementRevive5); }
    public void UnlockRevive20 () { Increment(achievementRevive20); }

    public void SubmitScore (int score)
    {
        if (signedIn)
        {
            // The score goes to the high-score board, and the result is ignored.
            PlayGamesPlatform.Instance.ReportScore(score, leaderboardHighScore, success => { });
        }
    }

    public void ShowScore ()
    {
        if (signedIn)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }

    public void ShowAchievement ()
    {
        if (signedIn)
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }

    void Unlock (string id)
    {
        if (signedIn)
        {
            // 100.0 marks the achievement complete; the result is ignored.
            PlayGamesPlatform.Instance.ReportProgress(id, 100.0, success => { });
        }
    }

    void Increment (string id)
    {
        if (signedIn)
        {
            PlayGamesPlatform.Instance.IncrementAchievement(id, 1, success => { });
        }
    }
}
