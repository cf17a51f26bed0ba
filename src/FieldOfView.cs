/*
 * Only a view radius; Scene puts it on the player for the spawner.
 */
using UnityEngine;

public class FieldOfView : MonoBehaviour
{
    public float viewRadius;
}
