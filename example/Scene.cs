/*
 * Builds in code the objects the game scripts expect from the Unity scene and wires each one to
 * the script fields that read it. These are a spawner with nine ball prefabs, a special ball and
 * UI pages; a player with the collision, animation and speed scripts; a camera with image effects;
 * audio sources; and the rate, promo and sound panels. Pages start inactive, except the home page,
 * and are recorded in shown for the host to print. Wait, Touch and Track let the host move the
 * game: fixed-step frames, a trigger between player and ball, and a camera-target timeline.
 */
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

// The game's scene, built as the Unity scene would be: the objects the scripts use, wired to their fields.
public class Scene
{
    /// <summary>
    /// Seconds per frame: 20 frames make one simulated second, and Wait rounds to whole frames of
    /// this size.
    /// </summary>
    public const float step = 0.05f;
    /// <summary>
    /// Ball prefabs go on this layer, and the spawner's mask 1 &lt;&lt; 8, that is 256, selects
    /// only this layer when counting balls.
    /// </summary>
    public const int ballLayer = 8;

    /// <summary>
    /// Rows of prefab name and tag; the tags follow DestroyBall's kinds in the same order, and the
    /// tenth kind, special, is given to the special ball below.
    /// </summary>
    static readonly string[,] ballPrefabs = {
        { "Target", "Target" }, { "plusTarget", "plus" }, { "minusTarget", "minus" },
        { "speedUpTarget", "speedUp" }, { "speedDownTarget", "speedDown" }, { "stopTarget", "stop" },
        { "DizzyLightTarget", "dizzy" }, { "BlackWhiteTarget", "blackwhite" }, { "VortexTarget", "vortex" }
    };

    public SpawnBall spawner;
    public SoundManager sound;
    public RateController rate;
    public PromoAppController promo;
    public GameObject player;
    // the pages, signs and panels that the screen shows when they are active
    public List<GameObject> shown = new List<GameObject> ();

