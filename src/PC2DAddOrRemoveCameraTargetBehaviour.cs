/*
 * Holds the data for one timeline clip that adds or removes one camera target, and relabels that
 * clip by its action when the graph starts.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class PC2DAddOrRemoveCameraTargetBehaviour : PlayableBehaviour
{
    public Transform cameraTarget;
    public PC2DAddOrRemoveCameraTarget action;
    public TimelineClip ClipReference { get; set; }
    /// <summary>
    /// Reads ClipReference, so that property must be set before this is used, or it throws.
    /// </summary>
    public float ClipStartTime { get { return (float)ClipReference.start; } }

    public override void OnGraphStart(Playable playable)
    {
        ClipReference.displayName = action == PC2DAddOrRemoveCameraTarget.Add ? "Add Camera Target" : "Remove Camera Target";

        base.OnGraphStart(playable);
    }
}

public enum PC2DAddOrRemoveCameraTarget
{
    Add,
    Remove
}
