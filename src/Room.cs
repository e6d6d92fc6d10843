/*
 * Holds inspector-set room settings such as countdown text, game time, texts, music name, spawn
 * points and follow values; it has no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class Room : MonoBehaviour
{
    public Text CountdownText;
    public int GameTime;
    public string Title;
    public string Content;
    public string bgmName;

    public Transform[] SpawnPoint;
    public bool IsFollow;
    public float Smoothing;
    public Vector3 Rot;
    public Vector3 Pos;
}
