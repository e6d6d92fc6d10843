/*
 * Scene component that stores a single world position, revivePos, per instance.
 */
using UnityEngine;

public class ArchivePoint : MonoBehaviour
{
    public Vector3 revivePos;
}
