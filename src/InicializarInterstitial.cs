/*
 * Prepares an AdMob interstitial at scene start and reports its state through static fields. Test
 * devices are set before the ad is prepared. The loaded, closed and failed-to-load callbacks each
 * raise a change flag and record a status code for other code to poll.
 */
using GreenPepperFreedom.ADSDK;
using UnityEngine;

public class InicializarInterstitial : MonoBehaviour
{
	private void Start()
	{
		// Static state outlives this component, so it is cleared before a new ad is requested.
		InicializarInterstitial.InterstitialLoaded = false;
		string[] deviceIds = new string[]
		{
			"TEST_DEVICE_ID_1",
			"TEST_DEVICE_ID_2",
			"TEST_DEVICE_ID_3",
			"TEST_DEVICE_ID_4",
			"TEST_DEVICE_ID_5",
			"TEST_DEVICE_ID_1",
			"TEST_DEVICE_ID_6",
			"TEST_DEVICE_ID_7"
		};
		EasyGoogleMobileAds.GetInterstitialManager().SetTestDevices(true, deviceIds);
		EasyGoogleMobileAds.GetInterstitialManager().PrepareInterstitial("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		// Status codes: 1 loaded, 2 closed, 3 failed to load. The failure message is not kept.
		EasyGoogleMobileAds.GetInterstitialManager().GetInterstitial().OnAdLoaded = delegate()
		{
			InicializarInterstitial.cambiadoEstadoIntAdmob = true;
			InicializarInterstitial.estadoInterstitialAdmob = 1;
			InicializarInterstitial.InterstitialLoaded = true;
		};
		EasyGoogleMobileAds.GetInterstitialManager().GetInterstitial().OnAdClosed = delegate()
		{
			InicializarInterstitial.cambiadoEstadoIntAdmob = true;
			InicializarInterstitial.estadoInterstitialAdmob = 2;
			InicializarInterstitial.InterstitialLoaded = false;
		};
		EasyGoogleMobileAds.GetInterstitialManager().GetInterstitial().OnAdFailedToLoad = delegate(string mensaje)
		{
			InicializarInterstitial.cambiadoEstadoIntAdmob = true;
			InicializarInterstitial.estadoInterstitialAdmob = 3;
			InicializarInterstitial.InterstitialLoaded = false;
		};
	}

	public static bool cambiadoEstadoIntAdmob;

	public static int estadoInterstitialAdmob;

	public static bool InterstitialLoaded;
}
