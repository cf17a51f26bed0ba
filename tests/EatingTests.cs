using GooglePlayGames;
using UnityEngine;
using Xunit;

public class EatingTests : SceneTest
{
    [Fact]
    public void ATargetCountsAndPlusAndMinusMoveTheTime ()
    {
        Play ("30");
        Eat ("Target", 1);
        Assert.Equal ("1", spawner.ballText.text);
        Assert.Equal ("Audio/target3", SoundManager.audi.lastOneShot.name);

        var before = Clock (spawner);
        Eat ("plus", 1);
        scene.Wait (1f);
        Assert.InRange (Clock (spawner) - before, 3.8f, 4.05f);
        Assert.Equal ("Audio/plus1126", SoundManager.audi.lastOneShot.name);
        before = Clock (spawner);
        Eat ("minus", 1);
        scene.Wait (1f);
        Assert.InRange (before - Clock (spawner), 5.95f, 6.2f);
    }

    [Fact]
    public void SpeedUpStepsAndSpeedDownSlowsUntilTheWindowEnds ()
    {
        Play ("30");
        var speedUpSign = spawner.effectSign.GetChild (1);
        foreach (var (speed, anim) in new[] { (15f, 4), (20f, 8), (27f, 9), (27f, 9) }) {
            Eat ("speedUp", 1);
            Assert.Equal (speed, Controller.moveSpeed);
            Assert.Equal (anim, AnimationScript.animIndex);
        }
        Assert.True (Shown (speedUpSign));
        Assert.Equal (1.8f, spawner.bgm.pitch);
        scene.Wait (4.6f);
        Assert.Equal (12f, Controller.moveSpeed);
        Assert.False (Shown (speedUpSign));

        Eat ("speedDown", 1);
        Assert.True (Controller.moveSpeed < 12f && Shown (spawner.effectSign.GetChild (2)));
        Assert.Equal (0.5f, spawner.bgm.pitch);
        Assert.Equal (5, scene.player.GetComponent<Animator> ().GetInteger ("animIndex"));
        scene.Wait (4.6f);
        Assert.Equal (12f, Controller.moveSpeed);
        Assert.Equal (0, AnimationScript.animIndex);
    }

    [Fact]
    public void StopHoldsTheClockAndEachScreenEffectEndsAfterItsWindow ()
    {
        Play ("120");
        Eat ("Target", 30);
        Eat ("plus", 1);
        Eat ("minus", 1);
        Eat ("speedUp", 1);
        Eat ("speedDown", 1);
        scene.Wait (2f);
        Eat ("stop", 1);
        var held = spawner.timeText.text;
        scene.Wait (4f);
        Assert.Equal (held, spawner.timeText.text);
        Assert.True (Shown (spawner.effectSign.GetChild (0)));
        Assert.Equal ("Audio/stop", SoundManager.audi.clip.name);
        scene.Wait (1f);
        Assert.NotEqual (held, spawner.timeText.text);
        Assert.False (Shown (spawner.effectSign.GetChild (0)));

        var effects = new (string tag, int sign, Behaviour effect, string music)[] {
            ("dizzy", 3, spawner.grayScaleScript, "Audio/VisualMusic_party"),
            ("blackwhite", 4, spawner.edgeDetectionScript, "Audio/VisualMusic_Grayscale"),
            ("vortex", 5, spawner.vortexScript, "Audio/VisualMusic_twist") };
        foreach (var (tag, sign, effect, music) in effects) {
            Eat (tag, 1);
            Assert.True (effect.enabled && Shown (spawner.effectSign.GetChild (sign)) && spawner.bgm.mute);
            Assert.Equal (music, SoundManager.audi.clip.name);
            Assert.Equal (7, AnimationScript.animIndex);
            scene.Wait (4.6f);
            Assert.False (effect.enabled || Shown (spawner.effectSign.GetChild (sign)) || spawner.bgm.mute);
        }
        Assert.Equal (3, PlayGame.instance.countVisual);
        Assert.DoesNotContain (PlayGame.achievementEatAllBall, PlayGamesPlatform.Instance.unlocked);

        Eat ("special", 1);
        Assert.True (Shown (spawner.effects.GetChild (3)));
        scene.Wait (2.1f);
        Assert.False (Shown (spawner.effects.GetChild (3)));
        Assert.Contains (PlayGame.achievementEatAllBall, PlayGamesPlatform.Instance.unlocked);
    }

    [Fact]
    public void ThirtyBallsOpenTheFirstWallFiftyUnlockAndAHundredOpenTheSecond ()
    {
        Play ("300");
        Eat ("Target", 29);
        Assert.True (Shown (Find ("FirstWall")));
        Eat ("Target", 1);
        Assert.False (Shown (Find ("FirstWall")));
        Assert.True (Shown (Find ("SecondWall")) && Shown (Find ("Level2Field")));
        Assert.Equal (2f, spawner.level);
        Assert.Equal ("70", spawner.unlockText.text);

        Eat ("Target", 20);
        Assert.Contains (PlayGame.achievement50Pts, PlayGamesPlatform.Instance.unlocked);
        Eat ("Target", 50);
        Assert.False (Shown (Find ("SecondWall")) || Shown (spawner.unlockText.transform));
        Assert.True (Shown (Find ("Level10Field")) && Shown (spawner.unlockA));
        Assert.Equal (10f, spawner.level);
    }
}
