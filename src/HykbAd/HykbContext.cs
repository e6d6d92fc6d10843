using UnityEngine;

namespace HykbAd
{
    /// <summary>
    /// The Android side shared by the ad classes: the game's activity, its UI thread and its root
    /// layout.
    /// </summary>
    public class HykbContext
    {
        private static HykbContext instance;

        private AndroidJavaObject activity;

        private HykbContext()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }

        public static HykbContext GetInstance()
        {
            if (instance == null)
            {
                instance = new HykbContext();
            }
            return instance;
        }

        public AndroidJavaObject GetActivity()
        {
            return activity;
        }

        public void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            activity.Call("runOnUiThread", runnable);
        }

        /// <summary>
        /// The activity's content view (android.R.id.content).
        /// </summary>
        public AndroidJavaObject GetRootLayout()
        {
            return activity.Call<AndroidJavaObject>("findViewById", 16908290);
        }
    }
}
