/*
 * Sends a MatchCode to the server with reliable delivery; the response handler treats success as a
 * cancelled match and hides the loading view.
 */
using Common;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

public class MatchRequest : Request
{
    [HideInInspector]
    public MatchCode matchCode;

    public override void DefaultRquest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters.Add((byte)ReqParamCode.MatchCode, matchCode);
        PhotonEngine.Peer.OpCustom((byte)this.OpCode, parameters, true);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        // Success shows a white cancel hint and closes the loading view; Fail shows a red hint and
        // leaves loading open; other codes do nothing.
        ReturnCode code = (ReturnCode)operationResponse.ReturnCode;
        switch (code)
        {
            case ReturnCode.Success:
                MonoSingleton<LabbyManager>.Instance.labbyUIForm.PopupHint("取消匹配", Color.white);
                MonoSingleton<LabbyManager>.Instance.labbyUIForm.CancelLoad();
                break;

            case ReturnCode.Fail:
                MonoSingleton<LabbyManager>.Instance.labbyUIForm.PopupHint("取消失败", Color.red);
                break;
        }
    }
}
