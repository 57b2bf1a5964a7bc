// Plain stand-in for the AppLovin ad service, which can't be had here: it keeps what the scripts
// set and preloads ads once the SDK is initialised with a key.
public static class AppLovin
{
    public static string sdkKey;
    public static string hasUserConsent;
    public static bool initialized;
    public static string listenerName;
    public static bool interstitialLoaded;
    public static bool rewardedLoaded;

    public static void SetSdkKey(string key) { sdkKey = key; }

    public static void SetHasUserConsent(string consent) { hasUserConsent = consent; }

    public static void InitializeSdk() { initialized = !string.IsNullOrEmpty(sdkKey); }

    public static void SetUnityAdListener(string gameObjectToNotify) { listenerName = gameObjectToNotify; }

    /// <summary>A null zone is the default zone.</summary>
    public static void PreloadInterstitial(string zoneId) { interstitialLoaded = initialized; }

    public static void LoadRewardedInterstitial(string zoneId) { rewardedLoaded = initialized; }
}
