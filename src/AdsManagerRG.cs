using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System;

using GoogleMobileAds.Api;

public class AdsManagerRG : MonoBehaviour {
	public enum AdSettings
	{
		rewardedOnly,
		unityOnly,
		allAds,
		noAds
	}

	public enum IncentiveType
	{
		MissionUnlock,
		GunUnlock,
		GiftBox,
		Medals,
		Cash,

		None,
	}


	public bool unityAdsTestMode = true;
	private string heyzapID = "YOUR_HEYZAP_PUBLISHER_ID";
	public string unityAdsAndroidGameID="YOUR_UNITY_ADS_ANDROID_GAME_ID";
	public string unityAdsIOSGameID="YOUR_UNITY_ADS_IOS_GAME_ID";

	public string admobAndroidInterstitialID;
	public string admobIOSInterstitialID;
	public string admobDefaultInterstitialID;

	public string admobAndroidBannerID;
	public string admobIOSBannerID;
	public string admobDefaultBannerID;

	public bool admobTestMode;

	public int cashAmountReward=50;
	public int medalAmountReward=5;

	public int armorAmountReward=2;

	public int grenadeAmountReward=2;

	public int hpAmountReward=25;
	public int ammoAmountReward=25;
	public int timerAmountReward=15;





	private InterstitialAd interstitial;
	BannerView bannerView ;
	BannerView bannerViewBottom ;
	public bool showMenu=false;
	private bool disableAds;

	private GameState.AdRewardType lastIncentive;
	private AdSettings adSettings=AdSettings.unityOnly;

	public string  adsDebug="empty";
	private static AdsManagerRG instance;
	public static AdsManagerRG Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake ()
	{
		instance = this;

		AdmobRequestInterstitial ();
		AdmobRequestBanner ();

		if( (Advertisement.isSupported)  && !Advertisement.isInitialized )
		{
			Advertisement.Initialize(unityAdsAndroidGameID, unityAdsTestMode);
			Debug.Log("ADS INIT CALLED FOR ANDROID "+unityAdsAndroidGameID);
		}
	}


	void Start()
	{
		AdmobHideBanner ();

		if(showMenu)
		{
			ShowTestMenu();

		}
		else
		{
			HideTestMenu();
		}
	}




	public void ShowTestMenu()
	{
		if( GetComponentInChildren<Canvas> () )
		GetComponentInChildren<Canvas> ().gameObject.SetActive (true);
	}
	
	public void HideTestMenu()
	{
		if( GetComponentInChildren<Canvas> ())
		GetComponentInChildren<Canvas> ().gameObject.SetActive (false);
	}




	public  bool UnityAdAvailable(string zone="video")
	{
		if(adSettings == AdSettings.noAds)
		{
			return false;
		}
		
		if (Advertisement.IsReady(zone))
		{
			return true;
		}
		return false;
		
	}



	public void UnityShowAd(string zone="video")
	{
		
		if(adSettings != AdSettings.allAds && adSettings != AdSettings.unityOnly)
		{
			return;
		}
		if (Advertisement.IsReady(zone))
		{
			if(interstitial!=null)
				interstitial.Destroy();

			Advertisement.Show(zone);
		}



	}







	public  bool UnityRewardedAdAvailable(string zone = "rewardedVideo")
	{
		if (adSettings == AdSettings.noAds) {
			return false;
		}

		if (Advertisement.IsReady(zone)) {
			return true;
		}
		return false;

	}


