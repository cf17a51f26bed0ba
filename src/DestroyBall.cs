/*
 * Handles the player's trigger meeting a ball. A ball tagged with one of ten known kinds is
 * destroyed, counted in countBall and flagged as eaten in PlayGame. Its effect is applied to
 * shared statics of SpawnBall, Controller and AnimationScript, with a matching SoundManager sound;
 * other tags are ignored.
 */
using System;
using UnityEngine;

public class DestroyBall : MonoBehaviour
{
    public static float countBall = 0f;

    public const float bonusTime = 5f;
    public const float slowSpeed = 8f;

    /// <summary>
    /// Index order matters: it picks the flag in PlayGame's ten-entry boolArray.
    /// </summary>
    static readonly string[] kinds = { "Target", "plus", "minus", "speedUp", "speedDown", "stop", "dizzy", "blackwhite", "vortex", "special" };

    void OnTriggerEnter (Collider other)
    {
        int kind = Array.IndexOf(kinds, other.tag);
        if (kind < 0)
        {
            return;
        }
        Destroy(other.gameObject);
        countBall++;
        PlayGame.instance.boolArray[kind] = true;

        switch (other.tag)
        {
            case "Target":
                SoundManager.Target();
                break;
            case "plus":
                // A plus ball adds bonusTime, 5, to SpawnBall.newTimeControl, and a minus ball
                // takes 5 away.
                SpawnBall.newTimeControl += bonusTime;
                SoundManager.Plus();
                break;
            case "minus":
                SpawnBall.newTimeControl -= bonusTime;
                SoundManager.Minus();
                break;
            case "speedUp":
                // Speed steps up through tiers: from 12, or 8 after a speedDown, it goes to 15,
                // then 20, then 27, where further touches keep it.
                if (Controller.moveSpeed == 15f)
                {
                    Controller.moveSpeed = 20f;
                    AnimationScript.animIndex = 8;
                }
                else if (Controller.moveSpeed >= 20f)
                {
                    Controller.moveSpeed = 27f;
                    AnimationScript.animIndex = 9;
                }
                else
                {
                    Controller.moveSpeed = 15f;
                    AnimationScript.animIndex = 4;
                }
                SpawnBall.waitT = 0f;
                break;
            case "speedDown":
                // Sets 8 whatever the current speed, so it also undoes any speedUp tier.
                Controller.moveSpeed = slowSpeed;
                AnimationScript.animIndex = 5;
                SpawnBall.waitT = 0f;
                break;
            case "stop":
                SpawnBall.stopT = true;
                SpawnBall.stopWaitT = 0f;
                AnimationScript.animIndex = 6;
                SoundManager.Stop();
                break;
            case "dizzy":
                SpawnBall.dizzy = true;
                Visual();
                SoundManager.Party();
                break;
            case "blackwhite":
                SpawnBall.black = true;
                Visual();
                SoundManager.BlackWhite();
                break;
            case "vortex":
                SpawnBall.vortex = true;
                Visual();
                SoundManager.Distort();
                break;
            case "special":
                SpawnBall.hyper = true;
                SoundManager.Special();
                break;
        }
    }

    /// <summary>
    /// Shared by the three visual-effect balls: resets SpawnBall.effectWaitT, shows animation 7 and
    /// counts toward PlayGame.countVisual.
    /// </summary>
    void Visual ()
    {
        SpawnBall.effectWaitT = 0f;
        AnimationScript.animIndex = 7;
        PlayGame.instance.countVisual++;
    }
}
