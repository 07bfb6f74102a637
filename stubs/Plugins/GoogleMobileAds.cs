// Stand-in for the Google Mobile Ads (AdMob) plugin, an ad service that is not on these machines:
// a banner request prints what it asks for.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		readonly string label;
		AdSize(string label) { this.label = label; }
		public static readonly AdSize Banner = new AdSize("BANNER 320x50");
		public override string ToString() { return label; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdSize size;
		readonly AdPosition position;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.size = size;
			this.position = position;
		}

		public void LoadAd(AdRequest request) { Debug.Log("ad: banner " + adUnitId + " " + size + " " + position); }
	}

	public class AdFailedToLoadEventArgs : EventArgs { }
	public class CustomNativeEventArgs : EventArgs { }
}
