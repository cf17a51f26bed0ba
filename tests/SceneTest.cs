using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from empty prefs and the scene that the example builds, after its first frame.
public abstract class SceneTest
{
    protected static readonly string promoUrl = new Uri (Path.Combine (AppContext.BaseDirectory, "promo.xml")).AbsoluteUri;
    protected Scene scene;
    protected SpawnBall spawner { get { return scene.spawner; } }

    protected SceneTest ()
    {
        PlayerPrefs.DeleteAll ();
        Advertisement.isSupported = true;
        Launch (promoUrl);
    }

    protected void Launch (string url)
    {
        scene = new Scene (url);
        scene.Wait (Scene.step);
    }

    protected static bool Shown (Transform page) { return page.gameObject.activeInHierarchy; }

    protected static float Clock (SpawnBall spawner) { return float.Parse (spawner.timeText.text); }

    protected void Eat (string tag, int count)
    {
        while (count > 0)
            if (scene.Touch (tag))
                count--;
            else
                scene.Wait (0.2f);
    }

    protected void Play (string seconds)
    {
        spawner.Timer (seconds);
        scene.Wait (3f);
    }

    protected void RunOut ()
    {
        while (SpawnBall.start)
            scene.Wait (Scene.step);
        scene.Wait (1f);
    }

    protected static string Output (Action action)
    {
        var old = Console.Out;
        var writer = new StringWriter ();
        Console.SetOut (writer);
        try {
            action ();
        } finally {
            Console.SetOut (old);
        }
        return writer.ToString ();
    }

    protected Transform Find (string name)
    {
        return scene.shown.Select (g => g.transform).Concat (UnityEngine.Object.FindObjectsOfType<Transform> ()).First (t => t.gameObject.name == name);
    }
}
