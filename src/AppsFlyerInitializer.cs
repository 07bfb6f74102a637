/*
 * Hands the AppsFlyer SDK its key and app ID from GameDef at Start.
 */
using UnityEngine;

public class AppsFlyerInitializer : MonoBehaviour
{
    void Start()
    {
		AppsFlyer.setAppsFlyerKey(GameDef.Instance.APPS_FLYER_DEV_KEY);
		AppsFlyer.setAppID(GameDef.Instance.APPS_FLYER_APP_ID);
	}
}
