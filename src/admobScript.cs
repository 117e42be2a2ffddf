/*
 * Manages a top banner and an interstitial with the Google Mobile Ads API, and keeps this object
 * across scene loads. Start creates both and loads each with a request from createAdRequest. The
 * banner is hidden right after loading until showBanner is called. showAd shows the interstitial
 * only if it has loaded, and asks for a fresh one either way. Every event handler only prints.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class admobScript : MonoBehaviour {
	private BannerView bannerView;
	private InterstitialAd interstitial;
	
	public void Awake(){
		DontDestroyOnLoad (transform.gameObject);
	}

	public void Start () {
		RequestBanner();
		RequestInterstitial();
	}
	public void showAd () {
		ShowInterstitial();
		RequestInterstitial();
	}

	/// <summary>
	/// The argument is not read.
	/// </summary>
	public void showBanner(bool test2){
		// bannerView is assigned in RequestBanner, which Start calls.
		bannerView.Show();
	}

	/// <summary>
	/// The body is empty, so calling this has no effect.
	/// </summary>
	public void showBanner2(bool test4){

	}


	/// <summary>
	/// The argument is not read. Like showBanner, this needs Start to have run first.
	/// </summary>
	public void hideBanner(bool test3){
		bannerView.Hide();
		
	}

	private void RequestBanner() {
		string ad;
		//android
		ad = "YOUR_BANNER_AD_UNIT_ID";
		
		bannerView = new BannerView(ad, AdSize.SmartBanner, AdPosition.Top);
		
		// Register for ad events.
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		
		// Load a banner ad.
		bannerView.LoadAd(createAdRequest());
		// Hiding straight after LoadAd keeps the banner off screen until showBanner is called.
		bannerView.Hide();
		
	}
	
	/// <summary>
	/// Each call builds a new InterstitialAd and overwrites the field, attaching the handlers to
	/// the new instance. A displayed ad can therefore only be shown once through this field.
	/// </summary>
	private void RequestInterstitial() {
		string ad;
		//android
		
		ad = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		
		interstitial = new InterstitialAd(ad);
		
		// Register for ad events.
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		
		// Load an interstitial ad.
		interstitial.LoadAd(createAdRequest());
		
	}
	
	/// <summary>
	/// Builds a fresh request on each call, with two test devices, a keyword, gender and birthday
	/// targeting, a child-directed flag set to false and a background colour extra.
	/// </summary>
	private AdRequest createAdRequest() {
		
		return new AdRequest.Builder()
			.AddTestDevice("SIMULATOR")
				.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
				.AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF")
				.Build();
	}
	
	private void ShowInterstitial() {
		if (interstitial.IsLoaded()) {
			interstitial.Show();
			RequestInterstitial();
			// The "ads" value in PlayerPrefs is reset to 0 only when an ad was actually shown.
			PlayerPrefs.SetInt("ads",0);
		} else {
			// When the ad is not loaded, this branch still replaces it with a new request rather
			// than waiting.
			RequestInterstitial();
			
			print("Interstitial is not ready yet.");
		}
	}
	
	#region Banner callback handlers
	
	/// <summary>
	/// None of the banner handlers below change state.
	/// </summary>
	public void HandleAdLoaded(object sender, EventArgs args) {
		print("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleAdOpened(object sender, EventArgs args) {
		print("HandleAdOpened event received");
	}
	
	void HandleAdClosing(object sender, EventArgs args) {
		print("HandleAdClosing event received");
	}
	
	public void HandleAdClosed(object sender, EventArgs args) {
		print("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication(object sender, EventArgs args) {
		print("HandleAdLeftApplication event received");
	}
	
	#endregion
	
	#region Interstitial callback handlers
	
	/// <summary>
	/// The interstitial handlers below likewise only print.
	/// </summary>
	public void HandleInterstitialLoaded(object sender, EventArgs args) {
		print("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args) {
		print("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, EventArgs args) {
		print("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args) {
		print("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args) {
		print("HandleInterstitialLeftApplication event received");
	}
	
	#endregion
}
