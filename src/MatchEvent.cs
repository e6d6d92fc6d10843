/*
 * Handles a found match. The server's player list arrives as an XML string and is deserialized
 * into PlayerData objects. These are stored as the team list and shown in the lobby, and the
 * loading view closes.
 */
using Common;
using Common.Tools;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class MatchEvent : BaseEvent
{
    public override void OnEvent(EventData eventData)
    {
        List<PlayerData> playerList;
        using (StringReader reader = new StringReader((string)DictTool.GetValue<byte, object>(eventData.Parameters, (byte)ReqParamCode.PlayerList)))
        {
            playerList = (List<PlayerData>)new XmlSerializer(typeof(List<PlayerData>)).Deserialize(reader);
        }
        MonoSingleton<PlayerManager>.Instance.teamList = playerList;
        MonoSingleton<LabbyManager>.Instance.ShowTeam(playerList);
        MonoSingleton<LabbyManager>.Instance.labbyUIForm.CloseLoad();

        // Each match takes 20 from the lobby's money, and the result is saved through StoreMoney.
        int currMoney = MonoSingleton<LabbyManager>.Instance.money - 20;
        MonoSingleton<LabbyManager>.Instance.StoreMoney(currMoney);
    }
}
