/*
 * Handles a player leaving: reads the integer player ID from the event and passes it to the game's
 * PlayerQuit.
 */
using Common;
using Common.Tools;
using ExitGames.Client.Photon;

public class QuitRoomEvent : BaseEvent
{
    public override void OnEvent(EventData eventData)
    {
        int playerID = (int)DictTool.GetValue<byte, object>(eventData.Parameters, (byte)ReqParamCode.PlayerID);
        MonoSingleton<GameManager>.Instance.gameParameter.PlayerQuit(playerID);
    }
}
