/*
 * Sends the chosen role ID to the server reliably, then shows a white hint in the lobby UI on
 * success or a red hint on failure.
 */
using Common;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

public class RoleRequest : Request
{
    /// <summary>
    /// Set before DefaultRquest; it is read at send time.
    /// </summary>
    [HideInInspector]
    public int roleID;

    public override void DefaultRquest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters.Add((byte)ReqParamCode.RoleID, roleID);
        PhotonEngine.Peer.OpCustom((byte)this.OpCode, parameters, true);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        // Return codes other than Success and Fail produce no hint.
        ReturnCode code = (ReturnCode)operationResponse.ReturnCode;
        switch (code)
        {
            case ReturnCode.Success:
                //应用成功
                MonoSingleton<LabbyManager>.Instance.labbyUIForm.PopupHint("应用成功", Color.white);
                break;
            case ReturnCode.Fail:
                //应用失败
                MonoSingleton<LabbyManager>.Instance.labbyUIForm.PopupHint("应用失败", Color.red);
                break;
        }
    }
}
