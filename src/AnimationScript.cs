/*
 * Copies the shared animIndex, which DestroyBall sets, into the Animator's animIndex parameter
 * every frame.
 */
using UnityEngine;

public class AnimationScript : MonoBehaviour
{
    public static int animIndex = 0;

    Animator anim;

    void Start ()
    {
        anim = GetComponent<Animator>();
    }

    void Update ()
    {
        anim.SetInteger("animIndex", animIndex);
    }
}
