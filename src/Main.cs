/*
 * Test scene for the ad SDK. Start finds five buttons under the Canvas by name and wires them to
 * SDK initialization and to loading and showing interstitial and reward ads. Each load method
 * creates a new ad object for a code id and replaces the stored one. Each show method needs that
 * object and shows a toast when it is missing. The splash, native and full-screen loaders are not
 * bound to any button here.
 */
using UnityEngine;
using HykbAd;
using UnityEngine.UI;

public class main : MonoBehaviour
{
    private Transform canvasForm;

    private Button initButton, interstitialButton, showInterstitial, rewardButton, showReward;

    HykbContext hykbContext;//这个类中提供的方法都必须在主线程（ui线程）中执行.

    private HykbAdInterstitial hykbAdInterstitial;//插屏广告

    private HykbAdReward hykbAdReward;

    private HykbAdFullScreen hykbAdFullScreen;

    void Start()
    {
        hykbContext = HykbContext.GetInstance();//初始化上下文对象

        // GameObject.Find and Transform.Find return null when a name is not found, so a renamed
        // button makes the following GetComponent call throw.
        canvasForm = GameObject.Find("Canvas").transform;
        initButton = canvasForm.Find("InitButton").GetComponent<Button>();
        interstitialButton = canvasForm.Find("InitInterstitial").GetComponent<Button>();
        showInterstitial = canvasForm.Find("ShowInterstitial").GetComponent<Button>();
        rewardButton = canvasForm.Find("InitReward").GetComponent<Button>();
        showReward = canvasForm.Find("ShowReward").GetComponent<Button>();

        initButton.onClick.AddListener(InitSDK);
        interstitialButton.onClick.AddListener(loadInitertitial);
        showInterstitial.onClick.AddListener(showInitertitial);
        rewardButton.onClick.AddListener(loadRewardVideo);
        showReward.onClick.AddListener(showRewardVideo);
    }

    public void InitSDK()
    {
        // Calls the Java SDK's static init with the current Android activity and the app id. The
        // outcome arrives later through HykbAdInitListener, not as a return value.
        AndroidJavaClass hykbAdUnionSDK = new AndroidJavaClass("com.ad3839.adunion.HykbAdUnionSDK");
        string appId = "YOUR_APP_ID";
        hykbAdUnionSDK.CallStatic("init", hykbContext.GetActivity(), appId, new HykbAdInitListener());
    }

    public void loadSplash()
    {
        // Splash creation is posted to the Android UI thread instead of running on Unity's thread.
        hykbContext.RunOnUIThread(new AndroidJavaRunnable(() =>
        {
            new HykbAdSplash("YOUR_SPLASH_CODE_ID");//开屏广告
        }));
    }

    public void loadInitertitial()
    {
        string codeId = "YOUR_INTERSTITIAL_CODE_ID";
        hykbAdInterstitial = new HykbAdInterstitial(codeId);
    }

    public void showInitertitial()
    {
        if (hykbAdInterstitial != null)
        {
            hykbAdInterstitial.show();
        }
        else
        {
            ToastUtils.showToast("请先初始化");
        }
    }

    public void loadNative()
    {
        new HykbAdNative("YOUR_NATIVE_CODE_ID");
    }


    public void loadRewardVideo()
    {
        string codeId = "YOUR_REWARD_CODE_ID";
        hykbAdReward = new HykbAdReward(codeId);//激励广告
    }

    public void showRewardVideo()
    {
        if (hykbAdReward != null)
        {
            hykbAdReward.show();
        }
        else
        {
            ToastUtils.showToast("请先初始化");
        }
    }

    public void loadFullScreenVideo()
    {
        string codeId = "YOUR_FULLSCREEN_CODE_ID";
        hykbAdFullScreen = new HykbAdFullScreen(codeId);//全屏视频
    }

    public void showFullScreenVideo()
    {
        if (hykbAdFullScreen != null)
        {
            hykbAdFullScreen.show();
        }
        else
        {
            ToastUtils.showToast("请先初始化");
        }
    }

    private void Update()
    {
    }

    /**
    * 初始化回调
    */
    internal class HykbAdInitListener : AndroidJavaProxy
    {
        /// <summary>
        /// AndroidJavaProxy implements the named Java interface. Java invokes onSucceed and
        /// onFailed by name, so these method names must match that interface.
        /// </summary>
        public HykbAdInitListener() : base("com.ad3839.adunion.listener.HykbAdInitListener") { }

        void onSucceed()
        {
            Debug.Log("hykb ad sdk init success !");
            ToastUtils.showToast("sdk init success");
        }

        void onFailed(string msg)
        {
            Debug.Log("msg = " + msg);
            ToastUtils.showToast(msg);
        }

    }
}
