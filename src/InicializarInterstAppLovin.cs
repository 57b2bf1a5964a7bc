/*
 * Configures AppLovin at scene start: sets the key and consent before initializing, registers a
 * named listener, then preloads one interstitial and one rewarded interstitial.
 */
using GreenPepperFreedom.ADSDK;
using UnityEngine;

public class InicializarInterstAppLovin : MonoBehaviour
{
	private void Start()
	{
		AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
		AppLovin.SetHasUserConsent("false");
		AppLovin.InitializeSdk();
		AppLovin.SetUnityAdListener("ApplovinListener");
		AppLovin.PreloadInterstitial(null);
		AppLovin.LoadRewardedInterstitial(null);
	}

	public static bool cambiadoEstadoApplovin;

	public static int estadoRewarded;

	public static int estadoIntApp;
}
