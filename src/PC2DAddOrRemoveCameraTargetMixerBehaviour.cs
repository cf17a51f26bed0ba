/*
 * Calls ProCamera2D to add or remove camera targets as the game plays through a timeline. Each
 * frame it compares the last root time with the current one against every clip's start time.
 */
using UnityEngine;
using UnityEngine.Playables;

public class PC2DAddOrRemoveCameraTargetMixerBehaviour : PlayableBehaviour
{
    float _currentTime;

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        int inputCount = playable.GetInputCount();        

        // Uses the root playable's time, which is on the same scale as the clip start times.
        var globalTime = (float)playable.GetGraph().GetRootPlayable(0).GetTime();

        for (int i = 0; i < inputCount; i++)
        {
            var playableInput = (ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>)playable.GetInput(i);
            var input = playableInput.GetBehaviour();

            if (Application.isPlaying)
            {
                // Fires only when playback moves forward across a start time. With a last time of
                // 1.9, a current time of 2.1 and a start of 2.0, the call runs; scrubbing
                // backwards does not run it.
                if (_currentTime <= input.ClipStartTime && globalTime > input.ClipStartTime)
                {
                    if (input.action == PC2DAddOrRemoveCameraTarget.Add)
                        Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.AddCameraTarget(input.cameraTarget);
                    else
                        Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.RemoveCameraTarget(input.cameraTarget);
                }
            }
        }
        // This is stored after the loop so every clip in the frame is compared with the same
        // previous time.
        _currentTime = globalTime;
    }
}
