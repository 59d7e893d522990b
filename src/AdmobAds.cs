using UnityEngine;
using GoogleMobileAds.Api;
public class AdmobAds : MonoBehaviour
{

	public BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;
	public string androidBanner;
	public string iOSBanner;
	public string androidInterstitial;
	public string iOSInterstitial;

	

	// Use this for initialization
	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
	}

	void Start ()
	{

		RequestBanner ();
		RequestInterstitial ();
	}
	public void RequestBanner ()
	{
		#if UNITY_ANDROID
		string adUnitId = androidBanner;

		#elif UNITY_IPHONE
		string adUnitId = iOSBanner;
		#else
		string adUnitId = "unexpected_platform";
		#endif

		bannerView = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Top);

		// Register for ad events.
		bannerView.OnAdLoaded += HandleAdLoaded;
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		bannerView.OnAdOpening += HandleAdOpened;
		bannerView.OnAdClosed += HandleAdClosed;
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

		// Load a banner ad.
		bannerView.LoadAd (createAdRequest ());
	}
	public void RequestInterstitial ()
	{

		#if UNITY_ANDROID
		string adUnitId = androidInterstitial;

		#elif UNITY_IPHONE
		string adUnitId = iOSInterstitial;
		#else
		string adUnitId = "unexpected_platform";
		#endif

		// Release the previous interstitial before making the next.
		if (this.interstitial != null)
			this.interstitial.Destroy ();
		// Initialize an InterstitialAd.
		this.interstitial = new InterstitialAd (adUnitId);

		// Register for ad events.
		this.interstitial.OnAdLoaded += HandleInterstitialLoaded;
		this.interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		this.interstitial.OnAdOpening += HandleInterstitialOpened;
		this.interstitial.OnAdClosed += HandleInterstitialClosed;
		this.interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

		// Load an interstitial ad.
		this.interstitial.LoadAd (createAdRequest ());
	}
	private AdRequest createAdRequest ()
	{
		return new AdRequest.Builder ()
			.AddTestDevice (AdRequest.TestDeviceSimulator)
			.AddTestDevice ("0123456789ABCDEF0123456789ABCDEF")
			.AddKeyword ("game")
			.SetGender (Gender.Male)
			.SetBirthday (new System.DateTime (1985, 1, 1))
			.TagForChildDirectedTreatment (false)
			.AddExtra ("color_bg", "9B30FF")
			.Build ();
	}
	public bool IsInterstitialAvailable ()
	{
		return this.interstitial.IsLoaded ();
	}

	public void ShowInterstitial ()
	{
		if (this.interstitial.IsLoaded ()) {
			this.interstitial.Show ();
		} else {
			print ("Interstitial is not ready yet.");
		}
		RequestInterstitial ();
	}

	public void ShowBanner ()
	{
		this.bannerView.Show ();
	}
	#region Banner callback handlers

	public void HandleAdLoaded (object sender, System.EventArgs args)
	{
		print ("HandleAdLoaded event received.");
	}

	public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		print (
			"HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened (object sender, System.EventArgs args)
	{
		print ("HandleAdOpened event received");
	}

	void HandleAdClosing (object sender, System.EventArgs args)
	{
		print ("HandleAdClosing event received");
	}

	public void HandleAdClosed (object sender, System.EventArgs args)
	{
		print ("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication (object sender, System.EventArgs args)
	{
		print ("HandleAdLeftApplication event received");
	}
	#endregion

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded (object sender, System.EventArgs args)
	{
		print ("HandleInterstitialLoaded event received.");
	}

	public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		print ("HandleInterstitialFailedToLoad event received with message: " 
			+ args.Message);
	}

	public void HandleInterstitialOpened (object sender, System.EventArgs args)
	{
		print ("HandleInterstitialOpened event received");
	}

	void HandleInterstitialClosing (object sender, System.EventArgs args)
	{
		print ("HandleInterstitialClosing event received");
	}

	public void HandleInterstitialClosed (object sender, System.EventArgs args)
	{
		print ("HandleInterstitialClosed event received");
	}

	public void HandleInterstitialLeftApplication (object sender, System.EventArgs args)
	{
		print ("HandleInterstitialLeftApplication event received");
	}
	#endregion




}
