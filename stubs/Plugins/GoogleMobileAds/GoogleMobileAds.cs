// Stand-in for the Google Mobile Ads plug-in (an ad service, not here): its interstitial never loads, it raises its
// failed-to-load event.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

	public class AdRequest
	{
		public bool childDirected;
		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder TagForChildDirectedTreatment(bool tag) { request.childDirected = tag; return this; }
			public AdRequest Build() { return request; }
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdLeavingApplication, OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request)
		{
			if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad service here" });
		}
		public bool IsLoaded() { return false; }
		public void Show() { }
		public void Destroy() { }
	}
}
