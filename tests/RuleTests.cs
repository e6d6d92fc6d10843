/*
 * Checks single scripts by calling their methods directly on objects built in the test's own load
 * context, where no engine loop runs. Because nothing runs them, private callbacks such as
 * FixedUpdate and Start are invoked by reflection. The engine's Log is a static list that all
 * these tests share. A test therefore notes the list's count first and reads only the entries
 * added after it.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Common;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

/// <summary>Rules of single scripts, run in the test's own copy of the engine stand-in without its loop.</summary>
public class RuleTests
{
    [Fact]
    public void NamesTurnToTheCameraOnlyWhileALevelIsPlayed()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        LookAtCamera name = new GameObject("Canvas").AddComponent<LookAtCamera>();
        name.transform.position = new Vector3(10, 0, 0);
        MethodInfo fixedUpdate = typeof(LookAtCamera).GetMethod("FixedUpdate", BindingFlags.NonPublic | BindingFlags.Instance);

        // The camera is at (0,0,-10) and the name at (10,0,0). While no level is played, forward
        // stays at the default +z. Once the state is Playing, forward points to the camera along
        // (-10,0,-10), normalised to about (-0.707,0,-0.707).
        fixedUpdate.Invoke(name, null);
        Assert.Equal(1, name.transform.forward.z, 3);
        game.gameState = GameState.Playing;
        fixedUpdate.Invoke(name, null);
        Assert.Equal(-Mathf.Sqrt(0.5f), name.transform.forward.x, 3);
        Assert.Equal(-Mathf.Sqrt(0.5f), name.transform.forward.z, 3);
    }

    [Fact]
    public void ACheckpointOnlyMovesForward()
    {
        PlayerArchive archive = new GameObject("Chair").AddComponent<PlayerArchive>();
        // Point 1 is lower and the second point 2 is equal, so both are ignored and the position
        // stays at z 8. Only a higher point, such as 3, replaces it.
        archive.UpdateArchivePoint(2, new Vector3(0, 0, 8));
        archive.UpdateArchivePoint(1, new Vector3(0, 0, 4));
        archive.UpdateArchivePoint(2, new Vector3(5, 0, 8));
        Assert.Equal(2, archive.currentArchivePoint);
        Assert.Equal(new Vector3(0, 0, 8), archive.archiveRevivePos);
        archive.UpdateArchivePoint(3, new Vector3(0, 0, 12));
        Assert.Equal(new Vector3(0, 0, 12), archive.archiveRevivePos);
    }

    [Fact]
    public void AResponseWithoutItsRequestIsOnlyLoggedButAnEventWithoutItsHandlerFails()
    {
        PhotonEngine photon = new GameObject("GameRoot").AddComponent<PhotonEngine>();
        QuitRoomRequest quit = photon.gameObject.AddComponent<QuitRoomRequest>();
        quit.OpCode = OperationCode.QuitRoom;
        photon.AddRequest(quit);
        // A response whose request was registered logs nothing. A response with no registered
        // request logs exactly one error line, and an event with no handler throws.
        int from = Engine.Log.Count;
        photon.OnOperationResponse(new OperationResponse { OperationCode = (byte)OperationCode.QuitRoom });
        Assert.Equal(from, Engine.Log.Count);
        photon.OnOperationResponse(new OperationResponse { OperationCode = (byte)OperationCode.Login });
        Assert.Equal("Error: 没找到对应响应处理对象", Engine.Log.Skip(from).Single());
        Assert.Throws<NullReferenceException>(() => photon.OnEvent(new EventData { Code = (byte)EventCode.Match }));
    }

    [Fact]
    public void AnEchoPlacesOtherChairsButOnlyStoresTheLocalOnesFeet()
    {
        GameObject manager = new GameObject("GameManager");
        GameParameter game = manager.AddComponent<GameParameter>();
        PlayerParameter sync = manager.AddComponent<PlayerParameter>();
        // Start is called by hand because no loop calls it here.
        typeof(PlayerParameter).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sync, null);
        sync.localSyncParam = new SyncParam { playerID = 1 };
        // Builds a chair with its own rigidbody for a player id and puts it into the game's
        // controller dictionary under that id.
        PlayerController Chair(int playerID)
        {
            PlayerController chair = new GameObject("Player").AddComponent<PlayerController>();
            chair.PlayerRigidbody = new GameObject("Chair").AddComponent<Rigidbody>();
            game.playerControllerDic[playerID] = chair;
            return chair;
        }
        // Serializes a sync message for the given player as XML, with the left kick set and the
        // position at z 5.
        string Echo(int playerID)
        {
            StringWriter xml = new StringWriter();
            new XmlSerializer(typeof(SyncParam)).Serialize(xml, new SyncParam { playerID = playerID, leftKickOut = true, pos = new Vector3(0, 0, 5) });
            return xml.ToString();
        }
        PlayerController mine = Chair(1), other = Chair(2);

        // The local player's echo stores its parameters but leaves its chair at z 0. Player 2's
        // echo moves that chair to z 5. Player 3 has no chair, and its echo must pass without an
        // exception.
        sync.SyncPlayerParam(Echo(1));
        sync.SyncPlayerParam(Echo(2));
        sync.SyncPlayerParam(Echo(3));
        Assert.Equal(0, mine.PlayerRigidbody.transform.position.z);
        Assert.True(mine.syncParam.leftKickOut);
        Assert.Equal(5, other.PlayerRigidbody.transform.position.z);
        Assert.True(other.syncParam.leftKickOut);
    }
}
