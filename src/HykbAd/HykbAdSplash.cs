/*
 * Shows a splash ad over the game. The constructor adds an empty FrameLayout to the activity's
 * root layout and asks HykbAdUnionSplash to load the ad into it. The listener keeps both views.
 * When the ad is dismissed, fails to load or is clicked, the listener removes the container from
 * the root on the UI thread, which uncovers the game again.
 */
using UnityEngine;
namespace HykbAd
{

    public class HykbAdSplash
    {
        private string posId;
        public HykbAdSplash(string posId)
        {
            this.posId = posId;
            AndroidJavaObject splashContainer = new AndroidJavaObject("android.widget.FrameLayout", HykbContext.GetInstance().GetActivity());
            HykbContext.GetInstance().GetRootLayout().Call("addView", splashContainer);
            //开屏广告监听类
            HykbSplashAdListener hykbSplashAdListener = new HykbSplashAdListener(HykbContext.GetInstance().GetRootLayout(), splashContainer);
            // The SDK object is created only to start loading and no reference to it is kept; from
            // here on, only the listener holds the container.
            new AndroidJavaObject("com.ad3839.adunion.HykbAdUnionSplash").Call("loadSplashAd", HykbContext.GetInstance().GetActivity(), splashContainer, posId, hykbSplashAdListener);
        }

        #region 广告响应回调类 HykbSplashAdListener
        class HykbSplashAdListener: AndroidJavaProxy
        {
            AndroidJavaObject parentContainer;
            AndroidJavaObject splashContainer;

            public HykbSplashAdListener(AndroidJavaObject parentContainer, AndroidJavaObject splashContainer) : base("com.ad3839.adunion.listener.HykbSplashAdListener") 
            {
                this.parentContainer = parentContainer;
                this.splashContainer = splashContainer;
            }

            void onSplashExposure()
            {
                Debug.Log("splash show");
                ToastUtils.showToast("splash show");
            }

            void onSplashDismissed()
            {
                //广告关闭的回调
                Debug.Log("splash clo loaded");
                HykbContext.GetInstance().RunOnUIThread(new AndroidJavaRunnable(delegate ()
                {
                    // Removing the view is a UI change, so it is posted to the UI thread;
                    // dismissal, load failure and click all end the same way.
                    parentContainer.Call("removeView", splashContainer);
                }));
            }

            void onSplashLoadFailed(string message)
            {
                //广告加载失败的回调
                HykbContext.GetInstance().RunOnUIThread(new AndroidJavaRunnable(delegate ()
                {
                    parentContainer.Call("removeView", splashContainer);
                }));
                Debug.Log("splash onSplashLoadFailed" + message);
            }

            void onSplashClicked()
            {
                HykbContext.GetInstance().RunOnUIThread(new AndroidJavaRunnable(delegate ()
                {
                    parentContainer.Call("removeView", splashContainer);
                }));
            }
        }
        #endregion
    }
}
