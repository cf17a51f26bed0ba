using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void PagesAndTheExchangePanelOpenAndClose ()
    {
        var exchange = spawner.exchangeThing.GetComponent<Animator> ();
        spawner.ExchangeButton ();
        Assert.True (exchange.GetCurrentAnimatorStateInfo (0).IsName ("open") && spawner.exchangeText.enabled);
        spawner.ExchangeButton ();
        Assert.True (exchange.GetCurrentAnimatorStateInfo (0).IsName ("close"));
        spawner.ExchangeButton ();
        spawner.BackExchange ();
        Assert.True (exchange.GetCurrentAnimatorStateInfo (0).IsName ("close"));
        Assert.False (spawner.exchangeText.enabled);
        spawner.ExchangeButton ();
        Assert.True (exchange.GetCurrentAnimatorStateInfo (0).IsName ("open"));

        spawner.Intro (true);
        spawner.Character (true);
        scene.Wait (1f);
        Assert.True (Shown (spawner.introPage) && Shown (spawner.CharacterPage));
        spawner.Intro (false);
        spawner.Character (false);
        scene.Wait (1f);
        Assert.False (Shown (spawner.introPage) || Shown (spawner.CharacterPage));

        spawner.Button ();
        Assert.Equal ("Audio/button", spawner.bgm.lastOneShot.name);
        spawner.countDownSound ();
        Assert.Equal ("Audio/countdown", spawner.bgm.lastOneShot.name);
    }

    [Fact]
    public void MuteTogglesTheVolumeAndBothButtons ()
    {
        scene.sound.Mute ();
        Assert.Equal (0f, AudioListener.volume);
        Assert.All (scene.sound.soundButtons, b => Assert.Equal ("SoundOff", b.GetComponent<Image> ().sprite.name));
        scene.sound.Mute ();
        Assert.Equal (1f, AudioListener.volume);
        Assert.All (scene.sound.soundButtons, b => Assert.Equal ("SoundOn", b.GetComponent<Image> ().sprite.name));
    }

    [Fact]
    public void ScoreBarFillsWithBallsOverForty ()
    {
        var bar = Find ("ScoreBar").GetComponent<Image> ();
        spawner.ballText.text = "20";
        scene.Wait (Scene.step);
        Assert.Equal (0.5f, bar.fillAmount);
        spawner.ballText.text = "60";
        scene.Wait (Scene.step);
        Assert.Equal (1f, bar.fillAmount);
    }

    [Fact]
    public void RatingOpensTheStoreForFourOrFiveStarsAndIsShownOnlyUntilRated ()
    {
        var rate = scene.rate;
        int closed = 0;
        rate.OnRateClosed += (sender, e) => closed++;
        rate.ClickStar (3);
        Assert.Equal (("StarOpen", "StarClose"), (rate.RateStar3.sprite.name, rate.RateStar4.sprite.name));
        rate.EnableRate ();
        Assert.True (rate.Item.activeSelf && rate.BG.activeSelf);
        Assert.DoesNotContain ("OpenURL", Output (rate.SubmitRate));
        Assert.False (rate.Item.activeSelf);
        Assert.Equal (1, PlayerPrefs.GetInt ("IsRate"));

        rate.EnableRate ();
        Assert.False (rate.Item.activeSelf);
        rate.CleanRateSave ();
        rate.EnableRate ();
        rate.ClickStar (5);
        Assert.Contains ("OpenURL: market://details?id=" + Application.identifier, Output (rate.SubmitRate));
        Assert.Equal (1, PlayerPrefs.GetInt ("IsRate"));
        Assert.Equal (3, closed);
    }

    [Fact]
    public void LeaderboardAndAchievementButtonsShowTheServiceLists ()
    {
        PlayGame.instance.SubmitScore (12);
        PlayGame.instance.Unlock120Pts ();
        Assert.Contains ("leaderboard_high_score 12", Output (spawner.LeaderBoard));
        Assert.Contains (PlayGame.achievement120Pts, Output (spawner.Achievement));
    }

    [Fact]
    public void TheCameraTrackNamesItsClipsAndAddsThenRemovesTheTarget ()
    {
        var target = scene.player.transform;
        var track = scene.Track ((PC2DAddOrRemoveCameraTarget.Add, 1.0, target), (PC2DAddOrRemoveCameraTarget.Remove, 3.0, target));
        Assert.Equal (new[] { "Add Camera Target", "Remove Camera Target" }, track.GetClips ().Select (c => c.displayName));
        scene.Wait (0.9f);
        Assert.Empty (ProCamera2D.Instance.CameraTargets);
        scene.Wait (0.2f);
        Assert.Equal (new[] { target }, ProCamera2D.Instance.CameraTargets);
        scene.Wait (2f);
        Assert.Empty (ProCamera2D.Instance.CameraTargets);
    }

    [Fact]
    public void RoomHandlersLogTheCurrentAndPreviousRoom ()
    {
        var rooms = Object.FindObjectsOfType<RoomsEventsExample> ().Single ();
        Assert.Contains ("Started Room Transition - Current Room:2 - Previous Room:1", Output (() => rooms.StartedRoomTransition (2, 1)));
        Assert.Contains ("Finished Room Transition - Current Room:2 - Previous Room:1", Output (() => rooms.FinishedRoomTransition (2, 1)));
    }
}
