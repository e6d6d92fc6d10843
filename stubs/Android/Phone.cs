// Stand-ins for the Android classes the scripts reach through AndroidJavaObject/AndroidJavaClass:
// the phone's activity, its package manager (nothing is installed), layouts and toasts. Namespaces
// are the Java packages, so the bridge finds each class by its Java name.
using System;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static android.app.Activity currentActivity = new android.app.Activity();
    }
}

namespace android.app
{
    public class Activity
    {
        readonly android.widget.FrameLayout content = new android.widget.FrameLayout(null);

        public android.content.pm.PackageManager getPackageManager() => new android.content.pm.PackageManager();

        /// <summary>The game's thread is the only thread here: the runnable runs at once.</summary>
        public void runOnUiThread(AndroidJavaRunnable runnable) => runnable();

        public android.widget.FrameLayout findViewById(int id) => content;
    }
}

namespace android.content.pm
{
    public class PackageManager
    {
        public object getPackageInfo(string packageName, int flags) =>
            throw new Exception("android.content.pm.PackageManager$NameNotFoundException: " + packageName);
    }
}

namespace android.widget
{
    public class FrameLayout
    {
        public readonly System.Collections.Generic.List<FrameLayout> children = new System.Collections.Generic.List<FrameLayout>();
        public FrameLayout(android.app.Activity context) { }
        public void addView(FrameLayout view) => children.Add(view);
        public void removeView(FrameLayout view) => children.Remove(view);
    }

    public class Toast
    {
        public static int LENGTH_SHORT = 0;
        readonly string text;
        Toast(string text) { this.text = text; }
        public static Toast makeText(android.app.Activity context, string text, int duration) => new Toast(text);
        public void show() => Engine.Print("Toast: " + text);
    }
}
