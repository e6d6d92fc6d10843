/*
 * Sends this request's OpCode with no parameters, reliably, and ignores the response.
 */
using Common;
using ExitGames.Client.Photon;
using UnityEngine;

public class QuitRoomRequest : Request
{
    public override void DefaultRquest()
    {
        PhotonEngine.Peer.OpCustom((byte)this.OpCode, null, true);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
    }
}
