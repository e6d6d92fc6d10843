/*
 * Lobby singleton. Start loads saved player data and plays the lobby music. On first entry it
 * builds a login request from PlayerPrefs and the peer ID, then either opens registration or polls
 * the connection before logging in. It also shows teammates as dummies and forwards match and role
 * requests.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LabbyManager : MonoSingleton<LabbyManager>
{
    /// <summary>
    /// One slot for each teammate other than the local player, in team-list order; it needs at
    /// least teamList.Count - 1 entries.
    /// </summary>
    public Vector3[] posVector3;
    public SkinController skinController;
    public LabbyUIForm labbyUIForm;
    public LoginRequest loginRequest;
    public MatchRequest matchRequest;
    public RoleRequest roleRequest;

    [HideInInspector]
    public int money;
    [HideInInspector]
    public List<int> myRoleList = new List<int>();

    void Start()
    {
        InitPlayerData();
        MonoSingleton<AudioController>.Instance.BGMPlay("Labby");
    }

    public void LoadGameScene()
    {
        SceneManager.LoadScene("GameScene");
    }

    public void Match(MatchCode matchCode)
    {
        matchRequest.matchCode = matchCode;
        matchRequest.DefaultRquest();
    }

    public void SetRole(int roleID)
    {
        roleRequest.roleID = roleID;
        roleRequest.DefaultRquest();
    }

    /// <summary>
    /// Also saves the value to PlayerPrefs, so the next InitPlayerData reads it back.
    /// </summary>
    public void StoreMoney(int _money)
    {
        money = _money;
        PlayerPrefs.SetInt("Money", money);
    }

    IEnumerator Login()
    {
        float waitTime = 10f;
        // Checks once per second, up to 10 times. It sends the login as soon as the peer is
        // connected, otherwise it shows a red hint after the loop.
        while (waitTime > 0)
        {
            if (PhotonEngine.Peer.PeerState == ExitGames.Client.Photon.PeerStateValue.Connected)
            {
                loginRequest.DefaultRquest();
                yield break;
            }
            else
            {
                waitTime -= 1f;
                yield return new WaitForSeconds(1f);
            }
        }
        labbyUIForm.PopupHint("登录超时", Color.red);
    }

    public void ShowTeam(List<PlayerData> teamList)
    {
        int index = 0;
        foreach (var player in teamList)
        {
            if (player.PlayerID != MonoSingleton<PlayerManager>.Instance.localPlayerID)
            {
                GameObject playerObj = (GameObject)Instantiate(Resources.Load("Prefabs/Player/Dummy/Dummy"));
                playerObj.transform.position = posVector3[index];
                playerObj.GetComponent<SkinController>().UpdateMesh(player.Role);
                playerObj.transform.Find("Canvas").Find("Username").GetComponent<Text>().text = player.Username;
                index += 1;
            }
        }
    }

    void InitPlayerData()
    {
        // 0 means no login yet this session; a set ID skips the whole login block.
        if (MonoSingleton<PlayerManager>.Instance.localPlayerID == 0)
        {
            if (!PlayerPrefs.HasKey("Role"))
            {
                PlayerPrefs.SetInt("Role", 0);
            }
            loginRequest.roleID = PlayerPrefs.GetInt("Role");
            loginRequest.version = Application.version;
            // The ID is the peer ID followed by 0 to 999 as three digits. For example, peer 12
            // with 345 gives 12345, and with 5 gives 12005. A result past int range makes
            // int.Parse throw.
            loginRequest.playerID = int.Parse(PhotonEngine.Peer.PeerID + "" + Random.Range(0, 1000).ToString("000"));

            // Without a stored Username, the registration form opens and no login starts here.
            if (!PlayerPrefs.HasKey("Username"))
            {
                Instantiate(Resources.Load("Prefabs/UI/RegisterUIForm"), labbyUIForm.transform);
            }
            else
            {
                loginRequest.username = PlayerPrefs.GetString("Username");
                StartCoroutine(Login());
            }
        }

        if (!PlayerPrefs.HasKey("HaveRole"))
        {
            PlayerPrefs.SetString("HaveRole", "0");
        }
        // HaveRole is a comma-separated list of ints, defaulting to 0. For example, 0,3 gives [0,
        // 3]; a non-number makes int.Parse throw, and each call appends to myRoleList.
        string[] myRole = PlayerPrefs.GetString("HaveRole").Split(',');
        for (int i = 0; i < myRole.Length; i++)
        {
            myRoleList.Add(int.Parse(myRole[i]));
        }

        if (!PlayerPrefs.HasKey("Money"))
        {
            // A new player starts with 20 money.
            PlayerPrefs.SetInt("Money", 20);
        }
        money = PlayerPrefs.GetInt("Money");

        // The preview shows the stored role, which defaults to 0.
        skinController.UpdateMesh(PlayerPrefs.GetInt("Role"));
    }
}
