// Stand-in for the AdMob plug-in (GoogleMobileAds.Api), with no network: an ad with a unit id loads
// at once and one without fails; showing a loaded ad prints a line, and an interstitial is used up.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top }

	public enum Gender { Male }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice (string deviceId) { return this; }
			public Builder AddKeyword (string keyword) { return this; }
			public Builder SetGender (Gender gender) { return this; }
			public Builder SetBirthday (DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment (bool tagForChildDirectedTreatment) { return this; }
			public Builder AddExtra (string key, string value) { return this; }
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	/// <summary>
	/// What the banner and the interstitial share: the unit id, loading and the events.
	/// </summary>
	public abstract class Ad
	{
		readonly string kind, adUnitId;
		protected bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		protected Ad (string kind, string adUnitId)
		{
			this.kind = kind;
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			loaded = !string.IsNullOrEmpty (adUnitId);
			if (loaded)
				OnAdLoaded?.Invoke (this, EventArgs.Empty);
			else
				OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
		}

		protected void Open ()
		{
			Console.WriteLine ("AdMob " + kind + " " + adUnitId);
			OnAdOpening?.Invoke (this, EventArgs.Empty);
		}
	}

	public class BannerView : Ad
	{
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) : base ("banner", adUnitId)
		{
		}

		public void Show ()
		{
			if (loaded)
				Open ();
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd (string adUnitId) : base ("interstitial", adUnitId)
		{
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void Show ()
		{
			if (loaded) {
				loaded = false;
				Open ();
			}
		}

		public void Destroy ()
		{
			loaded = false;
		}
	}

	public class RewardBasedVideoAd
	{
	}
}
