/*
 * Sends the string in param to the server under the PlayerParam key with reliable delivery for
 * this OpCode, and ignores responses.
 */
using Common;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

public class SyncPositionRequest : Request
{
    [HideInInspector]
    public string param;

    public override void DefaultRquest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters.Add((byte)ReqParamCode.PlayerParam, param);
        PhotonEngine.Peer.OpCustom((byte)this.OpCode, parameters, true);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
    }
}
