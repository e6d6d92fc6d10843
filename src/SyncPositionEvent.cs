/*
 * Handles a player-state event by reading its PlayerParam string and passing it to the
 * PlayerParameter component on the same GameObject.
 */
using Common;
using Common.Tools;
using ExitGames.Client.Photon;

public class SyncPositionEvent : BaseEvent
{
    public override void OnEvent(EventData eventData)
    {
        string param = (string)DictTool.GetValue<byte, object>(eventData.Parameters, (byte)ReqParamCode.PlayerParam);
        this.GetComponent<PlayerParameter>().SyncPlayerParam(param);
    }
}
