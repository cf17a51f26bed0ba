/*
 * Only the player's speed, a static that DestroyBall changes.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    public static float moveSpeed = 12f;
}