    public Scene (string promoUrl)
    {
        // Comes before any object is made, because each new GameObject adds itself to
        // PlayerLoop.objects as it is constructed.
        PlayerLoop.Clear ();
        spawner = Make ("Spawner").AddComponent<SpawnBall> ();
        // The spawner stays at the origin, so a radius of 200 covers the spots below, the farthest
        // of which lies about 57 units away.
        spawner.radius = 200f;
        spawner.mask = 1 << ballLayer;
        spawner.balls = new GameObject[ballPrefabs.GetLength (0)];
        for (int k = 0; k < spawner.balls.Length; k++)
            spawner.balls [k] = Prefab (ballPrefabs [k, 0], ballPrefabs [k, 1]);
        spawner.specialBall = Prefab ("SpecialBall", "special");
        spawner.specialSpots = Make ("SpecialSpots").transform;
        for (int k = 0; k < 5; k++)
            Make ("Spot" + k, spawner.specialSpots).transform.position = new Vector3 (-40f + 20f * k, 1f, 40f);

        player = Make ("Player");
        player.AddComponent<DestroyBall> ();
        player.AddComponent<Animator> ();
        player.AddComponent<AnimationScript> ();
        player.AddComponent<Controller> ();
        spawner.fow = player.AddComponent<FieldOfView> ();
        spawner.player = player.transform;

        var camera = Make ("Main Camera");
        camera.AddComponent<ProCamera2D> ();
        camera.AddComponent<ProCamera2DTransitionsFX> ();
        spawner.vortexScript = camera.AddComponent<Vortex> ();
        spawner.grayScaleScript = camera.AddComponent<Grayscale> ();
        spawner.edgeDetectionScript = camera.AddComponent<EdgeDetection> ();
        spawner.rampTexture = new Texture { name = "Ramp" };

        // The only page made active, so the game opens on the home page.
        spawner.homePage = Page ("HomePage", true);
        spawner.timeText = Label ("Time");
        spawner.ballText = Label ("BallCount");
        spawner.highScoreText = Label ("HighScore");
        spawner.totalBallText = Label ("TotalBalls");
        spawner.totalBallText.gameObject.AddComponent<totalBallCounter> ();
        // UnlockPanel is active and not listed in shown; the label inside it is what the snapshot
        // prints.
        spawner.unlockText = Label ("Unlock", Make ("UnlockPanel").transform);
        spawner.unlockA = Page ("UnlockA");
        spawner.effectSign = Make ("EffectSign").transform;
        spawner.effects = Make ("Effects").transform;
        spawner.wall = Make ("Wall");
        // Each child is made as an inactive page, listed in shown, then moved under its parent.
        Children (spawner.effectSign, "StopSign", "SpeedUpSign", "SpeedDownSign", "DizzySign", "BlackWhiteSign", "VortexSign");
        Children (spawner.effects, "Effect", "Level2Field", "Level10Field", "HyperEffect");
        Children (spawner.wall.transform, "FirstWall", "SecondWall");
        spawner.joystick = Make ("Joystick").transform;
        spawner.circleEffect = Make ("CircleEffect").transform;
        spawner.lowHealth = Make ("LowHealth").AddComponent<Image> ();
        spawner.newPic = Page ("NewPic");
        spawner.countAnim = Page ("CountDown").gameObject;

        // Built by hand because spawner.PausePage is a RectTransform, and GameObject makes one
        // only when that type is passed to its constructor; the cast below depends on this.
        var pause = new GameObject ("PausePage", typeof (RectTransform));
        pause.SetActive (false);
        shown.Add (pause);
        spawner.PausePage = (RectTransform)pause.transform;
        spawner.introPage = Page ("IntroPage");
        spawner.CharacterPage = Page ("CharacterPage");
        spawner.endPage = Page ("EndPage");
        spawner.endText = Label ("Score", spawner.endPage);
        spawner.endText.gameObject.AddComponent<ScoreCounting> ();
        Buttons (spawner.endPage, "Home", "Restart", "Revive");
        spawner.AdPage = Page ("AdPage");
        spawner.AdCountText = Label ("AdCount", spawner.AdPage);
        Buttons (spawner.AdPage, "Back", "Video", "WatchAd", "Skip");

        spawner.bgm = Audio ("BGM", "Audio/bgm");
        spawner.warning = Audio ("Warning", "Audio/warning");
        // Disabled so the snapshot shows no warning until a script enables it.
        spawner.warning.enabled = false;
        spawner.exchangeThing = Make ("Exchange");
        spawner.exchangeThing.AddComponent<Animator> ();
        spawner.exchangeText = Label ("ExchangeText");
        spawner.exchangeText.enabled = false;

        rate = Make ("Rate").AddComponent<RateController> ();
        rate.Item = Page ("RatePrompt").gameObject;
        rate.BG = Make ("RateBG");
        rate.RateStarClose = new Sprite { name = "StarClose" };
        rate.RateStarOpen = new Sprite { name = "StarOpen" };
        var stars = Enumerable.Range (1, 5).Select (k => Make ("Star" + k, rate.Item.transform).AddComponent<Image> ()).ToArray ();
        rate.RateStar1 = stars [0];
        rate.RateStar2 = stars [1];
        rate.RateStar3 = stars [2];
        rate.RateStar4 = stars [3];
        rate.RateStar5 = stars [4];
        spawner.ratecontroller = rate;

        promo = Make ("Promo").AddComponent<PromoAppController> ();
        promo.Item = Page ("PromoPanel").gameObject;
        promo.BG = Make ("PromoBG");
        promo.AppName = Label ("AppName", promo.Item.transform);
        promo.AppDescription = Label ("AppDescription", promo.Item.transform);
        promo.url = promoUrl;
        spawner.promocontroller = promo;

        var soundObject = Make ("SoundManager");
        soundObject.AddComponent<AudioSource> ();
        sound = soundObject.AddComponent<SoundManager> ();
        // Element 0 is the off icon and element 1 the on icon; both buttons start on, and the
        // snapshot names the first button's sprite.
        sound.sounds = new [] { new Sprite { name = "SoundOff" }, new Sprite { name = "SoundOn" } };
        sound.soundButtons = new [] { Make ("SoundButton"), Make ("PauseSoundButton") };
        foreach (var button in sound.soundButtons)
            button.AddComponent<Image> ().sprite = sound.sounds [1];

        var bar = Make ("ScoreBar");
        bar.AddComponent<Image> ();
        bar.AddComponent<ScoreBar> ().text = spawner.ballText;
        // PlayGame's Awake sets PlayGame.instance, which DestroyBall needs when a ball is eaten.
        Make ("PlayGame").AddComponent<PlayGame> ();
        Make ("Rooms").AddComponent<RoomsEventsExample> ();
    }

