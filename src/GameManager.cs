/*
 * Game-scene singleton linking PlayerParameter, GameParameter, the UI form and the quit request.
 * Start copies PlayerManager's team list into GameParameter and sets up the local player's
 * records, then calls GameParamStart, which needs that list filled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoSingleton<GameManager>
{
    public PlayerParameter playerParameter;
    public GameParameter gameParameter;
    public GameUIForm gameUIForm;
    public QuitRoomRequest quitRoomRequest;

    /// <summary>
    /// GameParameter.ResetGameParam sets this to Playing, and SendEndParam sets it back to Pause.
    /// </summary>
    [HideInInspector]
    public GameState gameState = GameState.Pause;

    private void Start()
    {
        InitPlayerPreafab();
        gameParameter.GameParamStart();
    }

    /// <summary>
    /// The local player's ID seeds the sync param, and its ID, name and role seed localGameParam. If
    /// no team entry matches localPlayerID, those keep their defaults.
    /// </summary>
    private void InitPlayerPreafab()
    {
        // Every team entry, the local one included, becomes a GameParam; duplicate PlayerIDs would
        // make playerControllerDic.Add throw later.
        for (int i = 0; i < MonoSingleton<PlayerManager>.Instance.teamList.Count; i++)
        {
            GameParam gameParam = new GameParam();
            gameParam.playerID = MonoSingleton<PlayerManager>.Instance.teamList[i].PlayerID;
            gameParam.username = MonoSingleton<PlayerManager>.Instance.teamList[i].Username;
            gameParam.roleID = MonoSingleton<PlayerManager>.Instance.teamList[i].Role;
            gameParameter.gameParamList.Add(gameParam);

            if (MonoSingleton<PlayerManager>.Instance.teamList[i].PlayerID == MonoSingleton<PlayerManager>.Instance.localPlayerID)
            {
                // Only the local player gets a SyncParam, and it carries just the ID.
                SyncParam syncParam = new SyncParam();
                syncParam.playerID = MonoSingleton<PlayerManager>.Instance.teamList[i].PlayerID;
                playerParameter.localSyncParam = syncParam;
                gameParameter.localGameParam.playerID = MonoSingleton<PlayerManager>.Instance.teamList[i].PlayerID;
                gameParameter.localGameParam.username = MonoSingleton<PlayerManager>.Instance.teamList[i].Username;
                gameParameter.localGameParam.roleID = MonoSingleton<PlayerManager>.Instance.teamList[i].Role;
            }
        }
    }

    public void ClearGame()
    {
        // localPlayerID is not reset here, so on return LabbyManager skips the login path.
        MonoSingleton<PlayerManager>.Instance.teamList.Clear();
        quitRoomRequest.DefaultRquest();
        SceneManager.LoadScene("LabbyScene");
    }
}
