// Plain stand-in for the GreenPepperFreedom EasyGoogleMobileAds plugin (Google's ad service), which
// can't be had here: preparing an interstitial loads it on the next frame and reports through the
// delegates that the scripts set; an empty unit id fails to load.
using System;
using UnityStandIn;

namespace GreenPepperFreedom.ADSDK
{
    public static class EasyGoogleMobileAds
    {
        private static readonly InterstitialManager manager = new InterstitialManager();

        public static InterstitialManager GetInterstitialManager() { return manager; }
    }

    public class InterstitialManager
    {
        private readonly InterstitialAd interstitial = new InterstitialAd();

        public bool testMode;
        public string[] testDevices;

        public void SetTestDevices(bool testMode, string[] deviceIds) { this.testMode = testMode; testDevices = deviceIds; }

        public InterstitialAd GetInterstitial() { return interstitial; }

        public void PrepareInterstitial(string adUnitId)
        {
            Host.RunNextFrame(() =>
            {
                if (string.IsNullOrEmpty(adUnitId))
                {
                    interstitial.OnAdFailedToLoad?.Invoke("No ad unit id");
                }
                else
                {
                    interstitial.loaded = true;
                    interstitial.OnAdLoaded?.Invoke();
                }
            });
        }
    }

    public class InterstitialAd
    {
        public Action OnAdLoaded;
        public Action OnAdClosed;
        public Action<string> OnAdFailedToLoad;
        public bool loaded;

        /// <summary>The host shows the loaded ad; the viewer closes it.</summary>
        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                OnAdClosed?.Invoke();
            }
        }
    }
}
