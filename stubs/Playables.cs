// Stand-in for Unity's Playables and Timeline: a graph that connects a track's mixer to its clips' playables,
// and a director that starts it and, as its time advances each frame, has the mixer process the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Playables
{
    public interface IExposedPropertyTable
    {
        Object GetReferenceValue (string id, out bool idValid);
    }

    public struct ExposedReference<T> where T : Object
    {
        public string exposedName;
        public Object defaultValue;

        public T Resolve (IExposedPropertyTable resolver)
        {
            var value = resolver.GetReferenceValue (exposedName, out bool valid);
            return (valid ? value : defaultValue) as T;
        }
    }

    public struct FrameData { }

    public class PlayableBehaviour
    {
        public virtual void OnGraphStart (Playable playable) { }
        public virtual void ProcessFrame (Playable playable, FrameData info, object playerData) { }
        internal PlayableBehaviour Copy () { return (PlayableBehaviour)MemberwiseClone (); }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable (PlayableGraph graph, GameObject owner);
    }

    internal class PlayableNode
    {
        public PlayableGraph graph;
        public PlayableBehaviour behaviour;
        public List<Playable> inputs = new List<Playable> ();
        public double time;
    }

    public struct Playable
    {
        internal PlayableNode node;

        public int GetInputCount () { return node.inputs.Count; }
        public Playable GetInput (int inputPort) { return node.inputs [inputPort]; }
        public PlayableGraph GetGraph () { return node.graph; }
        public double GetTime () { return node.time; }
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        internal PlayableNode node;

        /// <summary>
        /// inputCount is ignored here, and the director adds inputs later; Unity makes that many
        /// input ports on creation.
        /// </summary>
        public static ScriptPlayable<T> Create (PlayableGraph graph, T template, int inputCount = 0)
        {
            return new ScriptPlayable<T> { node = new PlayableNode { graph = graph, behaviour = template == null ? new T () : template.Copy () } };
        }

        public static ScriptPlayable<T> Create (PlayableGraph graph, int inputCount = 0) { return Create (graph, null, inputCount); }

        public T GetBehaviour () { return (T)node.behaviour; }

        public static implicit operator Playable (ScriptPlayable<T> playable) { return new Playable { node = playable.node }; }
        public static explicit operator ScriptPlayable<T> (Playable playable) { return new ScriptPlayable<T> { node = playable.node }; }
    }

    public class PlayableGraph
    {
        internal Playable root;
        internal IExposedPropertyTable resolver;

        /// <summary>
        /// The index is ignored and the track's mixer is always returned, unlike Unity, which
        /// returns the root at that index.
        /// </summary>
        public Playable GetRootPlayable (int index) { return root; }
        public IExposedPropertyTable GetResolver () { return resolver; }
    }

    public class PlayableDirector : MonoBehaviour, IExposedPropertyTable
    {
        public PlayableAsset playableAsset;
        public double time;
        Dictionary<string, Object> references = new Dictionary<string, Object> ();
        PlayableGraph graph;

        public void SetReferenceValue (string id, Object value) { references [id] = value; }

        public Object GetReferenceValue (string id, out bool idValid)
        {
            idValid = id != null && references.TryGetValue (id, out _);
            return idValid ? references [id] : null;
        }

        public void Play ()
        {
            // The asset must be a single track here, while a Unity director plays a timeline that
            // holds tracks.
            var track = (Timeline.TrackAsset)playableAsset;
            var clips = track.GetClips ().ToList ();
            graph = new PlayableGraph { resolver = this };
            graph.root = track.CreateTrackMixer (graph, gameObject, clips.Count);
            graph.root.node.inputs.AddRange (clips.Select (c => ((PlayableAsset)c.asset).CreatePlayable (graph, gameObject)));
            foreach (var playable in graph.root.node.inputs.Append (graph.root))
                playable.node.behaviour.OnGraphStart (playable);
        }

        void Update ()
        {
            if (graph == null)
                return;
            // Only the mixer gets a time and a ProcessFrame, with null player data; in Unity, clip
            // playables get times of their own and the mixer receives the track's bound object.
            time += Time.deltaTime;
            graph.root.node.time = time;
            graph.root.node.behaviour.ProcessFrame (graph.root, new FrameData (), null);
        }
    }
}

namespace UnityEngine.Timeline
{
    public enum ClipCaps { None = 0 }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public class TimelineClip
    {
        public double start;
        public string displayName;
        public Object asset;
    }

    public class TrackAsset : PlayableAsset
    {
        List<TimelineClip> clips = new List<TimelineClip> ();

        public TimelineClip CreateClip<T> () where T : PlayableAsset, new()
        {
            var clip = new TimelineClip { asset = new T () };
            clips.Add (clip);
            return clip;
        }

        public IEnumerable<TimelineClip> GetClips () { return clips; }

        public virtual Playable CreateTrackMixer (PlayableGraph graph, GameObject go, int inputCount) { return default (Playable); }

        public override Playable CreatePlayable (PlayableGraph graph, GameObject owner) { return default (Playable); }
    }

    [AttributeUsage (AttributeTargets.Class)]
    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute (Type clipClass) { }
    }

    [AttributeUsage (AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute (float r, float g, float b) { }
    }
}
