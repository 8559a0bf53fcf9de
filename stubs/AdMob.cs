// Stand-in for the AdMob plug-in (Android): shows nothing, records the banner and the interstitials for the host.
public enum AdMobAndroidAd
{
    SMART_BANNER
}

public enum AdMobAdPlacement
{
    TOP_CENTER
}

public static class AdMobAndroid
{
    public static string Banner;          // set by createBanner, e.g. "SMART_BANNER TOP_CENTER"; null = none
    public static int InterstitialsRequested;
    public static int InterstitialsShown;

    static bool _interstitialReady;

    public static void init(string bannerId)
    {
    }

    public static void createBanner(AdMobAndroidAd ad, AdMobAdPlacement placement)
    {
        Banner = ad + " " + placement;
    }

    public static void requestInterstital(string interstitialId)
    {
        InterstitialsRequested++;
        _interstitialReady = true;
    }

    public static bool isInterstitalReady()
    {
        return _interstitialReady;
    }

    public static void displayInterstital()
    {
        if (_interstitialReady)
        {
            InterstitialsShown++;
            _interstitialReady = false;
        }
    }

    // Forgets the banner and the interstitials (for the host and tests; Engine.Reset leaves ads alone).
    public static void Reset()
    {
        Banner = null;
        InterstitialsRequested = 0;
        InterstitialsShown = 0;
        _interstitialReady = false;
    }
}
