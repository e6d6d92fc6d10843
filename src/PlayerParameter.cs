/*
 * Sends the local player's sync record as XML through SyncPositionRequest and applies incoming XML
 * records to the matching player controller. Start must run before SendParam, which relies on the
 * cached request component.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class PlayerParameter : MonoBehaviour
{
    SyncPositionRequest syncRequest;
    [HideInInspector]
    public SyncParam localSyncParam;
    
    GameParameter gameParameter;
    

    void Start()
    {
        syncRequest = GetComponent<SyncPositionRequest>();
        gameParameter = GetComponent<GameParameter>();
    }

    public void SendParam()
    {
        // The request carries only a string, so the record is serialized to XML text and placed in
        // param before DefaultRquest is called.
        XmlSerializer serializer = new XmlSerializer(typeof(SyncParam));
        StringWriter textWriter = new StringWriter();

        serializer.Serialize(textWriter, localSyncParam);
        textWriter.Close();

        syncRequest.param = textWriter.ToString();
        syncRequest.DefaultRquest();
    }

    public void SyncPlayerParam(string playerParamString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SyncParam));
        SyncParam syncParam;

        // The reader prohibits DTD processing and has no resolver, so DTDs are rejected and
        // external resources are not fetched.
        using (TextReader textReader = new StringReader(playerParamString))
        using (XmlReader xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
        {
            syncParam = (SyncParam) serializer.Deserialize(xmlReader);
        }

        // Records for unknown player IDs are dropped. Remote players are moved to the received
        // pose, while the local player's own record is stored without touching its transform.
        if (gameParameter.playerControllerDic.ContainsKey(syncParam.playerID))
        {
            if (syncParam.playerID != localSyncParam.playerID)
            {
                gameParameter.playerControllerDic[syncParam.playerID].PlayerRigidbody.transform.rotation = Quaternion.Euler(syncParam.rot);

                gameParameter.playerControllerDic[syncParam.playerID].PlayerRigidbody.transform.position = syncParam.pos;
            }

            gameParameter.playerControllerDic[syncParam.playerID].syncParam = syncParam;
        }
    }
}

public class SyncParam
{
    public int playerID;

    public bool leftBrake;
    public bool leftKickOut;
    public bool leftPullBack;

    public bool rightBrake;
    public bool rightKickOut;
    public bool rightPullBack;

    /// <summary>
    /// rot holds Euler angles in degrees, written from transform.rotation.eulerAngles and read back
    /// with Quaternion.Euler.
    /// </summary>
    public Vector3 pos;
    public Vector3 rot;
}

public class Foot
{
    public FootTypes footType;
    public FootAction footAction;
    public bool footState;//描述左脚是否还在踢踏，因为踢踏的时候一个动作比较长，但是需要精确地踢踏到那个度数，所以当isKickOut为true的时候会进行协程等待isKickOut为false才会回归
}
