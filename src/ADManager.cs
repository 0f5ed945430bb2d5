using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using AudienceNetwork;
using AdSize = GoogleMobileAds.Api.AdSize;
using AdPosition = GoogleMobileAds.Api.AdPosition;
using InterstitialAd = GoogleMobileAds.Api.InterstitialAd;

public class ADManager : MonoBehaviour {

	private static BannerView Top_LeftbannerView;
	private static BannerView Top_RightbannerView;
	private static BannerView Large_RightbannerView;
	private static BannerView Large_LeftbannerView;
	private static BannerView Bottom_RightbannerView;
	private static BannerView Bottom_LeftbannerView;



	private static InterstitialAd interstitial;
	private static bool shown;
	public static bool showInterstitial;
	// The first manager, which stays across scenes; a later one removes itself.
	private static ADManager instance;

	private AdView adView;
	private AudienceNetwork.AdPosition currentAdViewPosition;
	private AudienceNetwork.InterstitialAd interstitialAd;
	private bool isLoadedinterFB;
	private RewardedVideoAd rewardedVideoAd;
	private bool isLoadedVideoFB;

	// Use this for initialization
	private void Start () {
		DontDestroyOnLoad (gameObject);
		if (instance == null)
			instance = this;

        showInterstitial = false;

		MobileAds.Initialize ("YOUR_ADMOB_APP_ID");
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		Heyzap.HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		Heyzap.HZVideoAd.Fetch ();

        RequestInterstitial ();
        ShowBannerTop_Left ();
		ShowBannerTop_Right ();
		ShowStartappSplash ();

		StartApp.StartAppWrapper.loadAd();
		StartApp.StartAppWrapper.init();
    }


   


	void Update(){
         

        if(PlayerPrefs.GetInt ("RemoveAD") == 0 && FindObjectsOfType (typeof(ADManager)).Length > 1 && instance != this)
			Destroy (gameObject);

		if(shown){
			if (interstitial.IsLoaded ()) {
				print ("");
			} else {
				RequestInterstitial ();
				shown = false;
			}
		}
	}

	//Google Ads

	private void RequestInterstitial(){
        
		#if UNITY_ANDROID
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_ID";
		#elif UNITY_IPHONE
        string adUnitId = "";
		#endif

		if (interstitial != null)
			interstitial.Destroy ();
		interstitial = new InterstitialAd (adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd (request);
	}


	public static void ShowInterstitial(){
        

		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {
			if (interstitial.IsLoaded ()) {

				interstitial.Show ();
				shown = true;
			} else {
				print ("Ad is not ready to show yet.");
			}
		}
	}

	public static void ShowStartappSplash(){
		if(PlayerPrefs.GetInt("RemoveAD") == 0){
			StartApp.StartAppWrapper.showSplash(new StartApp.StartAppWrapper.SplashConfig()
				.setTheme(StartApp.StartAppWrapper.SplashConfig.Theme.BLAZE)
				.setAppName(  "War Robots 2018 : Shooter Robots War Games")
				.setLogo("Your logo")
				.setOrientation(StartApp.StartAppWrapper.SplashConfig.Orientation.LANDSCAPE) // Set your desired orientation
				);
			StartApp.StartAppWrapper.showSplash();
		}
	}

    public static void ShowBannerTop_Left()
    {

        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
#if UNITY_ANDROID
            string adUnitId = "YOUR_ADMOB_BANNER_TOP_LEFT_ID";
#elif UNITY_IPHONE
                   string adUnitId = "";
#endif

            Top_LeftbannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.TopLeft);
            AdRequest request1 = new AdRequest.Builder().Build();
            Top_LeftbannerView.LoadAd(request1);
        }
    }




	public static void ShowBannerTop_Right(){

		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {
			#if UNITY_ANDROID
			string adUnitId = "YOUR_ADMOB_BANNER_TOP_RIGHT_ID";
			#elif UNITY_IPHONE
                            string adUnitId = "";
			#endif

			Top_RightbannerView = new BannerView (adUnitId, AdSize.Banner, AdPosition.TopRight);
			AdRequest request1 = new AdRequest.Builder().Build();
			Top_RightbannerView.LoadAd (request1);
		}
	}

	public static void ShowBannerLarge_Right(){

		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {

			#if UNITY_ANDROID
			string adUnitId = "";
            #elif UNITY_IPHONE
	                     string adUnitId = "";
            #endif

			Large_RightbannerView = new BannerView (adUnitId, AdSize.MediumRectangle, AdPosition.BottomRight);
			AdRequest request1 = new AdRequest.Builder().Build();
			Large_RightbannerView.LoadAd (request1);
		}
	}

	public static void ShowBannerLarge_Left(){

		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {
			#if UNITY_ANDROID
			string adUnitId = "YOUR_ADMOB_BANNER_LARGE_LEFT_ID";
            #elif UNITY_IPHONE
                            string adUnitId = "";
            #endif

			Large_LeftbannerView = new BannerView (adUnitId, AdSize.MediumRectangle, AdPosition.BottomLeft);
			AdRequest request1 = new AdRequest.Builder().Build();
			Large_LeftbannerView.LoadAd (request1);
		}
	}

    public static void ShowBannerBottom_Left()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
