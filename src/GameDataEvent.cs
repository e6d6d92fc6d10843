/*
 * Handles the game-data event by reading its GameParam string and handing it to the GameParameter
 * component on the same GameObject.
 */
using Common;
using Common.Tools;
using ExitGames.Client.Photon;

public class GameDataEvent : BaseEvent
{
    public override void OnEvent(EventData eventData)
    {
        string param = (string)DictTool.GetValue<byte, object>(eventData.Parameters, (byte)ReqParamCode.GameParam);
        this.GetComponent<GameParameter>().SyncGameParam(param);
    }
}
