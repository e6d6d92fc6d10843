using System.Collections;
using Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's screen: hints, the coin count, and the match and cancel buttons with the loading
/// panel shown while a match is searched.
/// </summary>
public class LabbyUIForm : MonoBehaviour
{
    public Text hintText;
    public Text moneyText;
    public GameObject matchBtn;
    public GameObject cancelBtn;
    public GameObject loadObj;

    private Coroutine hintCoroutine;

    private void Start()
    {
        EventTriggerListener.Get(matchBtn).onUp = OnMatch;
        EventTriggerListener.Get(cancelBtn).onUp = OnCancel;
    }

    /// <summary>
    /// The coin text follows LabbyManager.money from the first frame on, whoever changed it.
    /// </summary>
    private void LateUpdate()
    {
        SetStoreMoney();
    }

    private void OnMatch(GameObject go)
    {
        MonoSingleton<AudioController>.Instance.KeyPlay("button");
        loadObj.SetActive(true);
        MonoSingleton<LabbyManager>.Instance.Match(MatchCode.Match);
    }

    private void OnCancel(GameObject go)
    {
        MonoSingleton<AudioController>.Instance.KeyPlay("button");
        MonoSingleton<LabbyManager>.Instance.Match(MatchCode.Cancel);
    }

    public void PopupHint(string text, Color color)
    {
        hintText.text = text;
        hintText.color = color;
        hintText.gameObject.SetActive(true);
        if (hintCoroutine != null)
        {
            StopCoroutine(hintCoroutine);
        }
        hintCoroutine = StartCoroutine(HideHint());
    }

    IEnumerator HideHint()
    {
        yield return new WaitForSeconds(3f);
        hintText.gameObject.SetActive(false);
    }

    /// <summary>
    /// A match was found: the team stays on show for a few seconds before the game scene loads.
    /// </summary>
    public void CloseLoad()
    {
        loadObj.SetActive(false);
        StartCoroutine(WaitLoadGame());
    }

    IEnumerator WaitLoadGame()
    {
        yield return new WaitForSeconds(3f);
        MonoSingleton<LabbyManager>.Instance.LoadGameScene();
    }

    public void CancelLoad()
    {
        loadObj.SetActive(false);
    }

    public void SetStoreMoney()
    {
        moneyText.text = MonoSingleton<LabbyManager>.Instance.money.ToString();
    }
}
