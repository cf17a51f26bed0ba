/*
 * Timeline asset for an add-or-remove camera target clip. Each playable it creates gets a
 * behaviour built from the template, plus this clip's reference and its resolved target.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[System.Serializable]
public class PC2DAddOrRemoveCameraTargetClip : PlayableAsset, ITimelineClipAsset
{
    public PC2DAddOrRemoveCameraTargetBehaviour template = new PC2DAddOrRemoveCameraTargetBehaviour();
    public ExposedReference<Transform> cameraTarget;
    public TimelineClip ClipReference { get; set; }

    public ClipCaps clipCaps
    {
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>.Create(graph, template);
        var clone = playable.GetBehaviour();
        // The track sets ClipReference before it builds its mixer, and the behaviour needs it for
        // its start time and label.
        clone.ClipReference = ClipReference;    
        // The target is resolved against the graph's resolver, so it comes from the scene binding
        // and not from the asset.
        clone.cameraTarget = cameraTarget.Resolve(graph.GetResolver());
        return playable;
    }
}
