/*
 * Shows Google Mobile Ads banner and interstitial ads, and tracks a timed coin-doubling window
 * stored in ObscuredPrefs. Init restores the doubling timestamp and the remove-ads flag, then
 * requests one interstitial and one banner; the banner request is skipped once remove-ads is
 * stored as purchased. Interstitials are recycled: a closed or not-yet-loaded ad is destroyed and
 * a fresh one requested, so callers check CheckInterstitialAsCondition before calling
 * ShowInterstitialAds. GetDoubleRemainTimeSec counts currentCoinAdMultiplyTime seconds down from
 * lastDoubleTick.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdmobManager : MonoSingleton<AdmobManager>{

	public SoundManager soundManager;

	public const string androidBannerId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	public const string iosBannerId = "YOUR_IOS_BANNER_AD_UNIT_ID";
	
	BannerView bannerView;

	public const string androidInterstitialId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	public const string iosInterstitialId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
	
	InterstitialAd interstitial;

	RewardBasedVideoAd rewardBasedVideo;

	bool needLoadHelloWorld = false;

	/// <summary>
	/// Timestamp from GameUtils.ConvertToTimestamp of when the current doubling window began,
	/// persisted under the DoubleTick key.
	/// </summary>
	int lastDoubleTick = 0;
	public bool isDouble = false;
	TimeSpan doubleElapsedTimeSpan = new TimeSpan();

	public int currentCoinAdMultiply = 1;
	/// <summary>
	/// Length of the doubling window in seconds: 10 * 60 = 600, so ten minutes.
	/// </summary>
	public int currentCoinAdMultiplyTime = 10 * 60;

	public static bool isRemoveAdsPurchased = false;

	public override void Init(){
		base.Init();

		// On first launch this writes the current time under DoubleTick before LoadDoubleData
		// reads it back, so the window is counted from that moment.
		CheckFirstDoubleData();

		LoadDoubleData();

		isRemoveAdsPurchased = ObscuredPrefs.GetBool("IS_REMOVE_ADS_PURCHASED", false);

    	RequestInterstitial();
		RequestBanner();

		DontDestroyOnLoad(gameObject);
	}
	
	public void RequestInterstitial(){
		string adUnitId;
		
		adUnitId = androidInterstitialId;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			adUnitId = iosInterstitialId;

		interstitial = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		
		// The close handler is attached to each new instance, because the previous instance is
		// destroyed before every re-request.
		interstitial.OnAdClosed += HandleOnInterstitialAdClosed;
	}

	public bool CheckInterstitialAsCondition(){
		if(isRemoveAdsPurchased)
			return false;
		
		if(interstitial == null)
			return false;
		
		// An ad that has not loaded is replaced with a fresh request so a later check can succeed,
		// but this call still reports false.
		if(!interstitial.IsLoaded()){
			interstitial.Destroy();
			RequestInterstitial();
			return false;
		}
		
		if(!GameUtils.CheckAdmobTime())
			return false;
		
		return true;
	}
	
	public void ShowInterstitialAds(bool _needLoadHelloWorld = false){
		needLoadHelloWorld = _needLoadHelloWorld;
		interstitial.Show();
	}

	public void HandleOnInterstitialAdClosed(object sender, EventArgs args){
		interstitial.Destroy();
		RequestInterstitial();
	}

	public void DestroyBanner(){
		if(bannerView == null)
			return;

		bannerView.Destroy();
	}
	
	public void RequestBanner(){
		if(isRemoveAdsPurchased)
			return;

		string adUnitId;
		
		adUnitId = androidBannerId;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			adUnitId = iosBannerId;

		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	public void StartDouble(){
		Debug.Log("StartDouble");
		lastDoubleTick = GameUtils.ConvertToTimestamp(DateTime.UtcNow);
		
		isDouble = true;

		SaveDoubleData();
	}

	public void CheckFirstDoubleData(){
		if(!ObscuredPrefs.HasKey("DoubleTick")){
			lastDoubleTick = GameUtils.ConvertToTimestamp(DateTime.UtcNow);
			
			SaveDoubleData();
		}
	}

	void SaveDoubleData(){
		ObscuredPrefs.SetInt("DoubleTick", lastDoubleTick);
	}
	
	void LoadDoubleData(){
		lastDoubleTick = ObscuredPrefs.GetInt("DoubleTick", GameUtils.ConvertToTimestamp(DateTime.UtcNow));
	}

	public int GetDoubleRemainTimeSec(){
		doubleElapsedTimeSpan = DateTime.UtcNow - GameUtils.UnixTimeStampToDateTime(lastDoubleTick);

		// Example: 150 seconds after StartDouble, 600 - 150 = 450 seconds remain; once more than
		// 600 seconds have passed, the result is clamped to 0.
		return Mathf.Max(0, currentCoinAdMultiplyTime - (int)doubleElapsedTimeSpan.TotalSeconds);
	}
}
