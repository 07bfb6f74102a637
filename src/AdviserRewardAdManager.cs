/*
 * Plays a rewarded video ad through AppLovin. Prepare initializes the SDK, registers this
 * GameObject by name as the event listener, and preloads a video. Show plays a video that is
 * ready, or flags a pending request. SDK events arrive as strings in onAppLovinEventReceived,
 * which plays a pending video once it loads, mutes background music and notifies
 * IRewardedInterstitialHandler components while the video runs, and shows the error modal if
 * loading fails. A blocking background and the native indicator cover the screen from Show until
 * playback begins or fails.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using Mirror.Handlers;

public class AdviserRewardAdManager : MonoBehaviour
{
    /// <summary>
    /// Show sets this when no video is ready, so the next load event plays the video instead of
    /// only caching it.
    /// </summary>
    private bool isVideoLoading;

    [SerializeField]
    private GameObject _BlockingBackground;

    [SerializeField]
    private GameObject errorModal;

    public SoundManager SoundManager { private get; set; }

    void Awake()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
    }

    void Start()
    {
        HideIndicator();
    }

    // publics

    public void Prepare()
    {
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener(gameObject.name);

        if (!AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.LoadRewardedInterstitial();
        }
    }

    public void Show()
    {
        ShowIndicator();

        if (AppLovin.IsIncentInterstitialReady()) {
            AppLovin.ShowRewardedInterstitial();
        }
        else {
            Debug.Log("will LOADEDREWARD");
            isVideoLoading = true;
        }
    }

    // Applovin

    private void onAppLovinEventReceived(string ev)
    {
        // Events are matched by substring and the first match wins. SoundManager must be assigned
        // before VIDEOBEGAN or VIDEOSTOPPED arrives.
        if (ev.Contains("LOADEDREWARDED")) {
            if (isVideoLoading) {
                Debug.Log("LOADEDREWARD");
                isVideoLoading = false;
                AppLovin.ShowRewardedInterstitial();
            }
        }
        else if (ev.Contains("VIDEOBEGAN")) {
            GlobalConditions.LastRewardedAt = System.DateTime.Now;
            HideIndicator();
            SoundManager.MuteBGM();

            ExecuteEvents.Execute<IRewardedInterstitialHandler>(gameObject, null, (target, info) => {
                target.OnVideoBegan();
            });
        }
        else if (ev.Contains("VIDEOSTOPPED")) {
            SoundManager.UnmuteBGM();

            ExecuteEvents.Execute<IRewardedInterstitialHandler>(gameObject, null, (target, info) => {
                target.OnVideoStopped();
            });
        }
        else if (ev.Contains("LOADREWARDEDFAILED")) {
            isVideoLoading = false;
            HideIndicator();
            errorModal.SetActive(true);
        }
    }

    // private

    private void ShowIndicator()
    {
        _BlockingBackground.SetActive(true);
        StartCoroutine(StartActivityIndicator());
    }

    private IEnumerator StartActivityIndicator()
    {
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0f);
    }

    private void HideIndicator()
    {
        Handheld.StopActivityIndicator();
        _BlockingBackground.SetActive(false);
    }
}
