/*
 * Mirrors the player's transform into the shared sync record each physics step and reacts to
 * trigger tags. End points and awards are consumed and reported, and archive points set where a
 * revive sends the player. Revive zones move the player there and send the new position at once.
 */
using UnityEngine;


public class PlayerBody : MonoBehaviour
{
    PlayerParameter playerParameter;

    Vector3 archivePos;

    /// <summary>
    /// Until GameManager supplies playerParameter, the handlers below do nothing.
    /// </summary>
    void Start()
    {
        playerParameter = MonoSingleton<GameManager>.Instance.playerParameter;
    }

    void FixedUpdate()
    {
        if (playerParameter!=null)
        {
            playerParameter.localSyncParam.pos = transform.position;
            playerParameter.localSyncParam.rot = transform.rotation.eulerAngles;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (playerParameter != null)
        {
            if (other.tag.Equals("EndPoint"))
            {
                Destroy(other.gameObject);

                MonoSingleton<GameManager>.Instance.gameParameter.SendEndParam();
            }
            else if (other.tag.Equals("Award"))
            {
                Destroy(other.gameObject);

                MonoSingleton<GameManager>.Instance.gameParameter.SendScoreParam();
            }
            else if (other.tag.Equals("Revive"))
            {
                // archivePos stays at the zero vector if no archive point was touched before.
                transform.position = archivePos;
                playerParameter.localSyncParam.pos = archivePos;
                playerParameter.SendParam();
            }
            else if (other.tag.Equals("Archive") && other.GetComponent<ArchivePoint>() != null)
            {
                archivePos = other.GetComponent<ArchivePoint>().revivePos;
                // Removes only the component, so a second touch finds no ArchivePoint and is
                // ignored.
                Destroy(other.GetComponent<ArchivePoint>());
            }
        }
    }
}
