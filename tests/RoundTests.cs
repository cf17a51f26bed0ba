using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RoundTests : SceneTest
{
    [Fact]
    public void LaunchShowsTheSavedScoresAndFillsTheFieldApart ()
    {
        PlayerPrefs.SetFloat ("highScore", 42f);
        PlayerPrefs.SetFloat ("totalBall", 300f);
        Launch (promoUrl);
        scene.Wait (37f);

        Assert.Equal ("42", spawner.highScoreText.text);
        Assert.Equal ("300", spawner.totalBallText.text);
        Assert.False (Shown (Find ("FirstWall")) || Shown (Find ("SecondWall")));
        var counts = new Dictionary<string, int> { ["Balls"] = 180, ["PlusBalls"] = 10, ["MinusBalls"] = 20, ["UpBalls"] = 10,
            ["DownBalls"] = 20, ["stopBalls"] = 9, ["dizzyBalls"] = 18, ["blackwhiteBalls"] = 18, ["vortexBalls"] = 18 };
        foreach (var holder in counts)
            Assert.Equal (holder.Value, Find (holder.Key).childCount);
        var balls = Physics.OverlapSphere (spawner.transform.position, spawner.radius, spawner.mask).Select (c => c.transform.position).ToList ();
        Assert.DoesNotContain (balls, a => balls.Count (b => System.Math.Abs (a.x - b.x) < 1.7f && System.Math.Abs (a.z - b.z) < 1.7f) > 1);
    }

    [Fact]
    public void TimerStartsTheClockAfterTheCountdownAndWarnsWhenTimeRunsLow ()
    {
        spawner.Timer ("12");
        scene.Wait (1f);
        Assert.False (Shown (spawner.homePage) || Shown (spawner.endPage));
        Assert.Equal ("12.00", spawner.timeText.text);
        Assert.Equal (new Vector3 (-9.7f, 1.6f, 4.8f), spawner.player.position);
        Assert.Equal (2, GameObject.FindGameObjectsWithTag ("special").Length);

        scene.Wait (3f);
        Assert.InRange (Clock (spawner), 10.8f, 11.0f);
        Assert.False (spawner.warning.enabled);
        Assert.Equal (15, Find ("Balls").childCount);
        Assert.Equal (0, Find ("stopBalls").childCount);

        scene.Wait (2f);
        Assert.True (spawner.warning.enabled && spawner.lowHealth.enabled);
        Eat ("Target", 1);
        Assert.Equal ("1", spawner.ballText.text);
    }

    [Fact]
    public void TheEndSavesANewHighScoreAndARewardedVideoRevives ()
    {
        Play ("5");
        Eat ("Target", 3);
        RunOut ();
        Assert.Equal (3f, PlayerPrefs.GetFloat ("highScore"));
        Assert.Equal ("3", spawner.highScoreText.text);
        Assert.True (Shown (spawner.newPic) && Shown (spawner.AdPage));
        Assert.Equal (3, PlayGamesPlatform.Instance.scores [PlayGame.leaderboardHighScore]);

        spawner.ShowRewardAd ();
        scene.Wait (2f);
        Assert.False (Shown (spawner.AdPage) || Shown (spawner.endPage));
        Assert.InRange (Clock (spawner), 29.5f, 30f);
        Assert.Equal (1, PlayGamesPlatform.Instance.steps [PlayGame.achievementRevive5]);
        Assert.Equal (1, PlayGamesPlatform.Instance.steps [PlayGame.achievementRevive20]);
    }

    [Fact]
    public void SkipShowsTheEndPageAndCountsUpTheTotals ()
    {
        Play ("5");
        Eat ("Target", 3);
        RunOut ();
        spawner.Skip ();
        var scores = new List<string> ();
        var totals = new List<string> ();
        for (int k = 0; k < 20; k++) {
            scene.Wait (Scene.step);
            scores.Add (spawner.endText.text);
            totals.Add (spawner.totalBallText.text);
        }
        Assert.True (Shown (spawner.endPage));
        Assert.False (Shown (spawner.AdPage));
        Assert.Equal (3f, PlayerPrefs.GetFloat ("totalBall"));
        Assert.Contains ("2", scores);
        Assert.Equal ("3", scores.Last ());
        Assert.Contains ("2", totals);
        Assert.Equal ("3", totals.Last ());
        Assert.Equal (1, PlayGamesPlatform.Instance.steps [PlayGame.achievementFiveGames]);
    }

    [Fact]
    public void WithoutAnAdTheEndPageBringsAdsRatingAndPromotion ()
    {
        Advertisement.isSupported = false;
        var ends = Enumerable.Range (0, 5).Select (k => Output (() => {
            Play ("1");
            RunOut ();
        })).ToList ();

        Assert.True (Shown (spawner.endPage));
        Assert.Equal (1, ends.Take (3).Count (e => e.Contains ("Ad shown: video")));
        Assert.Equal (5, PlayGamesPlatform.Instance.steps [PlayGame.achievementFiveGames]);
        Assert.True (scene.rate.Item.activeSelf);
        Assert.True (scene.promo.Item.activeSelf);
        var app = PromoAppContainer.Load (new System.Uri (promoUrl).LocalPath).PromoApps.Single (a => a.AppName == scene.promo.AppName.text);
        Assert.Contains ("OpenURL: market://details?id=" + app.AppID, Output (scene.promo.OpenApp));
        Assert.False (scene.promo.Item.activeSelf);
    }

    [Fact]
    public void AnEmptyPromotionListShowsNothing ()
    {
        var file = System.IO.Path.GetTempFileName ();
        new PromoAppContainer { PromoApps = new List<PromoApps> () }.Save (file);
        Launch (new System.Uri (file).AbsoluteUri);
        scene.Wait (Scene.step);
        scene.promo.EnableADs ();
        Assert.False (scene.promo.Item.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeResumeRestartsItAndHomeReturns ()
    {
        Play ("30");
        SoundManager.Party ();
        spawner.Pause ();
        scene.Wait (1f);
        var frozen = spawner.timeText.text;
        Assert.True (Shown (spawner.PausePage));
        Assert.False (SoundManager.audi.isPlaying);
        scene.Wait (1f);
        Assert.Equal (frozen, spawner.timeText.text);
        Assert.Equal (0.13f, spawner.bgm.volume);

        spawner.Resume ();
        scene.Wait (2.8f);
        Assert.Equal (0f, Time.timeScale);
        scene.Wait (0.2f);
        Assert.Equal (1f, Time.timeScale);
        Assert.False (Shown (spawner.PausePage));
        Assert.True (SoundManager.audi.isPlaying);

        spawner.Home ();
        scene.Wait (1f);
        Assert.True (Shown (spawner.homePage));
        Assert.False (SpawnBall.start);
    }
}
