/*
 * While the GameManager reports Playing, turns this object to face the main camera every physics
 * step.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    private void FixedUpdate()
    {
        if (MonoSingleton<GameManager>.Instance != null && MonoSingleton<GameManager>.Instance.gameState == GameState.Playing)
        {
            transform.LookAt(Camera.main.transform);
        }
    }
}
