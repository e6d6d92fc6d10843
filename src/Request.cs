/*
 * Base for client operations: each instance registers with PhotonEngine under its OpCode on Start
 * and unregisters on destroy. It sends through DefaultRquest and receives the matching response in
 * OnOperationResponse.
 */
using Common;
using ExitGames.Client.Photon;
using UnityEngine;

public abstract class Request : MonoBehaviour
{
    public OperationCode OpCode;

    //生命周期函数
    void Start()
    {
        PhotonEngine._Instance.AddRequest(this);
    }
    void OnDestroy()
    {
        PhotonEngine._Instance.RemoveRequest(this);
    }

    public abstract void DefaultRquest();
    public abstract void OnOperationResponse(OperationResponse operationResponse);
}
