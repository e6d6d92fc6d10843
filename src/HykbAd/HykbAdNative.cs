/*
 * Wraps one native ad slot. The constructor builds the Java ad object from HykbContext's activity,
 * the slot id and a proxy listener. The proxy's two callbacks log the outcome and show a toast
 * when an ad loads.
 */
using UnityEngine;

namespace HykbAd
{
    /// <summary>
    /// One native ad slot; the SDK starts loading when the Java object is built.
    /// </summary>
    public class HykbAdNative
    {
        private AndroidJavaObject nativeAd;
        private string posId;

        public HykbAdNative(string posId)
        {
            this.posId = posId;
            //原生广告监听类
            HykbNativeAdListener hykbNativeAdListener = new HykbNativeAdListener();
            // The listener is an AndroidJavaProxy, so the SDK calls onNativeAdLoaded and
            // onNativeAdLoadFailed by name, and renaming them stops the callbacks.
            nativeAd = new AndroidJavaObject("com.ad3839.adunion.HykbAdUnionNative", HykbContext.GetInstance().GetActivity(), posId, hykbNativeAdListener);
        }

        #region 广告响应回调类 HykbNativeAdListener
        class HykbNativeAdListener : AndroidJavaProxy
        {
            public HykbNativeAdListener() : base("com.ad3839.adunion.listener.HykbNativeAdListener") { }

            void onNativeAdLoaded()
            {
                Debug.Log("native loaded");
                ToastUtils.showToast("native loaded");
            }

            void onNativeAdLoadFailed(string message)
            {
                Debug.Log("native onNativeAdLoadFailed" + message);
            }
        }
        #endregion
    }
}
