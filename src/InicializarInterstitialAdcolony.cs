/*
 * Loads and shows AdColony interstitial and rewarded ads through one shared set of SDK callbacks.
 * The load and expiry callbacks tell the two kinds apart by the ad's zone: zoneId1 is the
 * interstitial zone and zoneId2 the rewarded zone. Start configures the SDK, hooks the callbacks,
 * then requests whichever kind the saved network settings select. The callbacks write static state
 * codes and raise the matching cambiado flag so other scripts can poll them, and PlayAdInt and
 * PlayAdRew show the cached ads. The static opcion value (1 interstitial, 2 rewarded) is set just
 * before every request or show, and the open and close callbacks assume the most recent call still
 * owns it.
 * OnDestroy unhooks the callbacks, so a scene loaded again does not leave its old handlers behind.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InicializarInterstitialAdcolony : MonoBehaviour
{
    /// <summary>
    /// Interstitial state code written by the callbacks: 1 after a load, 2 after a close, 3 after
    /// expiry.
    /// </summary>
    public static int estadoInterstitial;

    /// <summary>
    /// Set to true whenever estadoInterstitial changes; this class never clears it.
    /// </summary>
    public static bool cambiadoEstadoAdcolony;

    /// <summary>
    /// Rewarded state code: 1 after a load, 2 after expiry or a close without reward, 4 after a
    /// close that followed a granted reward.
    /// </summary>
    public static int estadoRewarded;

    public static bool cambiadoEstadoAdcolRew;

    /// <summary>
    /// True while a loaded interstitial is cached in _ad and not yet opened, expired or closed.
    /// </summary>
    public static bool IsAdAvailable;

    /// <summary>
    /// Same availability flag for the rewarded ad cached in _ad1.
    /// </summary>
    public static bool IsAdAvailable0;

    public string appId = "YOUR_ADCOLONY_APP_ID";

    public string zoneId1 = "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID";

    public string zoneId2 = "YOUR_ADCOLONY_REWARDED_ZONE_ID";

    public Text label1;

    public static AdColony.InterstitialAd _ad;

    public static AdColony.InterstitialAd _ad1;

    /// <summary>
    /// Saved network choices read in Start; only the values 3, 4 and 5 make this script request
    /// ads.
    /// </summary>
    private int network;

    private int rewnetwork;

    /// <summary>
    /// Set by OnRewardGranted and read then reset by the rewarded branch of OnClosed.
    /// </summary>
    private bool granted;

    /// <summary>
    /// 1 or 2, written before each request or show and read by the open and close callbacks to route
    /// them.
    /// </summary>
    public static int opcion;

    /// <summary>
    /// Static and built only once, so every instance subscribes the same delegate object; it reads
    /// the zone ids of the instance that built it.
    /// </summary>
    private static Action<AdColony.InterstitialAd> expiringHandler;

    private static Action<AdColony.InterstitialAd> openedHandler;

    /// <summary>
    /// This instance's own handlers, kept so that OnDestroy can unhook them.
    /// </summary>
    private Action<AdColony.InterstitialAd> requestHandler;

    private Action<string> requestFailedHandler;

    private Action<AdColony.InterstitialAd> closedHandler;

    private Action<string, bool, string, int> rewardHandler;

    private void Start()
    {
        ConfigureAds();
        RegisterForAdsCallbacks();
        granted = false;
        // Both choices default to 0, which matches no branch and requests nothing.
        network = PlayerPrefs.GetInt("network", 0);
        rewnetwork = PlayerPrefs.GetInt("rewnetwork", 0);
        // The interstitial goes first; if a rewarded network is also chosen, its request is
        // chained from the interstitial's load or failed-load callback.
        if (network == 3 || network == 4 || network == 5)
        {
            opcion = 1;
            RequestAdInt();
        }
        else if (rewnetwork == 3 || rewnetwork == 4 || rewnetwork == 5)
        {
            opcion = 2;
            RequestAdRew();
        }
    }

    public void ConfigureAds()
    {
        AdColony.AppOptions options = new AdColony.AppOptions
        {
            UserId = "player1",
            GdprRequired = true,
            GdprConsentString = "0",
            AdOrientation = AdColony.AdOrientationType.AdColonyOrientationLandscape
        };
        string[] zoneIds = new string[2] { zoneId1, zoneId2 };
        AdColony.Ads.Configure(appId, options, zoneIds);
    }

    public void RegisterForAdsCallbacks()
    {
        // One handler receives both zones' ads, so the ad's zone decides which cache and flags it
        // fills.
        requestHandler = delegate(AdColony.InterstitialAd ad)
        {
            if (ad.ZoneId == zoneId1)
            {
                _ad = ad;
                IsAdAvailable = true;
                estadoInterstitial = 1;
                cambiadoEstadoAdcolony = true;
                label1.text = "1";
                // Chaining the rewarded request here makes the two zones load one after another,
                // and it is skipped when a rewarded ad is already held.
                if (rewnetwork == 3 || rewnetwork == 4 || rewnetwork == 5)
                {
                    if (!IsAdAvailable0)
                    {
                        opcion = 2;
                        RequestAdRew();
                    }
                }
            }
            else
            {
                _ad1 = ad;
                IsAdAvailable0 = true;
                label1.text = "1";
                cambiadoEstadoAdcolRew = true;
                estadoRewarded = 1;
            }
        };
        AdColony.Ads.OnRequestInterstitial += requestHandler;
        // An interstitial zone that fills nothing still lets the chained rewarded request go out.
        requestFailedHandler = delegate(string zoneId)
        {
            if (zoneId == zoneId1 && (rewnetwork == 3 || rewnetwork == 4 || rewnetwork == 5) && !IsAdAvailable0)
            {
                RequestAdRew();
            }
        };
        AdColony.Ads.OnRequestInterstitialFailedWithZone += requestFailedHandler;
        if (expiringHandler == null)
        {
            expiringHandler = delegate(AdColony.InterstitialAd ad)
            {
                // Requests the same zone again at once so the expiring ad is replaced.
                AdColony.Ads.RequestInterstitialAd(ad.ZoneId, null);
                if (ad.ZoneId == zoneId1)
                {
                    IsAdAvailable = false;
                    estadoInterstitial = 3;
                    cambiadoEstadoAdcolony = true;
                }
                else
                {
                    IsAdAvailable0 = false;
                    cambiadoEstadoAdcolRew = true;
                    estadoRewarded = 2;
                }
            };
        }
        AdColony.Ads.OnExpiring += expiringHandler;
        if (openedHandler == null)
        {
            openedHandler = delegate
            {
                if (opcion == 1)
                {
                    IsAdAvailable = false;
                }
                else
                {
                    IsAdAvailable0 = false;
                }
            };
        }
        AdColony.Ads.OnOpened += openedHandler;
        // Every close requests a new ad of the same kind, so a cached ad is ready again for the
        // next show.
        closedHandler = delegate
        {
            if (opcion == 1)
            {
                IsAdAvailable = false;
                estadoInterstitial = 2;
                cambiadoEstadoAdcolony = true;
                RequestAdInt();
            }
            else
            {
                IsAdAvailable0 = false;
                cambiadoEstadoAdcolRew = true;
                // A reward granted during this view turns the result into 4 instead of 2; granted
                // is cleared afterwards so the next view starts unrewarded.
                if (granted)
                {
                    estadoRewarded = 4;
                }
                else
                {
                    estadoRewarded = 2;
                }
                RequestAdRew();
                granted = false;
            }
        };
        AdColony.Ads.OnClosed += closedHandler;
        rewardHandler = delegate
        {
            estadoRewarded = 2;
            granted = true;
        };
        AdColony.Ads.OnRewardGranted += rewardHandler;
    }

    private void OnDestroy()
    {
        AdColony.Ads.OnRequestInterstitial -= requestHandler;
        AdColony.Ads.OnRequestInterstitialFailedWithZone -= requestFailedHandler;
        AdColony.Ads.OnExpiring -= expiringHandler;
        AdColony.Ads.OnOpened -= openedHandler;
        AdColony.Ads.OnClosed -= closedHandler;
        AdColony.Ads.OnRewardGranted -= rewardHandler;
    }

    public void RequestAdInt()
    {
        // opcion is set before the request so the load callback files the result as an
        // interstitial.
        opcion = 1;
        AdColony.Ads.RequestInterstitialAd(zoneId1, null);
        // label1 shows 0 while a request is pending and 1 once an ad has arrived.
        label1.text = "0";
    }

    public void RequestAdRew()
    {
        opcion = 2;
        AdColony.AdOptions options = new AdColony.AdOptions();
        AdColony.Ads.RequestInterstitialAd(zoneId2, options);
    }

    public static void PlayAdInt()
    {
        // Does nothing until a load callback has cached an interstitial.
        if (_ad != null)
        {
            opcion = 1;
            AdColony.Ads.ShowAd(_ad);
        }
    }

    public static void PlayAdRew()
    {
        // Does nothing until a rewarded ad has been cached.
        if (_ad1 != null)
        {
            opcion = 2;
            AdColony.Ads.ShowAd(_ad1);
        }
    }
}
