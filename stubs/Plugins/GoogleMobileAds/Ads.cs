// Stand-in for the mobile ads SDK's API types (GoogleMobileAds.Api) that the SDK scripts under src/ don't
// hold: every request loads, an interstitial shows and closes at once, a banner shows and hides.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	// Test devices only matter to a real ad server: every request loads here.
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		// Never raised: a request always loads here.
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (OnAdLoaded != null)
				OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// One load shows once.
		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Debug.Log("Interstitial ad shown: " + adUnitId);
			if (OnAdOpening != null)
				OnAdOpening(this, EventArgs.Empty);
			if (OnAdClosed != null)
				OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
		}
	}

	public class BannerView
	{
		readonly string adUnitId;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		// A loaded banner is on screen, as the SDK shows it.
		public void LoadAd(AdRequest request)
		{
			Show();
		}

		public void Show()
		{
			Debug.Log("Banner ad shown: " + adUnitId);
		}

		public void Hide()
		{
			Debug.Log("Banner ad hidden: " + adUnitId);
		}
	}
}
