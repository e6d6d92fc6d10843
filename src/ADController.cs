using HykbAd;
using UnityEngine;

/// <summary>
/// The game's ads: initialises the SDK and loads one reward and one interstitial slot, as the ad
/// test scene does. A completed reward video grants money coins.
/// </summary>
public class ADController : MonoSingleton<ADController>
{
    [HideInInspector]
    public int money;

    private HykbAdReward hykbAdReward;
    private HykbAdInterstitial hykbAdInterstitial;

    private void Start()
    {
        AndroidJavaClass hykbAdUnionSDK = new AndroidJavaClass("com.ad3839.adunion.HykbAdUnionSDK");
        hykbAdUnionSDK.CallStatic("init", HykbContext.GetInstance().GetActivity(), "YOUR_APP_ID", new main.HykbAdInitListener());
        hykbAdReward = new HykbAdReward("YOUR_REWARD_CODE_ID");
        hykbAdInterstitial = new HykbAdInterstitial("YOUR_INTERSTITIAL_CODE_ID");
    }

    public void showRewardVideo()
    {
        hykbAdReward.show();
    }

    public void showInitertitial()
    {
        hykbAdInterstitial.show();
    }

    /// <summary>
    /// Adds the reward to the stored coins; an open lobby shows the new total.
    /// </summary>
    public void SetAward()
    {
        int coins = PlayerPrefs.GetInt("Money") + money;
        PlayerPrefs.SetInt("Money", coins);
        if (MonoSingleton<LabbyManager>.Instance != null)
        {
            MonoSingleton<LabbyManager>.Instance.StoreMoney(coins);
        }
    }
}
