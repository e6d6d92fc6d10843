/*
 * Wraps the SDK's full-screen video ad for Unity. The constructor builds a vertical
 * HykbAdUnionFullScreen Java object bound to the activity, the placement id and a listener proxy.
 * show() later displays the ad on the Android UI thread if the SDK reports it ready. The listener
 * callbacks only log, except the loaded one, which also shows a toast.
 */
using UnityEngine;

namespace HykbAd
{
    public class HykbAdFullScreen
    {
        private AndroidJavaObject videoAd;

        private string posId;
        public HykbAdFullScreen(string posId)
        {
            this.posId = posId;
            //视频广告监听类
            HykbFullScreenVideoAdListener hykbFullScreenVideoAdListener = new HykbFullScreenVideoAdListener();

            AndroidJavaClass cls_AdUnion = new AndroidJavaClass("com.ad3839.adunion.HykbAdUnionFullScreen");
            // The orientation is read from the SDK class's static VERTICAL field rather than
            // written as a number, so it matches the value the Java constructor expects.
            int VERTICAL = cls_AdUnion.GetStatic<int>("VERTICAL");
            //从hykb SDK中获取HykbAdUnionFullScreen实例
            videoAd = new AndroidJavaObject("com.ad3839.adunion.HykbAdUnionFullScreen", HykbContext.GetInstance().GetActivity(), posId, VERTICAL, hykbFullScreenVideoAdListener);
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void show()
        {
            // Android view work belongs on the UI thread, so both the readiness check and the show
            // call run inside the posted runnable.
            HykbContext.GetInstance().RunOnUIThread(new AndroidJavaRunnable(delegate ()
            {
                bool isReady = videoAd.Call<bool>("isReady");
                if (videoAd != null && isReady)
                {
                    videoAd.Call("show");
                }
                else
                {
                    Debug.Log("请先初始化广告");
                }
            }));
        }

        #region 广告响应回调类 HykbFullScreenVideoAdListener
        /// <summary>
        /// AndroidJavaProxy implements the named Java interface, and Unity routes each Java
        /// callback to the C# method with the same name, so these method names must match the
        /// interface exactly.
        /// </summary>
        class HykbFullScreenVideoAdListener : AndroidJavaProxy
        {
            public HykbFullScreenVideoAdListener() : base("com.ad3839.adunion.listener.HykbFullScreenVideoAdListener") { }

            void onVideoAdLoaded()
            {
                Debug.Log("-onVideoAdLoaded-");
                ToastUtils.showToast("full screen loaded");

             
            }

            void onVideoAdShow()
            {
                Debug.Log("-onVideoAdShow-");
            }

            void onVideoAdFailed(string message)
            {
                Debug.Log("-onVideoAdFailed-");

            }

            void onAdVideoBarClick()
            {
                Debug.Log("-onVideoAdClicked-");
             

            }

            void onVideoAdClosed()
            {
                Debug.Log("-onVideoAdClosed-");
       
            }

            void onVideoAdComplete(bool skip)
            {
                Debug.Log("-onVideoAdComplete- skip = "+skip);
             
            }
        }
        #endregion
    }
}
