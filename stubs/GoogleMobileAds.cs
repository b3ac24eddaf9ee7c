// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad network; every request made
// online fills, one made offline fails at the frame's end, and a shown interstitial is shut at once, as
// by a user.
using System;

namespace GoogleMobileAds.Api {
    public enum AdSize { Banner }
    public enum AdPosition { Bottom }
    public enum Gender { Male }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

    public class AdRequest {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder {
            public Builder AddTestDevice(string deviceId) { return this; }
            public Builder AddKeyword(string keyword) { return this; }
            public Builder SetGender(Gender gender) { return this; }
            public Builder SetBirthday(DateTime birthday) { return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Ad {
        protected bool loaded;
        public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        public void LoadAd(AdRequest request) {
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable) {
                UnityEngine.Engine.Later(0, () => AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Network Error" }));
                return;
            }
            loaded = true;
            // AdLoaded fires at once, inside LoadAd, whereas the real plug-in loads over the
            // network and reports later.
            AdLoaded?.Invoke(this, EventArgs.Empty);
        }

        protected void Shown() {
            AdOpened?.Invoke(this, EventArgs.Empty);
            loaded = false;
            AdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { loaded = false; }
    }

    public class BannerView : Ad {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
    }

    public class InterstitialAd : Ad {
        public InterstitialAd(string adUnitId) { }
        public bool IsLoaded() { return loaded; }
        public void Show() { if (loaded) Shown(); }
    }
}
