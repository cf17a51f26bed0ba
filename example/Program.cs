/*
 * Reads commands from standard input one line at a time, runs each against a Scene, and prints a
 * text snapshot of the screen, sound and player state after start-up and after every non-blank
 * line. Main loads saved preferences from a file beside the program. It takes the promo address
 * from the first argument, else the PROMO_URL variable, else a promo.xml beside the program. Run
 * sends wait, touch and track to the Scene and treats any other first word as Type.Method, called
 * by reflection. Show clears the one-shot sounds it prints, so each snapshot lists only those
 * played since the last one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;

// The host's part: builds the scene, runs the player loop in fixed steps, and takes a player's commands,
// one a line, printing after each what the screen shows and what plays.
public static class Program
{
    static Scene scene;
    /// <summary>
    /// Null until the first track command; Show prints camera targets and clips only after one has
    /// been made.
    /// </summary>
    static PC2DAddOrRemoveCameraTargetTrack track;

    public static void Main (string[] args)
    {
        PlayerPrefs.KeepIn (Path.Combine (AppContext.BaseDirectory, "playerprefs.txt"));
        string promoUrl = args.FirstOrDefault () ?? Environment.GetEnvironmentVariable ("PROMO_URL")
            ?? new Uri (Path.Combine (AppContext.BaseDirectory, "promo.xml")).AbsoluteUri;
        scene = new Scene (promoUrl);
        PlayerLoop.Step (Scene.step);
        Show ();
        string line;
        while ((line = Console.ReadLine ()) != null) {
            // Empty entries are dropped, so a blank or all-space line gives no echo, no command
            // and no snapshot.
            var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine ("> " + line);
            try {
                Run (words);
            } catch (Exception e) {
                Console.WriteLine ("can't read \"" + line + "\" (" + e.Message + "); see the README");
            }
            Show ();
        }
    }

    static void Run (string[] words)
    {
        switch (words [0]) {
        case "wait":
            scene.Wait (float.Parse (words [1], CultureInfo.InvariantCulture));
            break;
        case "touch":
            if (!scene.Touch (words [1]))
                Console.WriteLine ("no ball tagged " + words [1] + " on the field");
            break;
        case "track":
            // Words after track must come in threes: seven words, as in track Add 0 Player Remove
            // 2 Player, give two clips.
            if (words.Length < 4 || (words.Length - 1) % 3 != 0)
                throw new FormatException ("a track takes clips of three words: Add or Remove, a start time, a target");
            track = scene.Track (Enumerable.Range (0, (words.Length - 1) / 3).Select (k => (
                Enum.Parse<PC2DAddOrRemoveCameraTarget> (words [3 * k + 1]),
                double.Parse (words [3 * k + 2], CultureInfo.InvariantCulture),
                UnityEngine.Object.FindObjectsOfType<Transform> ().First (t => t.gameObject.name == words [3 * k + 3]))).ToArray ());
            break;
        default:
            var name = words [0].Split ('.');
            // Type names are looked up without a namespace in the game scripts' assembly, as in
            // PlayGame.ShowScore; an unknown name gives null, and the next line then throws.
            var type = typeof (SpawnBall).Assembly.GetType (name [0]);
            var method = type.GetMethod (name [1]);
            var target = method.IsStatic ? null : UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ().First (b => b.GetType () == type);
            // Each parameter takes the next word, converted with the invariant culture:
            // PlayGame.SubmitScore 42 passes the int 42, and extra words are ignored.
            var arguments = method.GetParameters ().Select ((p, k) => Convert.ChangeType (words [k + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray ();
            try {
                method.Invoke (target, arguments);
            } catch (TargetInvocationException e) {
                UnityEngine.Debug.LogError (e.InnerException);
            }
            break;
        }
    }

    static void Show ()
    {
        var spawner = scene.spawner;
        var bgm = spawner.bgm;
        var effects = SoundManager.audi;
        Console.WriteLine (string.Format (CultureInfo.InvariantCulture, "-- {0:0.00} s", Time.unscaledTime));
        Console.WriteLine ("  " + string.Join (" | ", UnityEngine.Object.FindObjectsOfType<Text> ().Where (t => t.enabled).Select (t => t.gameObject.name + " " + t.text)));
        Console.WriteLine ("  shown: " + string.Join (", ", scene.shown.Where (g => g.activeInHierarchy).Select (g => g.name)));
        Console.WriteLine ("  sound: bgm pitch " + bgm.pitch + " volume " + bgm.volume + (bgm.mute ? " muted" : "")
            + (spawner.warning.enabled ? ", warning" : "") + ", effects " + (effects.isPlaying ? effects.clip.name : "none") + " pitch " + effects.pitch
            + ", played " + string.Join (" ", new [] { bgm, effects }.Where (a => a.lastOneShot != null).Select (a => a.lastOneShot.name))
            + ", volume " + AudioListener.volume + ", sound button " + scene.sound.soundButtons [0].GetComponent<Image> ().sprite.name);
        bgm.lastOneShot = effects.lastOneShot = null;
        Console.WriteLine ("  player: speed " + Controller.moveSpeed + ", anim " + scene.player.GetComponent<Animator> ().GetInteger ("animIndex")
            + ", balls on the field " + Physics.OverlapSphere (spawner.transform.position, spawner.radius, spawner.mask).Length
            + ", image effects " + string.Join (" ", new Behaviour[] { spawner.vortexScript, spawner.grayScaleScript, spawner.edgeDetectionScript }.Where (b => b.enabled).Select (b => b.GetType ().Name))
            + ", time scale " + Time.timeScale + ", exchange " + spawner.exchangeThing.GetComponent<Animator> ().state);
        if (track != null)
            Console.WriteLine ("  camera targets: " + string.Join (", ", ProCamera2D.Instance.CameraTargets.Select (t => t.gameObject.name))
                + "; clips: " + string.Join (", ", track.GetClips ().Select (c => c.displayName + " at " + c.start)));
    }
}
