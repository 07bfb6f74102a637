// Stand-in for the AppLovin rewarded video plugin, an ad service that is not on these machines:
// a load makes an ad ready, a show plays it to its end; events reach the listener object by
// SendMessage("onAppLovinEventReceived", EVENT).
using UnityEngine;

public static class AppLovin
{
	static string listener;
	static bool ready;

	public static void InitializeSdk() { }
	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }
	public static bool IsIncentInterstitialReady() { return ready; }

	public static void LoadRewardedInterstitial()
	{
		Debug.Log("ad: rewarded video loaded");
		ready = true;
		Send("LOADEDREWARDED");
	}

	public static void ShowRewardedInterstitial()
	{
		ready = false;
		Debug.Log("ad: rewarded video playing");
		Send("VIDEOBEGAN");
		Debug.Log("ad: rewarded video watched to its end");
		Send("VIDEOSTOPPED");
	}

	static void Send(string ev)
	{
		var target = GameObject.Find(listener);
		if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
	}
}
