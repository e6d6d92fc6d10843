/*
 * Wraps the SDK's interstitial ad. The constructor creates a HykbAdUnionInterstitial bound to the
 * activity, the placement id and a listener proxy. show() displays it on the Android UI thread
 * once the SDK reports it ready, and logs otherwise.
 */
using UnityEngine;

namespace HykbAd
{
    public class HykbAdInterstitial
    {
        private AndroidJavaObject interstitialAd;
        private string posId;
        //构造方法
        public HykbAdInterstitial(string posId)
        {
            this.posId = posId;
            //插屏广告监听类
            HykbInterstitialAdListener interactionAdListener = new HykbInterstitialAdListener();
            //从hykb SDK中获取HykbAdUnionInterstitial实例
            interstitialAd = new AndroidJavaObject("com.ad3839.adunion.HykbAdUnionInterstitial", HykbContext.GetInstance().GetActivity(), posId, interactionAdListener);
        }

        /// <summary>
        /// 显示插屏
        /// </summary>
        public void show()
        {
            // Showing happens on the Android UI thread; show() returns before the runnable runs,
            // so nothing here reports whether the ad appeared.
            HykbContext.GetInstance().RunOnUIThread(new AndroidJavaRunnable(delegate ()
            {
                //判断是否准备好
                bool isReady = interstitialAd.Call<bool>("isReady");
                if (interstitialAd != null && isReady)
                {
                    interstitialAd.Call("show");
                }
                else
                {
                    Debug.Log("请先初始化广告");
                }
            }));
        }

        #region 广告响应回调类 HykbInterstitialAdListener
        class HykbInterstitialAdListener : AndroidJavaProxy
        {
            public HykbInterstitialAdListener() : base("com.ad3839.adunion.listener.HykbInterstitialAdListener") { }

            void onInterstitialLoaded()
            {
                Debug.Log("interstitial load");
            }


            void onInterstitialClosed()
            {
                Debug.Log("interstitial dismissed");
            }

            /// <summary>
            /// The SDK's failure text is both logged and shown as a toast; ToastUtils posts its
            /// work to the UI thread, so it can be called from this callback.
            /// </summary>
            void onInterstitialLoadFailed(string message)
            {
                Debug.Log("interstitial onInterstitialLoadFailed" + message);
                ToastUtils.showToast(message);
            }

            void onInterstitialClicked()
            {
                Debug.Log("interstitial clicked");
            }
        }
        #endregion
    }
}
