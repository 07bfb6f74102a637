/*
 * Shows the baba container after a delay once rewards are permitted, and hides it when a letter is
 * unsealed or a video ad begins. The running coroutine is kept so that either event can cancel a
 * reveal that has not happened yet.
 */
using UnityEngine;
using System.Collections;
using Mirror.Handlers;

public class AdviserBabaManager:MonoBehaviour, IEnvelopeHandler, IRewardedInterstitialHandler
{
    [SerializeField]
    private float marginSeconds;

    [SerializeField]
    private GameObject babaContainer;
    
    private Coroutine coroutine;

    void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (!GlobalConditions.RewardPermitted) return;

        if (Debug.isDebugBuild)
        {
            // In debug builds the delay is clamped to between 0 and 1 second, so 5 becomes 1.
            marginSeconds = Mathf.Clamp01(marginSeconds);
        }
        coroutine = StartCoroutine("DisplayBaba");
    }

    private IEnumerator DisplayBaba()
    {
        yield return new WaitForSeconds(marginSeconds);
        babaContainer.SetActive(true);
    }

    public void OnUnsealed()
    {
        // 手紙が開封されたらばばはもういない
        if(coroutine != null) StopCoroutine(coroutine);

        babaContainer.SetActive(false);
    }
    
    /**
     * 動画広告が始まったらバーバーを非表示にする
     */
    public void OnVideoBegan()
    {
        OnUnsealed();
    }

    public void OnVideoStopped()
    {
    }

}
