/*
 * Holds the local player ID, 0 until set, and the team list; asks for 60 frames per second at
 * Start.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

public class PlayerManager : MonoSingleton<PlayerManager>
{
    [HideInInspector]
    public int localPlayerID = 0;
    [HideInInspector]
    public List<PlayerData> teamList;

    private void Start()
    {
        Application.targetFrameRate = 60;
    }
}
