// Stand-in for the ad SDK (com.ad3839.adunion): no real ads and no network. Every slot loads at once
// and reports it to its listener; show plays straight through. Fail reports a failed reward video
// to the live listeners, for a test to call.
using System.Collections.Generic;
using UnityEngine;

namespace com.ad3839.adunion
{
    public class HykbAdUnionSDK
    {
        public static void init(android.app.Activity activity, string appId, AndroidJavaProxy listener) => listener.Invoke("onSucceed", new object[0]);
    }

    public abstract class AdSlot
    {
        protected readonly AndroidJavaProxy listener;
        protected readonly string posId;

        protected AdSlot(string posId, AndroidJavaProxy listener, string loaded)
        {
            this.posId = posId;
            this.listener = listener;
            Tell(loaded);
        }

        protected void Tell(string callback, params object[] args) => listener.Invoke(callback, args);
        public bool isReady() => true;

        protected void Play(string kind, params string[] callbacks)
        {
            Engine.Print("Ad: " + kind + " " + posId + " shown");
            foreach (string callback in callbacks) Tell(callback, callback == "onVideoAdComplete" && this is HykbAdUnionFullScreen ? new object[] { false } : new object[0]);
        }
    }

    public class HykbAdUnionVideo : AdSlot
    {
        static readonly List<HykbAdUnionVideo> live = new List<HykbAdUnionVideo>();

        public HykbAdUnionVideo(android.app.Activity activity, string posId, AndroidJavaProxy listener) : base(posId, listener, "onVideoAdLoaded") { live.Add(this); }
        public void show() => Play("reward video", "onVideoAdShow", "onVideoAdComplete", "onVideoAdClosed");

        public static void Fail(string message)
        {
            foreach (HykbAdUnionVideo video in live.ToArray()) video.Tell("onVideoAdFailed", message);
        }
    }

    public class HykbAdUnionInterstitial : AdSlot
    {
        public HykbAdUnionInterstitial(android.app.Activity activity, string posId, AndroidJavaProxy listener) : base(posId, listener, "onInterstitialLoaded") { }
        public void show() => Play("interstitial", "onInterstitialClosed");
    }

    public class HykbAdUnionFullScreen : AdSlot
    {
        public static int VERTICAL = 1;
        public HykbAdUnionFullScreen(android.app.Activity activity, string posId, int orientation, AndroidJavaProxy listener) : base(posId, listener, "onVideoAdLoaded") { }
        public void show() => Play("full screen video", "onVideoAdShow", "onVideoAdComplete", "onVideoAdClosed");
    }

    public class HykbAdUnionNative : AdSlot
    {
        public HykbAdUnionNative(android.app.Activity activity, string posId, AndroidJavaProxy listener) : base(posId, listener, "onNativeAdLoaded") { }
    }

    public class HykbAdUnionSplash
    {
        public void loadSplashAd(android.app.Activity activity, android.widget.FrameLayout container, string posId, AndroidJavaProxy listener)
        {
            Engine.Print("Ad: splash " + posId + " shown");
            listener.Invoke("onSplashExposure", new object[0]);
            listener.Invoke("onSplashDismissed", new object[0]);
        }
    }
}
