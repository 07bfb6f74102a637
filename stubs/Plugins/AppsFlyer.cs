// Stand-in for the AppsFlyer analytics plugin, a service that is not on these machines: prints
// what it is given.
using UnityEngine;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key) { Debug.Log("ad: appsflyer key " + key); }
	public static void setAppID(string appId) { Debug.Log("ad: appsflyer app id " + appId); }
}
