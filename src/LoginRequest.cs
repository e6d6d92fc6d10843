/*
 * Logs the player in by sending version, player ID, username and role ID, then reports the
 * server's verdict in the lobby UI.
 */
using Common;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

public class LoginRequest : Request
{
    [HideInInspector]
    public string version;
    [HideInInspector]
    public int playerID;
    [HideInInspector]
    public string username;
    [HideInInspector]
    public int roleID;

    /// <summary>
    /// All four public fields must be set before sending; each goes under its ReqParamCode key with
    /// reliable delivery.
    /// </summary>
    public override void DefaultRquest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters.Add((byte)ReqParamCode.Version, version);
        parameters.Add((byte)ReqParamCode.PlayerID, playerID);
        parameters.Add((byte)ReqParamCode.Username, username);
        parameters.Add((byte)ReqParamCode.RoleID, roleID);
        PhotonEngine.Peer.OpCustom((byte)this.OpCode, parameters, true);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        // On success the playerID that was sent becomes the local player ID. Fail and NotChange
        // (version needs updating) only show red hints, and any other code does nothing.
        ReturnCode code = (ReturnCode)operationResponse.ReturnCode;
        switch (code)
        {
            case ReturnCode.Success:
                //登录成功
                MonoSingleton<PlayerManager>.Instance.localPlayerID = playerID;
                MonoSingleton<LabbyManager>.Instance.labbyUIForm.PopupHint("登录成功", Color.white);
                break;
            case ReturnCode.Fail:
                //登录失败
                MonoSingleton<LabbyManager>.Instance.labbyUIForm.PopupHint("登录失败", Color.red);
                break;
            case ReturnCode.NotChange:
                //版本更新
                MonoSingleton<LabbyManager>.Instance.labbyUIForm.PopupHint("版本需要更新", Color.red);
                break;
        }
    }
}