	public void UnityShowRewardedAd(GameState.AdRewardType incentive,string zone = "rewardedVideo",int amountToAdd=0)
	{

		if(adSettings == AdSettings.noAds)
		{
			return;
		}

		if (incentive < GameState.AdRewardType.MAX_AD_TYPE_INDEX) {
			AnalyticsManager.GetInstance.WatchAd(incentive);
		}

		if(incentive==GameState.AdRewardType.IAP_medals || incentive==GameState.AdRewardType.low_currency_medals)
		{
			medalAmountReward = amountToAdd;
		}
		else if(incentive==GameState.AdRewardType.IAP_cash|| incentive == GameState.AdRewardType.additional_cash)
		{
			cashAmountReward = amountToAdd;
		}
		else if(incentive==GameState.AdRewardType.ammo_refill)
		{
			ammoAmountReward = amountToAdd;
		}
		else if(incentive==GameState.AdRewardType.hp_refill)
		{
			int missionIndex=MissionDetails.GetInstance.GetMissionNumberFromEnum(GameState.GetInstance.currentMission);
			missionIndex--;

			hpAmountReward=(int)(((float)amountToAdd/100f)*MissionDetails.GetInstance.missionsList[missionIndex].playerHealth);
		}
		else if(incentive==GameState.AdRewardType.None || incentive == GameState.AdRewardType.armor_equip)
		{
			armorAmountReward = amountToAdd;
		}
		else if(incentive==GameState.AdRewardType.grenade_buy)
		{
			grenadeAmountReward = amountToAdd;
		}	
		else if(incentive==GameState.AdRewardType.timer_refill)
		{
			timerAmountReward = amountToAdd;
		}	

		if (string.Equals(zone, string.Empty))
			zone = null;

		// Show the ad:
		Debug.Log ("My ZONE = " + zone);
		ShowOptions options = new ShowOptions {resultCallback = RewardedAdCallbackhandler};


		if( Advertisement.IsReady(zone) ) {

			Debug.Log ("ADs READY");

			if(interstitial!=null)
				interstitial.Destroy();

			Advertisement.Show(zone, options);
			lastIncentive = incentive;
		}

		else
			Debug.Log("ADS NOT READY");


	}



