// Stand-in for the AdBuddiz plug-in (AdBuddizBinding, AdBuddizManager): no ad network; once cached, an
// ad always shows and is shut at once, as by a user.
using System;

public class AdBuddizBinding {
    public enum ABLogLevel { Info }
    static bool cached;

    public static void SetLogLevel(ABLogLevel level) { }
    public static void SetAndroidPublisherKey(string publisherKey) { }

    public static void CacheAds() {
        cached = true;
        AdBuddizManager.didCacheAd?.Invoke();
    }

    public static void ShowAd() {
        if (!cached) {
            AdBuddizManager.didFailToShowAd?.Invoke("NO_MORE_AVAILABLE_CAMPAIGNS");
            return;
        }
        AdBuddizManager.didShowAd?.Invoke();
        AdBuddizManager.didHideAd?.Invoke();
    }

    public static void LogNative(string text) { Console.WriteLine(text); }
}

public class AdBuddizManager {
    public static Action<string> didFailToShowAd;
    public static Action didCacheAd, didShowAd, didClick, didHideAd;
}