#if UNITY_ANDROID
            string adUnitId = "YOUR_ADMOB_BANNER_BOTTOM_LEFT_ID";
#elif UNITY_IPHONE
                   string adUnitId = "";
#endif

            Bottom_LeftbannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.BottomLeft);
            AdRequest request1 = new AdRequest.Builder().Build();
            Bottom_LeftbannerView.LoadAd(request1);
        }
    }

    public static void ShowBannerBottom_Right()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
#if UNITY_ANDROID
            string adUnitId = "YOUR_ADMOB_BANNER_BOTTOM_RIGHT_ID";
#elif UNITY_IPHONE
                   string adUnitId = "";
#endif

            Bottom_RightbannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.BottomRight);
            AdRequest request1 = new AdRequest.Builder().Build();
            Bottom_RightbannerView.LoadAd(request1);
        }
    }

    public static void HideBannerTop_Left()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            Top_LeftbannerView.Destroy();
        }
    }

    public static void HideBannerTop_Right()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            Top_RightbannerView.Destroy();
        }
    }
    public static void HideBannerLarge_Right(){
		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {
			Large_RightbannerView.Destroy ();
		}
	}
	public static void HideBannerLarge_Left(){
		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {
			Large_LeftbannerView.Destroy ();
		}
	}
    public static void HideBannerBottom_Right()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            Bottom_RightbannerView.Destroy();
        }
    }
    public static void HideBannerBottom_Left()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            Bottom_LeftbannerView.Destroy();
        }
    }

    public static void HeyzAppVideo()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            if (Heyzap.HZVideoAd.IsAvailable())
            { 
                Heyzap.HZVideoAd.Show();
            }
        }
    }

	public void BackPress(){
		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {
			if (Heyzap.HZInterstitialAd.IsAvailable ()) {
				Heyzap.HZInterstitialAd.Show ();
			} else if (AppLovin.HasPreloadedInterstitial ()) {
				AppLovin.ShowInterstitial ();
				AppLovin.PreloadInterstitial ();
			} else {
				StartApp.StartAppWrapper.showAd();
				StartApp.StartAppWrapper.loadAd();
			}
		}
	}

	public void Failed(){
		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {
			if (Heyzap.HZInterstitialAd.IsAvailable ()) {
				Heyzap.HZInterstitialAd.Show ();
			} else if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			} else if (AppLovin.HasPreloadedInterstitial ()) {
				AppLovin.ShowInterstitial ();
				AppLovin.PreloadInterstitial ();
			} else {
				StartApp.StartAppWrapper.showAd();
				StartApp.StartAppWrapper.loadAd();
			}
		}
	}

	public void UnityAD(){
		if (Advertisement.IsReady ()) {
			Advertisement.Show ();
		}
	}

	public void startappad(){

		StartApp.StartAppWrapper.showAd();
		StartApp.StartAppWrapper.loadAd();

	}

	public void Cleared_VelvoZo(){
		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {

                if (Heyzap.HZInterstitialAd.IsAvailable ()) {
				Heyzap.HZInterstitialAd.Show ();
			} else if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			} else if (AppLovin.HasPreloadedInterstitial ()) {
				AppLovin.ShowInterstitial ();
				AppLovin.PreloadInterstitial ();
			} else {
				StartApp.StartAppWrapper.showAd();
				StartApp.StartAppWrapper.loadAd();
			}
		}
	}

	public void Cleared_SoltaNo(){
		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {
			if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			} else if (Heyzap.HZInterstitialAd.IsAvailable ()) {
				Heyzap.HZInterstitialAd.Show ();
			} else if (AppLovin.HasPreloadedInterstitial ()) {
				AppLovin.ShowInterstitial ();
				AppLovin.PreloadInterstitial ();
			} else {
				StartApp.StartAppWrapper.showAd();
				StartApp.StartAppWrapper.loadAd();
			}
		}
	}

	public void Paused(){
		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {
			if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			} else if (Heyzap.HZInterstitialAd.IsAvailable ()) {
				Heyzap.HZInterstitialAd.Show ();
			} else if (AppLovin.HasPreloadedInterstitial ()) {
				AppLovin.ShowInterstitial ();
				AppLovin.PreloadInterstitial ();
			} else {
				StartApp.StartAppWrapper.showAd();
				StartApp.StartAppWrapper.loadAd();
			}
		}
	}

	public static void GameplayAd(){
		if (PlayerPrefs.GetInt ("RemoveAD") == 0) {
			if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			} else if (Heyzap.HZInterstitialAd.IsAvailable ()) {
				Heyzap.HZInterstitialAd.Show ();
			} else if (AppLovin.HasPreloadedInterstitial ()) {
				AppLovin.ShowInterstitial ();
				AppLovin.PreloadInterstitial ();
			} else if(interstitial.IsLoaded()) {
				interstitial.Show ();
				shown = true;
			} else {
				StartApp.StartAppWrapper.showAd();
				StartApp.StartAppWrapper.loadAd();
			}
		}
	}




	public void ShowRewardedAd(){

		Heyzap.HZIncentivizedAd.Fetch();
		if (Advertisement.IsReady ("rewardedVideoZone"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideoZone", options);
		}
		else if (Heyzap.HZIncentivizedAd.IsAvailable ()){
			Heyzap.HZIncentivizedAd.Show ();
		}
	}



	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	//Facebook Ad Network integration

	//Banner Ad FB
	public void bannerloadFB()
	{
		DestroyBannerFB();
		// Create the banner view
		adView = new AdView("YOUR_PLACEMENT_ID", AudienceNetwork.AdSize.BANNER_HEIGHT_50);
		adView.Register(this.gameObject);
		currentAdViewPosition = AudienceNetwork.AdPosition.TOP;

		// Set delegates to get notified on results
		adView.AdViewDidLoad = delegate()
		{
			Debug.Log ("Ad view loaded.");
			adView.Show (AudienceNetwork.AdPosition.TOP);
		};
		adView.AdViewDidFailWithError = delegate(string error)
		{
			Debug.Log ("Ad view failed to load with error: " + error);
		};
		adView.AdViewWillLogImpression = delegate()
		{
			Debug.Log ("Ad view logged impression.");
		};
		adView.AdViewDidClick = delegate()
		{
			Debug.Log ("Ad view clicked.");
		};

		// Initiate a request to load an ad.
		adView.LoadAd();
	}
	public void ShowBannerFB(){


		adView.Show (AudienceNetwork.AdPosition.TOP);
		bannerloadFB();
	}

	public void DestroyBannerFB()
	{
		
		if(adView)
			adView.Dispose();
	}


	//Interstitial FB
	public void LoadInterstitialFB()
	{
		// Create the interstitial unit with a placement ID (generate your own on the Facebook app settings).
		// Use different ID for each ad placement in your app.
		interstitialAd = new AudienceNetwork.InterstitialAd("YOUR_PLACEMENT_ID");

		interstitialAd.Register(this.gameObject);

		// Set delegates to get notified on changes or when the user interacts with the ad.
		interstitialAd.InterstitialAdDidLoad = delegate()
		{
			Debug.Log("Interstitial ad loaded.");
			isLoadedinterFB = true;
		};
		interstitialAd.InterstitialAdDidFailWithError = delegate(string error)
		{
			Debug.Log("Interstitial ad failed to load with error: " + error);
		};
		interstitialAd.InterstitialAdWillLogImpression = delegate()
		{
			Debug.Log("Interstitial ad logged impression.");
		};
		interstitialAd.InterstitialAdDidClick = delegate()
		{
			Debug.Log("Interstitial ad clicked.");
		};


		// Initiate the request to load the ad.
		interstitialAd.LoadAd();
	}

	public void ShowInterstitialMain(){
		if (isLoadedinterFB) {
			interstitialAd.Show();

			isLoadedinterFB = false;
			LoadInterstitialFB ();
		} else if (interstitial.IsLoaded ()) {
			interstitial.Show ();
			shown = true;
		}
	}

	public void InterstitialOnDestroyFB()
	{
		
		if(interstitialAd != null)
			interstitialAd.Dispose();
		
		Debug.Log("InterstitialAdTest was destroyed!");
	}


	//REWARDED VIDEO AD FB
	public void LoadRewardedVideoFB()
	{
		// Create the rewarded video unit with a placement ID (generate your own on the Facebook app settings).
		// Use different ID for each ad placement in your app.
		rewardedVideoAd = new RewardedVideoAd("YOUR_PLACEMENT_ID");

		rewardedVideoAd.Register(this.gameObject);

		// Set delegates to get notified on changes or when the user interacts with the ad.
		rewardedVideoAd.RewardedVideoAdDidLoad = delegate()
		{
			Debug.Log("RewardedVideo ad loaded.");
			isLoadedVideoFB = true;
		};
		rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate(string error)
		{
			Debug.Log("RewardedVideo ad failed to load with error: " + error);
		};
		rewardedVideoAd.RewardedVideoAdWillLogImpression = delegate()
		{
			Debug.Log("RewardedVideo ad logged impression.");
		};
		rewardedVideoAd.RewardedVideoAdDidClick = delegate()
		{
			Debug.Log("RewardedVideo ad clicked.");
		};

		// Initiate the request to load the ad.
		rewardedVideoAd.LoadAd();
	}


	public void ShowRewardedVideoFB(){
		if (isLoadedVideoFB)
		{
			rewardedVideoAd.Show();

			isLoadedVideoFB = false;
			LoadRewardedVideoFB ();
		}
    }

	public void VideoOnDestroy()
	{
		
		if(rewardedVideoAd != null)
			rewardedVideoAd.Dispose();
		
		Debug.Log("RewardedVideoAdTest was destroyed!");
	}

}
