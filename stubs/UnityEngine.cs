// Stand-in for the Unity engine (UnityEngine): objects, components, the transform hierarchy and the engine's
// services that the scripts call. No renderer, sound device or physics simulation: audio holds its state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// No == override here: a destroyed object still compares unequal to null, while Unity makes it
    /// equal to null.
    /// </summary>
    public class Object
    {
        public string name;

        public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Clone (original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Clone (GameObject original, Transform parent)
        {
            var copy = new GameObject (parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive (original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position;
            foreach (var component in original.components.Where (c => !(c is Transform))) {
                // Components are copied shallowly, so lists and arrays stay shared with the
                // original, whereas Unity copies serialized fields and points references inside
                // the copy at the copy.
                var clone = (Component)component.MemberwiseClone ();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                    behaviour.awoke = behaviour.started = false;
                copy.components.Add (clone);
            }
            foreach (Transform child in original.transform)
                Clone (child.gameObject, copy.transform);
            return copy;
        }

        public static void Destroy (Object obj)
        {
            if (obj != null)
                PlayerLoop.doomed.Add (obj);
        }

        public static T[] FindObjectsOfType<T> () where T : Component
        {
            return PlayerLoop.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToArray ();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component> ();
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        bool active = true;

        public GameObject (string name, params Type[] components)
        {
            this.name = name;
            // Of the listed component types only RectTransform is looked at; Unity adds every
            // listed component.
            transform = components.Contains (typeof (RectTransform)) ? new RectTransform () : new Transform ();
            transform.gameObject = this;
            this.components.Add (transform);
            PlayerLoop.objects.Add (this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive (bool value) { active = value; }

        public T GetComponent<T> () where T : class { return components.OfType<T> ().FirstOrDefault (); }

        public T AddComponent<T> () where T : Component, new()
        {
            var component = new T ();
            component.gameObject = this;
            components.Add (component);
            return component;
        }

        public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag (string tag)
        {
            return PlayerLoop.objects.Where (o => o.tag == tag && o.activeInHierarchy).ToArray ();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform> ();
        /// <summary>
        /// A plain field with no parent-relative position: moving a parent leaves its children
        /// where they are, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent {
            get { return parentTransform; }
            set {
                if (parentTransform != null)
                    parentTransform.children.Remove (this);
                parentTransform = value;
                if (value != null)
                    value.children.Add (this);
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild (int index) { return children [index]; }
        public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoke, started;

        public Coroutine StartCoroutine (IEnumerator routine) { return PlayerLoop.StartCoroutine (this, routine); }

        public static void print (object message) { Debug.Log (message); }
    }

    public class ScriptableObject : Object { }
    public class Coroutine { }
    public class YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds (float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime (float seconds) { this.seconds = seconds; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        /// <summary>
        /// The struct holds no components, unlike Unity's identity, whose w is one.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion (); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color (1f, 0f, 0f, 1f); } }

        public static Color Lerp (Color a, Color b, float t)
        {
            return new Color (Mathf.Lerp (a.r, b.r, t), Mathf.Lerp (a.g, b.g, t), Mathf.Lerp (a.b, b.b, t), Mathf.Lerp (a.a, b.a, t));
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int (LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
    }

    public static class Mathf
    {
        public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp (t, 0f, 1f); }
        public static float PingPong (float t, float length) { t %= 2f * length; return t > length ? 2f * length - t : t; }
        public static float MoveTowards (float current, float target, float maxDelta)
        {
            return Math.Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random ();
        public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }
        public static int Range (int min, int max) { return random.Next (min, max); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log (object message) { Console.WriteLine (message); }
        public static void LogWarning (object message) { Console.WriteLine ("Warning: " + message); }
        public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string> ();
        static string file;

        // The device keeps PlayerPrefs; here the host names a file to keep them in.
        public static void KeepIn (string path)
        {
            file = path;
            values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
        }

        public static float GetFloat (string key, float defaultValue = 0f)
        {
            return values.TryGetValue (key, out var value) ? float.Parse (value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static int GetInt (string key, int defaultValue = 0)
        {
            return values.TryGetValue (key, out var value) ? int.Parse (value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat (string key, float value) { Set (key, value.ToString (CultureInfo.InvariantCulture)); }
        public static void SetInt (string key, int value) { Set (key, value.ToString (CultureInfo.InvariantCulture)); }

        public static void DeleteAll ()
        {
            values.Clear ();
            Set (null, null);
        }

        /// <summary>
        /// Every change rewrites the whole file at once; Unity writes preferences on Save or when
        /// the application quits.
        /// </summary>
        static void Set (string key, string value)
        {
            if (key != null)
                values [key] = value;
            if (file != null)
                File.WriteAllLines (file, values.Select (p => p.Key + "\t" + p.Value));
        }
    }

    public static class Application
    {
        public static string identifier = "com.DefaultCompany.BallEater";
        public static bool isPlaying { get; internal set; }
        public static void OpenURL (string url) { Console.WriteLine ("OpenURL: " + url); }
    }

    public static class Resources
    {
        static Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

        /// <summary>
        /// Any path gives an asset named after it, made once and then reused; Unity returns null
        /// when nothing is at the path.
        /// </summary>
        public static T Load<T> (string path) where T : Object, new()
        {
            if (!loaded.TryGetValue (path, out var asset))
                loaded [path] = asset = new T { name = path };
            return (T)asset;
        }
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioClip lastOneShot;
        public float pitch = 1f, volume = 1f;
        public bool mute;
        bool paused;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// With no clip length here, a playing source stays playing until Stop or Pause, while
        /// Unity's isPlaying turns false when a non-looping clip ends.
        /// </summary>
        public void Play () { isPlaying = clip != null; paused = false; }
        public void Stop () { isPlaying = paused = false; }
        public void Pause () { paused |= isPlaying; isPlaying = false; }
        public void UnPause () { isPlaying |= paused; paused = false; }
        /// <summary>
        /// Only records the clip, which stays set until a caller clears it; Unity plays it over the
        /// source's current sound.
        /// </summary>
        public void PlayOneShot (AudioClip clip) { lastOneShot = clip; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName (string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        public string state = "";
        Dictionary<string, int> integers = new Dictionary<string, int> ();

        public void Play (string stateName, int layer, float normalizedTime) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo { state = state }; }
        public void SetInteger (string name, int value) { integers [name] = value; }
        public int GetInteger (string name) { return integers.TryGetValue (name, out var value) ? value : 0; }
    }

    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public override Bounds bounds { get { return new Bounds { center = transform.position, extents = new Vector3 (radius, radius, radius) }; } }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask)
        {
            return PlayerLoop.objects.Where (o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany (o => o.components.OfType<Collider> ())
                .Where (c => Reaches (c.bounds, position, radius)).ToArray ();
        }

        /// <summary>
        /// Measures from the point to each collider's bounding box, so near the box's corners a
        /// sphere collider is reached from outside its real surface; Unity tests the real shape.
        /// </summary>
        static bool Reaches (Bounds b, Vector3 p, float radius)
        {
            float dx = Math.Max (Math.Abs (p.x - b.center.x) - b.extents.x, 0f);
            float dy = Math.Max (Math.Abs (p.y - b.center.y) - b.extents.y, 0f);
            float dz = Math.Max (Math.Abs (p.z - b.center.z) - b.extents.z, 0f);
            return dx * dx + dy * dy + dz * dz <= radius * radius;
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere (Vector3 center, float radius) { }
    }
}
