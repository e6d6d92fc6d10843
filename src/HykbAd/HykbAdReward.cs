/*
 * Wraps the SDK's rewarded video. The constructor creates a HykbAdUnionVideo bound to the
 * activity, the placement id and a listener proxy, and show() displays it on the Android UI thread
 * when it is ready. On completion the listener grants the reward through ADController, and on
 * failure it shows a hint in the lobby UI; both are posted back to the game thread.
 */
using System.Threading;
using UnityEngine;

namespace HykbAd
{
    public class HykbAdReward
    {
        private AndroidJavaObject videoAd;

        private string posId;
        public HykbAdReward( string posId)
        {
            this.posId = posId;
            //视频广告监听类
            HykbRewardVideoAdListener hykbRewardVideoAdListener = new HykbRewardVideoAdListener();
            //从hykb SDK中获取HykbAdUnionVideo实例
            videoAd = new AndroidJavaObject("com.ad3839.adunion.HykbAdUnionVideo", HykbContext.GetInstance().GetActivity(), posId, hykbRewardVideoAdListener);
        }

        /// <summary>
        /// 显示视频
        /// </summary>
        public void show()
        {
            // show() only posts the request; the reward arrives later through onVideoAdComplete,
            // not as a return value.
            HykbContext.GetInstance().RunOnUIThread(new AndroidJavaRunnable(delegate ()
            {
                //判断是否准备好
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

        #region 广告响应回调类 HykbRewardVideoAdListener
        class HykbRewardVideoAdListener : AndroidJavaProxy
        {
            public HykbRewardVideoAdListener() : base("com.ad3839.adunion.listener.HykbRewardVideoAdListener") { }

            // The SDK calls back on a Java thread; what touches Unity is posted to the game's
            // thread, where this listener is made.
            private SynchronizationContext unityContext = SynchronizationContext.Current;

            void onVideoAdLoaded()
            {
                Debug.Log("-onVideoAdLoaded-");
             
            }

            void onVideoAdShow()
            {
                Debug.Log("-onVideoAdShow-");
            }

            void onVideoAdFailed(string message)
            {
                Debug.Log("-onVideoAdFailed-");
                unityContext.Post(delegate
                {
                    // The hint is shown only if a LabbyManager instance exists; otherwise the
                    // failure is only logged.
                    if (MonoSingleton<LabbyManager>.Instance!=null)
                    {
                        MonoSingleton<LabbyManager>.Instance.labbyUIForm.PopupHint("广告加载失败", Color.white);
                    }
                }, null);

            }

            void onVideoAdClicked()
            {
                Debug.Log("-onVideoAdClicked-");
             

            }

            void onVideoAdClosed()
            {
                Debug.Log("-onVideoAdClosed-");
       
            }

            void onVideoAdComplete()
            {
                Debug.Log("-onVideoAdComplete-");
                // There is no null check on this path, so an ADController instance must exist when
                // a video completes.
                unityContext.Post(delegate { MonoSingleton<ADController>.Instance.SetAward(); }, null);
            }
        }
        #endregion
    }
}
