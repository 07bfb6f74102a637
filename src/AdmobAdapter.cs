/*
 * Requests one bottom-anchored AdMob banner when the component first starts, and reports the
 * standard banner's pixel height through Android Java calls.
 */
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;


public class AdmobAdapter : MonoBehaviour {
    /// <summary>
    /// Static, so it stays set across instances and scene loads, and Start requests the banner at
    /// most once per run.
    /// </summary>
    private static bool isBannerRequested = false;

    void Start () {
        //초기 구동시에 예외처리
        if (!isBannerRequested)
            RequestBanner();
    }

    void RequestBanner() {
        //배너 광고 요청
        isBannerRequested = true;
        Debug.Log("in RequestBanner Admob");

        //배너 광고 ID를 가져옴
        string adid = GameDef.Instance.AD_ADMOB_BANNER_ID;

        AdSize adsize = AdSize.Banner;
        BannerView banner = new BannerView(adid, adsize, AdPosition.Bottom);
        // The test-device entry is added to every request this code builds.
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("TEST_DEVICE_ID")
            .Build();

        banner.LoadAd(request);
    }

    /// <summary>
    /// Reads the height of Android's AdSize.BANNER in pixels for the current activity, so it needs
    /// an Android player.
    /// </summary>
    public static int GetHeight() {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaClass adsize = new AndroidJavaClass("com.google.android.gms.ads.AdSize"))
        using (AndroidJavaObject banner = adsize.GetStatic<AndroidJavaObject>("BANNER"))
        return banner.Call<int>("getHeightInPixels", activity);
    }
}
