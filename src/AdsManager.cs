/*
 * Shows interstitial and rewarded video ads, trying a Google Mobile Ads interstitial first and
 * falling back to Unity Ads. Awake sets the static instance and creates an interstitial, and Start
 * initializes Unity Ads and requests an interstitial. The interstitial's event handlers only
 * record an AdResult, and Update acts on it later in the frame loop by running the stored closed
 * callback and requesting a fresh interstitial. CanShowAd limits how often ads appear, using a
 * per-call counter, a minimum real-time gap and the player's ads-removed flag.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using System;

public class AdsManager : MonoBehaviour
{
		/// <summary>
		/// Awake assigns this component in both branches, so the most recently woken AdsManager is
		/// the one callers reach.
		/// </summary>
		public static AdsManager instance;
	
		[Header("Ad Ids")]
		public string iosUnityAdUnitId;
		public string androidUnityAdUnitId;
		public string iosAdMobId;
		public string androidAdMobId;
		public string iosAdMobRewardedId;
		public string androidAdMobRewardedId;
	
		public string defaultZone = "defaultZone";
		public string rewardedZone = "rewardedVideoZone";
	
		/// <summary>
		/// Replaced by LoadAdmobAd after every close or load failure, so each instance serves at
		/// most one show.
		/// </summary>
		InterstitialAd interstitial;
		/// <summary>
		/// Counts shows granted by CanShowAd, including grants where no ad network had an ad ready.
		/// </summary>
		int numAdsShowed;
		float currentAdInterval;
		float lastAdTime;
	
		public delegate void AdClosed();
	
		public delegate void AdFinished();
	
		AdClosed adClosedDelegate;
		AdFinished rewardedAdFinishedDelegate;
		AdClosed rewardedAdClosedDelegate;
	
		/// <summary>
		/// Written by the interstitial event handlers, then read and set back to None by Update.
		/// </summary>
		AdResult adResult;

		private enum AdResult
		{
				None,
				AdClosed,
				AdFailedToLoad,
				RewardedAdFailedToLoad,
				RewardedAdClosed,
		}
	
		[Header("intervals")]
		public int showFirstAdInterval = 1;
		public int showNextAdInterval = 3;
		public float rewardDelay = 1800; //30 Min
		/// <summary>
		/// Seconds of unscaled time that must pass after the last granted show before CanShowAd
		/// grants another.
		/// </summary>
		public float minAdDelay = 102.3f;
	
		private bool rewardedAdFinished = false;

		void Awake()
		{
				if (instance == null)
						instance = this;
				else if (instance != this)
						instance = this;
		
				InitAdmobAd();
		}

		void Start()
		{
				LoadAd();
				LoadAdmobAd();
		}
	
		void InitAdmobAd()
		{
				if (androidAdMobId == null)
						return;

				interstitial = new InterstitialAd(androidAdMobId);

				interstitial.OnAdFailedToLoad += OnAdmobAdFailedToLoad;
				interstitial.OnAdClosed += OnAdmobAdClosed;
		}

		void LoadAd()
		{
				if (androidUnityAdUnitId != null)
						Advertisement.Initialize(androidUnityAdUnitId);
		}
	
		/// <summary>
		/// The old interstitial's handlers are removed before it is destroyed, so the discarded ad
		/// can no longer set adResult.
		/// </summary>
		void LoadAdmobAd()
		{
				if(interstitial != null)
				{
						interstitial.OnAdFailedToLoad -= OnAdmobAdFailedToLoad;
						interstitial.OnAdClosed -= OnAdmobAdClosed;
						interstitial.Destroy();
				}
				
				var request = new AdRequest.Builder().Build();
		
				interstitial = new InterstitialAd(androidAdMobId);
				interstitial.OnAdFailedToLoad += OnAdmobAdFailedToLoad;
				interstitial.OnAdClosed += OnAdmobAdClosed;
		
				interstitial.LoadAd(request);
		}
	
		private void OnAdmobAdClosed(object sender, EventArgs args)
		{
				adResult = AdResult.AdClosed;
		}

		private void OnAdmobAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
				adResult = AdResult.AdFailedToLoad;
		}
	
		void Update()
		{
				// Each recorded result is handled once, because it is reset to None in the same
				// case.
				switch (adResult)
				{
						case AdResult.AdClosed:
								if (adClosedDelegate != null)
								{
										// Cleared after the call so a later close without a new
										// CanShowAd does not run the callback again.
										adClosedDelegate.Invoke();
										adClosedDelegate = null;
								}
				
								LoadAdmobAd();
								adResult = AdResult.None;
				
								break;
				
						// Each failure triggers exactly one new load request.
						case AdResult.AdFailedToLoad:
								LoadAdmobAd();
								adResult = AdResult.None;
								break;
				}
		}
	
		public void CanLoadAd()
		{
		}

		public bool CanShowAd(AdClosed adClosedDelegate)
		{
				// The interval grows on every call, even when ads are removed or the minimum delay
				// blocks the show.
				currentAdInterval += GameParamsProvider.instance.Params.AdsInterval;

				if (PlayerProfile.instance.AdsRemoved)
						return false;
		
				if (Time.unscaledTime - lastAdTime < minAdDelay)
						return false;
		
				// Example with AdsInterval 1 and the default thresholds 1 and 3: the first call
				// after minAdDelay grants a show, then the counter resets to 0 and three more
				// calls are needed before the next one.
				if ((numAdsShowed == 0 && currentAdInterval >= showFirstAdInterval) || (numAdsShowed > 0 && currentAdInterval >= showNextAdInterval))
				{
						// The timers and counter are reset before availability is checked, so a
						// grant with no ready ad still uses up this slot.
						lastAdTime = Time.unscaledTime;
						numAdsShowed += 1;
						currentAdInterval = 0;
				
				
						if (interstitial.IsLoaded())
						{
								// Stored here and run later by Update when the interstitial
								// reports it has closed.
								this.adClosedDelegate = adClosedDelegate;
						
								interstitial.Show();
								return true;
						}
				
						if (Advertisement.IsReady(defaultZone))
						{
								Advertisement.Show(defaultZone);
								adClosedDelegate();
								return true;
						}
				
						return false;
				}
		
				return false;
		}

		public bool ShowRewardedAd(AdFinished adFinishedDelegate, AdClosed adClosedDelegate)
		{
				// When the rewarded zone is not ready, neither callback is invoked and false is
				// returned.
				if (Advertisement.IsReady(rewardedZone))
				{
						var options = new ShowOptions
						{
								resultCallback = result =>
								{
										// Any result other than Finished, such as skipped or
										// failed, goes to the closed callback.
										if (result == ShowResult.Finished)
												adFinishedDelegate.Invoke();
										else
												adClosedDelegate.Invoke();
								}
						};

						Advertisement.Show(rewardedZone, options);
						return true;
				}
		
				return false;
		}

		public bool IsRewardedAdReady()
		{
				return Advertisement.IsReady(rewardedZone);
		}
}
