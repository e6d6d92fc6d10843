/*
 * Sends the string in param to the server under the GameParam key for this request's OpCode, and
 * ignores the server's response.
 */
using Common;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

public class GameDataRequest : Request
{
    [HideInInspector]
    public string param;

    /// <summary>
    /// The third OpCustom argument asks Photon for reliable delivery; param must be set before this
    /// call.
    /// </summary>
    public override void DefaultRquest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters.Add((byte)ReqParamCode.GameParam, param);
        PhotonEngine.Peer.OpCustom((byte)this.OpCode, parameters, true);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        
    }
}
