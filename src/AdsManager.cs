using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour {

	public static AdsManager Instance {
		get;
		set;
	}

	// ADBUDDIZ
	public String AdbuddizID;

	// ADMOB
	public String BannerAndroidID;
	public String	InterstitialAndroidID;
	[HideInInspector]
	public String	BannerIosID;
	[HideInInspector]
	public String	InterstitialIosID;

	bool adsEnabled;
	public bool AdsEnabled
	{
		get {return adsEnabled;}
	}


	// google mobile ads
	private BannerView bannerView;
	private InterstitialAd interstitial;
	[HideInInspector]
	public bool exitAds;
	[HideInInspector]
	public bool firstScreenAds;
	public bool showInterstitialOnTimer;
	[HideInInspector]
	public bool interstitialRequested;
	private bool adBuddizEnabled;
	private bool AdMobEnabled;
	private bool adsLoaded;

	bool interstitialShownInPause;

	public float interstitialTime;
	float timer;

	public bool showAds = true;

	public bool useAdBuddiz = true;
	public bool useAdMob = true;

	public bool showInterstitialOnLwasL = true;

	// Enable Ads
	[HideInInspector]
	public void EnableAds()
	{
		EnableAdbuddiz();
		EnableAdMob();
		adsEnabled = true;
	}

	// Disable Ads
	public void DisableAds()
	{
		DisableAdbuddiz();
		DisableAdMob();
		adsEnabled = false;
	}

	// Enable Adbuddiz
	void EnableAdbuddiz() {
		if (useAdBuddiz) {
			adBuddizEnabled = true;
		}
	}

	// Disable Adbuddiz
	void DisableAdbuddiz() {
		adBuddizEnabled = false;
	}
	
	// Enable AdMob
	void EnableAdMob() {
		if (useAdMob && !AdMobEnabled) {
			RequestBanner();
			AdMobEnabled = true;
		}
	}
	
	// Disable AdMob
	void DisableAdMob() {
		if (bannerView != null) {
			bannerView.Destroy();
		}
		AdMobEnabled = false;
	}

	void Awake() {
		if (Instance == null) {
			// Make the object persistent in the game
			DontDestroyOnLoad(gameObject);
			Instance = this;
			// Disable ads in Unity Editor mode
			if (Application.isEditor) {
				DisableAds();
				enabled = false;
			}
		} else {
			Destroy(this);
		}
	}

	// Load the ads on game startup
	void LoadAds()
	{
		// ADBUDDIZ
		AdBuddizBinding.SetLogLevel(AdBuddizBinding.ABLogLevel.Info);
		AdBuddizBinding.SetAndroidPublisherKey(AdbuddizID);

		AdBuddizBinding.CacheAds ();
		if (useAdBuddiz) {
			EnableAdbuddiz();
		}
		if (useAdMob) {
			EnableAdMob();
		}

	}

	void Update()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable && !adsLoaded) {
			adsLoaded = true;
			EnableAds();
			LoadAds();
		}

		if (adsEnabled) {
			// Request AdMob interstitial if needed
			if (useAdMob && !interstitialRequested) {
				RequestInterstitial ();
				interstitialRequested = true;
			}

			// Show Interstitial if the condition is met
			if (showInterstitialOnTimer) {
				if (timer > interstitialTime) {
					timer = 0;
					ShowInterstitial();
				} else {
					timer += Time.deltaTime;
				}
			}

			if(MApplication.instance.pause && !interstitialShownInPause)
			{
				interstitialShownInPause = true;
				ShowInterstitial();
			}

			if(!MApplication.instance.pause)
			{
				interstitialShownInPause = false;
			}


		}
	}


	// Called when the scene is loaded
	void OnLevelWasLoaded()
	{
		if (showInterstitialOnLwasL) {
			if(Application.loadedLevelName == "Settings" || Application.loadedLevelName == "Levels") {
				ShowInterstitial();
			}
		}
	}

	// Show interstitial
	public void ShowInterstitial()
	{
		if (adsEnabled) {
			if (useAdMob && interstitial.IsLoaded()) {
				interstitial.Show ();
				interstitialRequested = false;
			} else if (useAdBuddiz) {
				AdBuddizBinding.ShowAd ();
			} 
		}
	}


	// Load AdMob banner
	private void RequestBanner()
	{

		#if UNITY_EDITOR
		string adUnitId = "unexpected_platform";
		#elif UNITY_ANDROID
		string adUnitId = BannerAndroidID;
		#elif UNITY_IPHONE
		string adUnitId = BannerIosID;
		#else
		string adUnitId = "unexpected_platform";
		#endif
		
		// Create a banner at the bottom of the screen.
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

		// Called when an ad request has successfully loaded.
		bannerView.AdLoaded += HandleAdLoaded;
		// Called when an ad request failed to load.
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		// Called when an ad is clicked.
		bannerView.AdOpened += HandleAdOpened;
		// Called when the user returned from the app after an ad click.
		bannerView.AdClosing += HandleAdClosing;
		// Called when the ad is closed.
		bannerView.AdClosed += HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		
		// Create the ad request.
		AdRequest request = createAdRequest();
		
		// Load the banner with the request.
		bannerView.LoadAd(request);
	}

	// Load AdMob Interstitial
	private void RequestInterstitial()
	{
		#if UNITY_EDITOR
		string adUnitId = "unexpected_platform";
		#elif UNITY_ANDROID
		string adUnitId = InterstitialAndroidID;
		#elif UNITY_IPHONE
		string adUnitId = InterstitialIosID;
		#else
		string adUnitId = "unexpected_platform";
		#endif
		
		// Destroy the previous interstitial.
		if (interstitial != null) {
			interstitial.Destroy();
		}
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		// Called when an ad request has successfully loaded.
		interstitial.AdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is clicked.
		interstitial.AdOpened += HandleInterstitialOpened;
		// Called when the user returned from the app after an ad click.
		interstitial.AdClosing += HandleInterstitialClosing;
		// Called when the interstitial is closed.
		interstitial.AdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		
		// Create the ad request.
		AdRequest request = createAdRequest();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}


	// Create AdMob AdRequest
	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder ()
			.AddTestDevice (AdRequest.TestDeviceSimulator)
				.AddTestDevice ("0123456789ABCDEF0123456789ABCDEF")
				.AddKeyword ("game")
				.SetGender (Gender.Male)
				.SetBirthday (new DateTime (1985, 1, 1))
				.TagForChildDirectedTreatment (false)