	void RewardedAdCallbackhandler(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			switch (lastIncentive)
			{
			case GameState.AdRewardType.IAP_medals:
			case GameState.AdRewardType.low_currency_medals:
				GameStatisticsManager.Instance.IncrementMedals(GameState.GetInstance.medalsRewardAmount);


				if(AdRewardPopup.Instance)
				{
					AdRewardPopup.Instance.ShowPopup(lastIncentive,GameState.GetInstance.medalsRewardAmount,true);		
				}
				break;
			case GameState.AdRewardType.IAP_cash:
			case GameState.AdRewardType.low_currency_cash:
				GameStatisticsManager.Instance.IncrementCash(GameState.GetInstance.cashRewardAmount);

				if(AdRewardPopup.Instance)
				{
					AdRewardPopup.Instance.ShowPopup(lastIncentive,GameState.GetInstance.cashRewardAmount,true);		
				}
				break;

			case GameState.AdRewardType.additional_cash:
				
				cashAmountReward =(int)(GameStatisticsManager.Instance.missionCashOnSuccess[PlayerPrefs.GetInt("currentLevel")-1]*((float)cashAmountReward/100f));
				GameStatisticsManager.Instance.IncrementCash(cashAmountReward);
				GUIManagerInGame.Instance.randomCash = GUIManagerInGame.Instance.randomCash + cashAmountReward;
				GUIManagerInGame.Instance.totalCahsOnSuccessText.text = GUIManagerInGame.Instance.randomCash.ToString();
				if(AdRewardPopup.Instance)
				{
					AdRewardPopup.Instance.ShowPopup(lastIncentive,cashAmountReward,true);		
				}
				break;
			case GameState.AdRewardType.armor_buy:
				if(GUIManagerInGame.Instance)
				{
					GUIManagerInGame.Instance.IncrementArmor(armorAmountReward);
				}

				if(AdRewardPopup.Instance)
				{
					AdRewardPopup.Instance.ShowPopup(lastIncentive,armorAmountReward,true);		
				}
				break;
			case GameState.AdRewardType.armor_equip:
				if(GUIManagerInGame.Instance)
				{
					GUIManagerInGame.Instance.IncrementArmorAndEquip(armorAmountReward);
				}
				break;
			case GameState.AdRewardType.grenade_buy:
				if(GUIManagerInGame.Instance)
				{
					GUIManagerInGame.Instance.IncrementGrenades(grenadeAmountReward);
				}

				if(AdRewardPopup.Instance)
				{
					AdRewardPopup.Instance.ShowPopup(lastIncentive,grenadeAmountReward,true);		
				}
				break;
			case GameState.AdRewardType.hp_refill:
				GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlayer>().HealPlayer(hpAmountReward);

				if(AdRewardPopup.Instance)
				{
					AdRewardPopup.Instance.ShowPopup(lastIncentive,hpAmountReward,true);		
				}
				break;

			case GameState.AdRewardType.ammo_refill:
				AddAmmo(ammoAmountReward);

				if(AdRewardPopup.Instance)
				{
					AdRewardPopup.Instance.ShowPopup(lastIncentive,ammoAmountReward,true);		
				}
				break;



			case GameState.AdRewardType.timer_refill:
				if (GameState.GetInstance.TimerAvailable ())
				{
					if(HostageManager.Instance && HostageManager.Instance.activeInScene)
					{
						HostageManager.Instance.IncreaseHostageTime( timerAmountReward );
					}



					else if (BombManager.Instance && BombManager.Instance.activeInScene) {
						BombManager.Instance.IncreaseBombTime (timerAmountReward);

					} 

					AdButton.timerAdWatched = true;

					if(AdRewardPopup.Instance)
					{
						AdRewardPopup.Instance.ShowPopup(lastIncentive,timerAmountReward,true);		
					}


				}
				break;

			case GameState.AdRewardType.mission_unlock:

				GUIManager.Instance.ForceUnlockNextMission();
				break;
			}


			break;
		case  ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			
			
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");


			break;
		}
	}



	IEnumerator WaitForAd()
	{
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		
		yield return null;
		
		while (Advertisement.isShowing)
			yield return null;
		
		Time.timeScale = currentTimeScale;
	}


	#region ADMOB FUNCTIONS

	void AdmobRequestBanner()
	{
		if(adSettings != AdSettings.allAds)
		{
			return;
		}

		#if UNITY_ANDROID
		string adUnitId = admobAndroidBannerID;
		#elif UNITY_IPHONE
        string adUnitId = admobDefaultBannerID;
		#else
		string adUnitId = null;
		#endif
		
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder()
				.Build();
		
		bannerView.LoadAd (request);
	}
	
	void AdmobRequestInterstitial()
	{
		if(adSettings != AdSettings.allAds)
		{
			return;
		}
		#if UNITY_ANDROID
		string adUnitId = admobAndroidInterstitialID;
		#elif UNITY_IPHONE
        string adUnitId = admobDefaultInterstitialID;
		#else
		string adUnitId = null;
		#endif
		if(interstitial!=null)
			interstitial.Destroy();
		
		interstitial = new InterstitialAd(adUnitId);
		
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleOnAdLoadedI;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoadI;
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleAdLeftApplication;
		// Called when the ad is shown.
		interstitial.OnAdOpening += HandleOnAdOpened;
		if(admobTestMode)
		{
			AdRequest request = new AdRequest.Builder()
				.AddTestDevice("SIMULATOR")
					.AddTestDevice("YOUR_TEST_DEVICE_ID")
					.Build();
			
			interstitial.LoadAd(request);
		}
		else
		{
			interstitial.LoadAd(new AdRequest.Builder().Build());
			
		}
	}
	
	public void AdmobShowInterstitial()
	{
		int missionsCompleted =PlayerPrefs.GetInt("MissionsCompleted",0);
		
		if( missionsCompleted >0 )
		{
			if (interstitial.IsLoaded())
			{
				interstitial.Show ();
			}
		}
	}
	
	
	public void AdmobShowForceInterstitial()
	{
		

		if(adSettings != AdSettings.allAds)
		{
			return;
		}

		if (interstitial.IsLoaded())
		{
			interstitial.Show ();
		}
		interstitial.Destroy();
		AdmobRequestInterstitial();
	}
	
	
	public void AdmobShowBanner()
	{
		if(adSettings != AdSettings.allAds)
		{
			return;
		}

		int missionsCompleted =PlayerPrefs.GetInt("MissionsCompleted",0);
		
		if( missionsCompleted >0 )
		{
			bannerView.Show ();
			adsDebug="Banner Show Called";
		}
	}
	
	public void AdmobHideBanner()
	{
		if(adSettings != AdSettings.allAds)
		{
			return;
		}
		bannerView.Hide ();
		adsDebug="Banner Hide Called";
	}
	#endregion
	
	
	void AddAmmo( int ammoToAdd )
	{
		PlayerWeapons playerWeapons = FindObjectOfType<PlayerWeapons> ();
		
		int weaponInterfaceIndex = (int) GameState.GetInstance.currentWeapon;
		
		WeaponBehavior weapon= playerWeapons.weaponOrder[ weaponInterfaceIndex ].GetComponent<WeaponBehavior>();
		
		int ammo = weapon.ammo;
		
		if( ammo < weapon.maxAmmo || weapon.bulletsLeft < weapon.bulletsPerClip  )
		{
			if(ammo + ammoToAdd > weapon.maxAmmo)
				weapon.ammo = weapon.maxAmmo;
			else
				weapon.ammo += ammoToAdd;
			
			weapon.bulletsLeft = weapon.bulletsPerClip;
		}
	}




	#region AdMob Callbacks
	
	//Callbacks
	
	
	void HandleOnAdLoadedI(object sender, EventArgs args)
	{
		if(adSettings != AdSettings.allAds)
		{
			return;
		}
		
		adsDebug="ADMOB SUCCESS: ";
	}
	
	void HandleOnAdFailedToLoadI(object sender, AdFailedToLoadEventArgs args)
	{
		if(adSettings != AdSettings.allAds)
		{
			return;
		}
		
		adsDebug="ADMOB FAIL: "+args.Message;

		interstitial.Destroy();
	}
	
	
	void HandleAdClosed(object sender, EventArgs args)
	{
		if(adSettings != AdSettings.allAds)
		{
			return;
		}
		
		adsDebug="ADMOB CLOSED: ";
		interstitial.Destroy();
	}
	
	void HandleAdLeftApplication(object sender, EventArgs args)
	{
		if(adSettings != AdSettings.allAds)
		{
			return;
		}
		adsDebug="ADMOB LeftApp: ";
		
		interstitial.Destroy();
	}
	void HandleOnAdOpened(object sender, EventArgs args)
	{
		if(adSettings != AdSettings.allAds)
		{
			return;
		}
		adsDebug="ADMOB OPENED: ";
		
		interstitial.Destroy();
	}
	#endregion
	
	public void InvokeGameEndInterstitial(float sec)
	{
		Invoke ("ShowInterstitial", sec);
	}
	
	void ShowInterstitial()
	{
		if (GUIManagerInGame.Instance) {
			if (adSettings == AdSettings.allAds || adSettings == AdSettings.unityOnly) {

					if (PlayerPrefs.GetInt ("NoAds", 0) == 0) {
						if (GUIManagerInGame.Instance.stateGame == GUIManagerInGame.GamePlayState.FAILED) {
							if (adSettings == AdSettings.allAds) {
								Instance.AdmobShowForceInterstitial ();
							}
						} else {

							Instance.UnityShowAd ();
						}


				}
			}
		}
	}
	
	
	void OnDestroy ()
	{

		if(adSettings != AdSettings.allAds)
		{
			return;
		}
		// Destroy the ad when finished with it
		interstitial.Destroy();
	}
}
