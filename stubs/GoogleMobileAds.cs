// Stand-in for the mobile ads SDK (GoogleMobileAds.Api): no network and no ad to see. A load succeeds at once,
// unless the ad was destroyed; showing a loaded ad counts it and closes it at once.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        public static int shown;   // host: ads shown so far
        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed, OnAdFailedToLoad;
        bool loaded, destroyed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            loaded = !destroyed;
            (loaded ? OnAdLoaded : OnAdFailedToLoad)?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            shown++;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => destroyed = true;
    }
}
