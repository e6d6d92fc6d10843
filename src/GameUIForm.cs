/*
 * Drives the in-game panels and the ad calls behind their buttons: the explanation panel, the
 * score popup, the operate panel and the final score board. Child Text and Image components are
 * looked up by name on first use and cached. Rank and portrait sprites are loaded from Resources
 * once per role ID and kept in dictionaries. Closing the explanation shows the operate panel, and
 * the score board fills one ScoreItem row per player, highest score first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameUIForm : MonoBehaviour
{
    public GameObject Explain;
    public GameObject Popup;
    public GameObject Operate;
    public GameObject Score;

    /// <summary>
    /// Cached on the first ShowPopup call; null until then.
    /// </summary>
    private Text PopupUsernameText;
    private Text PopupScoreText;
    private Image PopupRankImage;

    /// <summary>
    /// ScoreItem rows under the score panel's first child, found once, including inactive ones.
    /// </summary>
    private Component[] items;
    /// <summary>
    /// Rank and portrait sprites cached by role ID, so each is loaded from Resources at most once
    /// per form.
    /// </summary>
    private Dictionary<int, Sprite> rankSprite = new Dictionary<int, Sprite>();
    private Dictionary<int, Sprite> portraitSprite = new Dictionary<int, Sprite>();

    public void ShowExplain(string title, string content)
    {
        Explain.SetActive(true);
        Explain.transform.GetChild(0).Find("Title").GetComponent<Text>().text = title;
        Explain.transform.GetChild(0).Find("Content").GetComponent<Text>().text = content;
    }

    public void ShowPopup(int roleID, string username, int score) {
        MonoSingleton<AudioController>.Instance.AudioPlay("Cash", "cash-register");

        // Turning the popup off and on again re-triggers its enable even when it is already
        // showing, as with two scores in a row.
        Popup.SetActive(false);
        Popup.SetActive(true);
        if (PopupUsernameText == null)
        {
            PopupUsernameText = Popup.transform.GetChild(0).Find("Username").GetComponent<Text>();
        }
        if (PopupScoreText == null)
        {
            PopupScoreText = Popup.transform.GetChild(0).Find("Rank").GetComponent<Text>();
        }
        if (PopupRankImage == null)
        {
            PopupRankImage = Popup.transform.GetChild(0).GetComponent<Image>();
        }
        PopupUsernameText.text = username;
        // A score of 5 shows as "+5".
        PopupScoreText.text = "+" + score;

        if (!rankSprite.ContainsKey(roleID))
        {
            rankSprite.Add(roleID, (Sprite)Resources.Load("Rank/" + roleID, typeof(Sprite)));
        }
        PopupRankImage.sprite = rankSprite[roleID];
    }

    public void ShowScore(List<GameParam> gameParams, bool isShowButton) {
        MonoSingleton<AudioController>.Instance.AudioPlay("HaHa", "HaHa");
        MonoSingleton<AudioController>.Instance.AudioPlay("Applause", "Applause");

        Score.SetActive(true);
        if (items == null)
        {
            items = Score.transform.GetChild(0).GetComponentsInChildren(typeof(ScoreItem), true);
        }
        // Rows beyond the player count are hidden; with 3 players and 4 rows, the fourth row is
        // deactivated.
        if (gameParams.Count < items.Length)
        {
            for (int i = gameParams.Count; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(false);
            }
        }
        // Sorted by score, highest first, so row 0 shows the top scorer.
        gameParams = gameParams.OrderByDescending(o => o.score).ToList();
        for (int i = 0; i < gameParams.Count; i++) {
            items[i].GetComponent<ScoreItem>().UsernameText.text = gameParams[i].username;
            items[i].GetComponent<ScoreItem>().ScoreText.text = gameParams[i].score.ToString();

            if (!portraitSprite.ContainsKey(gameParams[i].roleID))
            {
                portraitSprite.Add(gameParams[i].roleID, (Sprite)Resources.Load("Portraits/" + gameParams[i].roleID, typeof(Sprite)));
            }
            items[i].GetComponent<ScoreItem>().Portrait.sprite = portraitSprite[gameParams[i].roleID];
        }
        // The close, back and ad buttons appear only when isShowButton is true; this method never
        // hides them.
        if (isShowButton) {
            Score.transform.GetChild(0).Find("CloseBtn").gameObject.SetActive(true);
            Score.transform.Find("BackBtn").gameObject.SetActive(true);
            Score.transform.Find("WatchAD").gameObject.SetActive(true);
        }

    }
    public void WatchAD()
    {
        MonoSingleton<AudioController>.Instance.KeyPlay("button");
        // The reward video is shown with ADController.money set to 20 here and to 0 in
        // OnBackLaaby.
        MonoSingleton<ADController>.Instance.money = 20;
        MonoSingleton<ADController>.Instance.showRewardVideo();
    }
    public void OnBackLaaby() {
        MonoSingleton<AudioController>.Instance.KeyPlay("button");

        MonoSingleton<ADController>.Instance.money = 0;
        MonoSingleton<ADController>.Instance.showRewardVideo();
        MonoSingleton<GameManager>.Instance.ClearGame();
    }

    public void CloseExplain()
    {
        // An interstitial ad is requested before the explanation closes and the operate panel
        // opens.
        MonoSingleton<ADController>.Instance.showInitertitial();
        Explain.SetActive(false);
        Operate.SetActive(true);
    }

    public void CloseOperate() {
        Operate.SetActive(false);
    }

    public void CloseScore() {
        Score.SetActive(false);
    }
}
