/*
 * Each LateUpdate, while IsFollow is set, eases the camera toward target plus the pos offset; rot
 * is not read.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public bool IsFollow;
    public float smoothing;
    public Vector3 rot;
    public Vector3 pos;

    private void LateUpdate()
    {
        if (target != null && IsFollow)
        {
            Vector3 targetCamPos = target.position + pos;
            transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);
        }
    }
}
