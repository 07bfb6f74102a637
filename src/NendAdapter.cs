/*
 * Sets up a nend native ad component one frame after start and turns on auto reload. Reloading
 * stops while the app is paused and resumes, with a fresh load, when it returns. The ad is
 * rendered into the view when loading finishes.
 */
using UnityEngine;
using NendUnityPlugin.AD;
using NendUnityPlugin.AD.Native;
using NendUnityPlugin.Common;
using System.Collections;
/// <summary> nendSDK AdCallBackを受け取って Debug.logに出すサンプルクラス</summary>
public class NendAdapter : MonoBehaviour{
    //ネイティブ広告の自動更新間隔
    private const double RELOAD_INTERVAL = 30000;
	public NendAdNativeView nativeAdView;
    private NendAdNative nativeAd;
    void Start () {
        StartCoroutine("InitializeNendAd");
    }

    private IEnumerator InitializeNendAd(){
        // Initialization waits for the end of the first frame before fetching the NendAdNative
        // component.
        yield return new WaitForEndOfFrame();
		NendAdLogger.LogLevel = NendAdLogger.NendAdLogLevel.Warn;
		//NendAdNativeオブジェクトを型指定で取得
		this.nativeAd = this.gameObject.GetComponent<NendAdNative>();
		//ネイティブ広告の自動更新を設定(* UnityEditor上では機能しません)
		this.nativeAd.EnableAutoReload(NendAdapter.RELOAD_INTERVAL);

        Debug.Log("nend Start");
	}

	void Update () {
	}

	void OnApplicationPause(bool pauseStatus) {
		//初期化前は無視
		if (this.nativeAd == null) {
			return;
		}
		if (pauseStatus) {
			//Pause中は自動更新を停止
			nativeAd.DisableAutoReload();
		} else {
			//Resume時に広告表示と自動更新を有効化
			this.nativeAd.LoadAd(this.nativeAdView.ViewTag);
			this.nativeAd.EnableAutoReload(RELOAD_INTERVAL);
		}
	}

    //ロード完了時コールバック
    public void OnLoaded(){
		nativeAdView.RenderAd ();
        Debug.Log("nendロード完了");
    }

    //ロード失敗時コールバック
    public void OnFailed(){
        Debug.Log("nendロード失敗");
    }
}
