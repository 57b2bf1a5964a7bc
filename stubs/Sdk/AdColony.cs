// Plain stand-in for the AdColony ad service, which can't be had here: requests load an ad of the
// zone (or, for a zone left unfilled, fail) on the next frame and showing it opens and, on the next
// frame, closes it, through the callbacks that the scripts hook.
using System;
using UnityStandIn;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationPortrait, AdColonyOrientationLandscape, AdColonyOrientationAll }

    public class AppOptions
    {
        public string UserId { get; set; }
        public bool GdprRequired { get; set; }
        public string GdprConsentString { get; set; }
        public AdOrientationType AdOrientation { get; set; }
    }

    public class AdOptions { }

    public class InterstitialAd
    {
        public string ZoneId { get; internal set; }
        internal bool rewarded;
        internal bool expired;
    }

    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;
        public static event Action<string, bool, string, int> OnRewardGranted;

        /// <summary>Zones set by Configure; requests for other zones load nothing.</summary>
        public static string[] zones = new string[0];

        /// <summary>Zones the host leaves without an ad to give: their requests fail.</summary>
        public static string[] unfilled = new string[0];

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            zones = zoneIds ?? new string[0];
        }

        /// <summary>
        /// Loads an ad of the zone on the next frame. A request with AdOptions asks for a rewarded
        /// view, whose reward is granted when it is watched.
        /// </summary>
        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (Array.IndexOf(zones, zoneId) < 0)
            {
                return;
            }
            if (Array.IndexOf(unfilled, zoneId) >= 0)
            {
                Host.RunNextFrame(() => OnRequestInterstitialFailedWithZone?.Invoke(zoneId));
                return;
            }
            InterstitialAd ad = new InterstitialAd { ZoneId = zoneId, rewarded = adOptions != null };
            Host.RunNextFrame(() => OnRequestInterstitial?.Invoke(ad));
        }

        /// <summary>An ad is shown once: it opens now and closes on the next frame.</summary>
        public static void ShowAd(InterstitialAd ad)
        {
            if (ad.expired)
            {
                return;
            }
            ad.expired = true;
            OnOpened?.Invoke(ad);
            Host.RunNextFrame(() =>
            {
                if (ad.rewarded)
                {
                    OnRewardGranted?.Invoke(ad.ZoneId, true, "reward", 1);
                }
                OnClosed?.Invoke(ad);
            });
        }

        /// <summary>The host lets a loaded ad expire, as the service does after a while.</summary>
        public static void Expire(InterstitialAd ad)
        {
            ad.expired = true;
            OnExpiring?.Invoke(ad);
        }
    }
}