    public void Wait (float seconds)
    {
        // Runs as many steps as the seconds round to: Wait(1) runs 20, Wait(0.07) one and
        // Wait(0.02) none. The half-step margin keeps float sums, such as 0.05 added twenty times,
        // from adding or dropping a step.
        for (float t = 0f; t < seconds - step / 2f; t += step)
            PlayerLoop.Step (step);
    }

    // What the physics engine does when the player meets a live ball of that kind; false when there is none.
    public bool Touch (string tag)
    {
        // Only objects active in their hierarchy are found, and the first one wins when several
        // share the tag.
        var ball = GameObject.FindGameObjectsWithTag (tag).FirstOrDefault ();
        if (ball == null)
            return false;
        // Every prefab gets a SphereCollider, so clones carry one for this trigger; one frame of
        // step seconds is then run.
        PlayerLoop.Trigger (player, ball.GetComponent<Collider> ());
        PlayerLoop.Step (step);
        return true;
    }

    // A camera-target track with clips (action, start, target), played by a director as the Timeline would.
    public PC2DAddOrRemoveCameraTargetTrack Track (params (PC2DAddOrRemoveCameraTarget action, double start, Transform target)[] clips)
    {
        // Each call makes a new Timeline object and director, and the host keeps only the newest
        // track.
        var director = Make ("Timeline").AddComponent<PlayableDirector> ();
        var track = new PC2DAddOrRemoveCameraTargetTrack ();
        foreach (var (action, start, target) in clips) {
            var clip = track.CreateClip<PC2DAddOrRemoveCameraTargetClip> ();
            clip.start = start;
            var asset = (PC2DAddOrRemoveCameraTargetClip)clip.asset;
            asset.template.action = action;
            // The count already includes the clip just made, so names run target1, target2 and so
            // on; the director maps each name to its Transform, so the clip's reference resolves
            // through the director.
            asset.cameraTarget.exposedName = "target" + track.GetClips ().Count ();
            director.SetReferenceValue (asset.cameraTarget.exposedName, target);
        }
        // Play reads the clips once, so it comes after all of them are added.
        director.playableAsset = track;
        director.Play ();
        return track;
    }

    GameObject Make (string name, Transform parent = null)
    {
        var made = new GameObject (name);
        made.transform.parent = parent;
        return made;
    }

    Transform Page (string name, bool active = false)
    {
        var page = Make (name);
        page.SetActive (active);
        shown.Add (page);
        return page.transform;
    }

    void Children (Transform parent, params string[] names)
    {
        foreach (var name in names)
            Page (name).parent = parent;
    }

    void Buttons (Transform page, params string[] names)
    {
        foreach (var name in names)
            Make (name, page).AddComponent<Button> ();
    }

    Text Label (string name, Transform parent = null)
    {
        return Make (name, parent).AddComponent<Text> ();
    }

    AudioSource Audio (string name, string clip)
    {
        var source = Make (name).AddComponent<AudioSource> ();
        source.clip = Resources.Load<AudioClip> (clip);
        source.Play ();
        return source;
    }

    GameObject Prefab (string name, string tag)
    {
        // Tag and layer make the ball findable by Touch and countable by the spawner's layer mask.
        var prefab = new GameObject (name) { tag = tag, layer = ballLayer };
        prefab.AddComponent<SphereCollider> ();
        PlayerLoop.Prefab (prefab);
        return prefab;
    }
}
