/*
 * Base for server event handlers: each registers under its EventCode with PhotonEngine on Start,
 * unregisters on destroy, and receives matching events in OnEvent.
 */
using Common;
using ExitGames.Client.Photon;
using UnityEngine;

public abstract class BaseEvent : MonoBehaviour
{
    public EventCode EventCode;

    public virtual void Start()
    {
        PhotonEngine._Instance.AddEvent(this);
    }

    public virtual void OnDestroy()
    {
        PhotonEngine._Instance.RemoveEvent(this);
    }

    public abstract void OnEvent(EventData eventData);
}