#if UNITY_ANDROID
				.AddExtra ("color_bg", "9B30FF")
#endif
				.Build ();
	}

	//--------------------------------------
	// ADMOB BANNER DELEGATES
	//--------------------------------------
	// Ad request was successful
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		print ("HandleAdLoaded event received.");
	}

	// Ad request failed
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: "
		                     + args.Message);
	}

	// Ad opened
	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}
	
	void HandleAdClosing(object sender, EventArgs args)
	{
		print("HandleAdClosing event received");
	}

	// Ad closed
	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	// Ad left the application
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}
	
	//--------------------------------------
	// ADMOB INTERSTITIAL DELEGATES
	//--------------------------------------
	
	// Interstitial request successful
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
	}
	
	// Interstitial request failed
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: "
		      + args.Message);
		interstitialRequested = false;
	}
	
	// Interstitial open
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}
	
	// Interstitial closed
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		if(exitAds)
		{
			Application.Quit();
		}

		print("HandleInterstitialClosed event received");
	}
	
	// Interstitial leave the application
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}

	//--------------------------------------
	// ADBUDDIZ DELEGATES
	//--------------------------------------
	void OnEnable() {
		AdBuddizManager.didFailToShowAd += DidFailToShowAd;
		AdBuddizManager.didCacheAd += DidCacheAd;
		AdBuddizManager.didShowAd += DidShowAd;
		AdBuddizManager.didClick += DidClick;
		AdBuddizManager.didHideAd += DidHideAd;
	}
	
	void OnDisable() {
		AdBuddizManager.didFailToShowAd -= DidFailToShowAd;
		AdBuddizManager.didCacheAd -= DidCacheAd;
		AdBuddizManager.didShowAd -= DidShowAd;
		AdBuddizManager.didClick -= DidClick;
		AdBuddizManager.didHideAd -= DidHideAd;
	}
	
	void DidFailToShowAd(string adBuddizError) {
		AdBuddizBinding.LogNative("DidFailToShowAd: " + adBuddizError);
		Debug.Log("Unity: DidFailToShowAd: " + adBuddizError);
	}

	void DidCacheAd() {
		AdBuddizBinding.LogNative("DidCacheAd");
		Debug.Log("Unity: DidCacheAd");
	}
	
	void DidShowAd() {
		AdBuddizBinding.LogNative("DidShowAd");
		Debug.Log("Unity: DidShowAd");
	}
	
	void DidClick() {
		AdBuddizBinding.LogNative("DidClick");
		Debug.Log("Unity: DidClick");
	}
	
	void DidHideAd() {
		if(exitAds)
		{
			Application.Quit();
		}
		AdBuddizBinding.LogNative("DidHideAd");
		Debug.Log("Unity: DidHideAd");
	}

}
