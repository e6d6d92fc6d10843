/*
 * Keeps the highest archive point seen and its revive position. Lower or equal points, including 0
 * at the start, are ignored.
 */
using UnityEngine;

public class PlayerArchive : MonoBehaviour
{
    [HideInInspector]
    public int currentArchivePoint;
    [HideInInspector]
    public Vector3 archiveRevivePos;

    public void UpdateArchivePoint(int point, Vector3 pos)
    {
        if (point > currentArchivePoint)
        {
            currentArchivePoint = point;
            archiveRevivePos = pos;
        }
    }
}
