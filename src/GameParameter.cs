/*
 * Runs the rounds of the game scene. GameParamStart is called once by GameManager after
 * gameParamList is filled; it sorts the list, loads the player prefab and starts at
 * LevelType.DontBeLate. ResetGameParam rebuilds the room, players, camera, timer, music and
 * explain panel for a level. FixedUpdate counts the level time down and sends the local Pass when
 * it runs out. Local results go out as XML through SendGameParam, and incoming XML is applied in
 * SyncGameParam, which moves every player to the next level once all non-Parkour players have
 * passed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class GameParameter : MonoBehaviour
{
    public CameraFollow cameraFollow;

    [HideInInspector]
    public GameParam localGameParam = new GameParam();
    [HideInInspector]
    public List<GameParam> gameParamList = new List<GameParam>();
    [HideInInspector]
    public Dictionary<int, PlayerController> playerControllerDic = new Dictionary<int, PlayerController>();

    private GameDataRequest gameDataRequest;

    private const string playerPrefabPath = "Prefabs/Player/Player";
    /// <summary>
    /// Seconds left in the level; a negative value means the time is up.
    /// </summary>
    private float gameTime;
    private LevelType currentLevelType;
    private Room currentRoom;
    private GameObject playerPrefab;

    public void GameParamStart()
    {
        gameDataRequest = GetComponent<GameDataRequest>();
        // Spawn slots follow this order. For IDs 12005 and 34001, 34001 is first and gets
        // SpawnPoint[0].
        gameParamList = gameParamList.OrderByDescending(o => o.playerID).ToList();
        playerPrefab = (GameObject)Resources.Load(playerPrefabPath);
        ResetGameParam(LevelType.DontBeLate);
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step. The countdown text appears
        // only below 30 s and shows the truncated value, so 29.7 shows 29.
        if (gameTime >= 0)
        {
            gameTime -= Time.deltaTime;
            if (gameTime < 30 && gameTime >= 0)
            {
                currentRoom.CountdownText.text = ((int)gameTime).ToString();
            }
        }
        else
        {
            // The else branch runs every step once time is negative, but SendEndParam sets Pause,
            // so only one Pass goes out.
            if (MonoSingleton<GameManager>.Instance.gameState == GameState.Playing)
            {
                SendEndParam();
            }
        }
    }

    public void SendScoreParam()
    {
        if (currentLevelType == LevelType.DontBeLate)
        {
            // The score is the list size minus players already passed. With 4 entries and 1
            // passed, the score is 3.
            int currentScore = gameParamList.Count;
            foreach (var item in gameParamList)
            {
                if (item.isPass)
                {
                    currentScore--;
                }
            }
            localGameParam.score = currentScore;
        }
        else if (currentLevelType == LevelType.Work)
        {
            localGameParam.score = 2;
        }
        else if (currentLevelType == LevelType.Parkour)
        {
            localGameParam.score = 3;
        }
        localGameParam.paramType = GameParamType.Score;
        SendGameParam();
    }

    public void SendEndParam()
    {
        Debug.Log("结束本轮游戏");
        // Pause is set before sending so that FixedUpdate stops calling this method.
        MonoSingleton<GameManager>.Instance.gameState = GameState.Pause;
        MonoSingleton<GameManager>.Instance.gameUIForm.CloseOperate();

        localGameParam.isPass = true;
        localGameParam.paramType = GameParamType.Pass;
        SendGameParam();
    }

    public void ResetGameParam(LevelType type)
    {
        currentLevelType = type;
        MonoSingleton<GameManager>.Instance.gameState = GameState.Playing;

        // This order matters: players need the room's SpawnPoint, the camera needs
        // playerControllerDic and the room, and the timer, music and explain panel read the room.
        ResetRoom();
        ResetPlayerParam();
        ResetCamera();
        ResetOtherParam();
    }

    private void ResetRoom()
    {
        if (currentRoom != null)
        {
            Destroy(currentRoom.gameObject);
        }
        // The room prefab is named after the enum value, for example Prefabs/Room/DontBeLate.
        GameObject currentRoomObj = (GameObject)Instantiate(Resources.Load("Prefabs/Room/" + currentLevelType.ToString()));
        currentRoom = currentRoomObj.GetComponent<Room>();
    }

    private void ResetPlayerParam()
    {
        playerControllerDic.Clear();
        for (int i = 0; i < gameParamList.Count; i++)
        {
            GameObject playerObj = Instantiate(playerPrefab);
            PlayerController playerController = playerObj.GetComponent<PlayerController>();

            // The room needs at least as many spawn points as gameParamList has entries, or the
            // index throws.
            playerController.PlayerRigidbody.transform.position = currentRoom.SpawnPoint[i].position;
            playerController.usernameText.text = gameParamList[i].username;
            playerObj.GetComponent<SkinController>().UpdateMesh(gameParamList[i].roleID);
            // A duplicate playerID makes Add throw.
            playerControllerDic.Add(gameParamList[i].playerID, playerController);

            if (gameParamList[i].playerID == MonoSingleton<PlayerManager>.Instance.localPlayerID)
            {
                // Only the local player's body gets PlayerBody.
                playerController.PlayerRigidbody.gameObject.AddComponent<PlayerBody>();
            }
        }
    }

    private void ResetCamera()
    {
        // Throws KeyNotFoundException if the local ID has no spawned player.
        cameraFollow.target = playerControllerDic[MonoSingleton<PlayerManager>.Instance.localPlayerID].PlayerRigidbody.transform;
        cameraFollow.IsFollow = currentRoom.IsFollow;
        cameraFollow.smoothing = currentRoom.Smoothing;
        cameraFollow.pos = currentRoom.Pos;
        cameraFollow.transform.rotation = Quaternion.Euler(currentRoom.Rot);
        // The camera jumps to the room's Pos; CameraFollow then eases it toward the target plus
        // pos.
        cameraFollow.transform.position = currentRoom.Pos;
    }

    private void ResetOtherParam()
    {
        gameTime = currentRoom.GameTime;
        MonoSingleton<AudioController>.Instance.BGMPlay(currentRoom.bgmName);
        StartCoroutine(ShowExplain(currentRoom.Title, currentRoom.Content));
    }

    public void PlayerQuit(int playerID)
    {
        //销毁退出玩家实例
        // A player who passed lost the chair then, so there is nothing left to destroy.
        if (playerControllerDic[playerID] != null)
        {
            Destroy(playerControllerDic[playerID].gameObject);
        }

        //移除数据
        gameParamList.Remove(gameParamList.Find(e => e.playerID == playerID));

        // The leaver's entry is gone now, so while the round is paused the remaining players may
        // all count as passed. In that case the same reset as in SyncGameParam runs; Parkour shows
        // the score instead.
        if (MonoSingleton<GameManager>.Instance.gameState == GameState.Pause)
        {
            //判断关卡是否成立，若玩家退出后是否满足通关条件
            if (currentLevelType != LevelType.Parkour)
            {
                foreach (var item in gameParamList)
                {
                    if (!item.isPass)
                    {
                        return;
                    }
                }

                foreach (var item in gameParamList)
                {
                    item.isPass = false;
                }

                Debug.Log("中途有玩家退出");
                StartCoroutine(WaitResetParam());
            }
            else
            {
                MonoSingleton<GameManager>.Instance.gameUIForm.ShowScore(gameParamList, true);
            }
        }
    }

    /// <summary>
    /// 发送游戏数据
    /// </summary>
    private void SendGameParam()
    {
        // Serializes localGameParam to an XML string, hands it to gameDataRequest.param and sends
        // the request.
        StringWriter writer = new StringWriter();
        var serializer = new XmlSerializer(typeof(GameParam));
        serializer.Serialize(writer, localGameParam);
        writer.Close();

        gameDataRequest.param = writer.ToString();
        gameDataRequest.DefaultRquest();
    }

    /// <summary>
    /// DTDs are prohibited. Malformed XML makes Deserialize throw, and an unknown playerID makes
    /// Find return null and the score update throw.
    /// </summary>
    public void SyncGameParam(string gameParamString)
    {
        GameParam gameParam;
        using (StringReader reader = new StringReader(gameParamString))
        using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
        {
            var serializer = new XmlSerializer(typeof(GameParam));
            gameParam = (GameParam)serializer.Deserialize(xmlReader);
        }

        if (gameParam.paramType == GameParamType.Score)
        {
            //更新获得分数的玩家
            gameParamList.Find(e => e.playerID == gameParam.playerID).score += gameParam.score;

            //更新其它客户端UI弹出提示栏
            MonoSingleton<GameManager>.Instance.gameUIForm.ShowPopup(gameParam.roleID, gameParam.username, gameParam.score);
        }
        else if (gameParam.paramType == GameParamType.Pass)
        {
            //销毁通关的玩家
            Destroy(playerControllerDic[gameParam.playerID].gameObject);

            // Outside Parkour, a Pass triggers the next level only when every remaining entry has
            // isPass true. The flags are cleared first so the next level starts fresh.
            if (currentLevelType != LevelType.Parkour)
            {
                //更新通关玩家通关状态
                gameParamList.Find(e => e.playerID == gameParam.playerID).isPass = gameParam.isPass;

                //判断是否达到通关条件
                foreach (var item in gameParamList)
                {
                    if (!item.isPass)
                    {
                        return;
                    }
                }

                //重置数据
                foreach (var item in gameParamList)
                {
                    item.isPass = false;
                }

                //更新UI界面，倒计时结束后重置游戏数据
                Debug.Log("弹出结束框，所有成员通过");
                StartCoroutine(WaitResetParam());
            }
            else
            {
                // In Parkour, a Pass shows the score with true and starts no next level.
                MonoSingleton<GameManager>.Instance.gameUIForm.ShowScore(gameParamList, true);
            }
        }
    }

    /// <summary>
    /// Shows the score for 5 s, closes it and loads the next level. This depends on LevelType
    /// values being consecutive in play order, since it adds 1 to the current value.
    /// </summary>
    IEnumerator WaitResetParam()
    {
        MonoSingleton<GameManager>.Instance.gameUIForm.ShowScore(gameParamList, false);
        yield return new WaitForSeconds(5f);
        MonoSingleton<GameManager>.Instance.gameUIForm.CloseScore();
        currentLevelType += 1;
        ResetGameParam(currentLevelType);
    }

    /// <summary>
    /// The level's title and content are shown for 3 s.
    /// </summary>
    IEnumerator ShowExplain(string title, string content)
    {
        MonoSingleton<GameManager>.Instance.gameUIForm.ShowExplain(title, content);
        yield return new WaitForSeconds(3f);
        MonoSingleton<GameManager>.Instance.gameUIForm.CloseExplain();
    }
}
