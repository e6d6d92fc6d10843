/*
 * Shows a short Android toast with the given text, and posts that work to the UI thread so callers
 * such as the ad listeners need not be on it.
 */
using UnityEngine;

namespace HykbAd
{
    public class ToastUtils
    {
        public static void showToast(string text)
        {
            HykbContext.GetInstance().RunOnUIThread(new AndroidJavaRunnable(
                delegate ()
                {
                    AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
                    // LENGTH_SHORT is read from the Toast class, not written as a number.
                    int value = toast.GetStatic<int>("LENGTH_SHORT");
                    toast.CallStatic<AndroidJavaObject>("makeText", HykbContext.GetInstance().GetActivity(), text, value).Call("show");

                }));
        }
    }
}
