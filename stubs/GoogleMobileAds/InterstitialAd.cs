// Stand-in for the Google Mobile Ads (AdMob) SDK's interstitials: a plain, offline stand-in that shows nothing.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	/// <summary>
	/// A load with a null or empty id fails at once; any other id loads. Show on a loaded ad
	/// closes it at once.
	/// </summary>
	public class InterstitialAd
	{
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		private readonly string adUnitId;
		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			if (string.IsNullOrEmpty(adUnitId)) {
				if (OnAdFailedToLoad != null) {
					OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
				}
				return;
			}
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded) {
				return;
			}
			loaded = false;
			if (OnAdClosed != null) {
				OnAdClosed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Releases the ad; it can't be shown afterwards.
		/// </summary>
		public void Destroy()
		{
			loaded = false;
		}
	}
}
