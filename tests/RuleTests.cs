using System;
using System.Linq;
using System.Reflection;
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
        int from = Engine.Log.Count;
        photon.OnOperationResponse(new OperationResponse { OperationCode = (byte)OperationCode.QuitRoom });
        Assert.Equal(from, Engine.Log.Count);
        photon.OnOperationResponse(new OperationResponse { OperationCode = (byte)OperationCode.Login });
        Assert.Equal("Error: 没找到对应响应处理对象", Engine.Log.Skip(from).Single());
        Assert.Throws<NullReferenceException>(() => photon.OnEvent(new EventData { Code = (byte)EventCode.Match }));
    }
}
