// Stand-in for the nend native ad plugin, an ad service that is not on these machines: a load
// (also each one of auto reload) calls AdLoaded; rendering prints that the ad is shown.
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace NendUnityPlugin.AD.Native
{
	public interface INativeAd { }

	public class NendAdNative : MonoBehaviour
	{
		public UnityEvent AdLoaded = new UnityEvent();
		Coroutine reload;

		public void LoadAd(int tag)
		{
			Debug.Log("ad: native ad loaded");
			AdLoaded.Invoke();
		}

		public void EnableAutoReload(double interval)
		{
			DisableAutoReload();
			reload = StartCoroutine(Reload((float)(interval / 1000)));
		}

		public void DisableAutoReload() { StopCoroutine(reload); }

		IEnumerator Reload(float seconds)
		{
			while (true) {
				LoadAd(0);
				yield return new WaitForSeconds(seconds);
			}
		}
	}

	public class NendAdNativeView : MonoBehaviour
	{
		public int ViewTag;
		public void RenderAd() { Debug.Log("ad: native ad shown"); }
	}
}

namespace NendUnityPlugin.Common
{
	public static class NendAdLogger
	{
		public enum NendAdLogLevel { Warn }
		public static NendAdLogLevel LogLevel { get; set; }
	}
}
