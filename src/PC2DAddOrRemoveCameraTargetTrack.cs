/*
 * Timeline track for add-or-remove camera target clips; before it builds its mixer, it gives each
 * clip asset its own TimelineClip.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackClipType(typeof(PC2DAddOrRemoveCameraTargetClip))]
[TrackColor(1f, 0f, 0.3403339f)]
public class PC2DAddOrRemoveCameraTargetTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        // Behaviours read their start time and display name through this reference; clips with any
        // other asset type are skipped.
        foreach (TimelineClip clip in GetClips())
        {
            var targetClip = clip.asset as PC2DAddOrRemoveCameraTargetClip;
            if (targetClip != null)
                targetClip.ClipReference = clip;
        }
        return ScriptPlayable<PC2DAddOrRemoveCameraTargetMixerBehaviour>.Create(graph, inputCount);
    }
}
