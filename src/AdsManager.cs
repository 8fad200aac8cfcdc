/*
 * A persistent singleton that picks among three ad networks and limits how often ads appear. Start
 * selects the AdColony IDs for the market, starts Unity Ads only on Google Play, configures
 * AdColony and starts the cooldown. Update counts the cooldown down until itsTimeToShowAds is set.
 * ShowAds dispatches by location: the main menu rotates the preferred network through curAdsId
 * with fallbacks, and most other locations use Chartboost interstitials. Chartboost callbacks,
 * subscribed only while enabled, restart the cooldown, make a loading scene wait or resume, and
 * advance the rotation after repeated main-menu load failures.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;


public class AdsManager : MonoBehaviour
{
	public Market market;
	public string bundleVersion;
	public string adcolonyAppId_GP;
	public string adcolonyZone_GP;
	public string adcolonyZoneV4VC_GP;
	public string adcolonyAppId_Amazon;
	public string adcolonyZone_Amazon;
	public string adcolonyZoneV4VC_Amazon;
	public string unityadsGameId;
	public string unityadsZoneV4VC;

	public bool adsInMainMenu;
	public bool adsInGarage;

	public bool adsInPreview;
	public bool adsAtPause;
	public bool adsAtMissionEnd;

	public bool adsAtQuit;

	/// <summary>
	/// Cooldown in seconds after an ad is shown. Start also uses it to delay the first ad.
	/// </summary>
	public float delayBetweenAds;

	public bool autoLoadNextScene;
	public string levelName;


	/// <summary>
	/// Preferred main-menu network: 0 is AdColony, 1 is Unity Ads and 2 is Chartboost. It cycles 0,
	/// 1, 2, 0.
	/// </summary>
	private int curAdsId;

	private int curAdsV4VCId;

	private string adcolonyAppId;
	private string adcolonyZone;
	private string adcolonyZoneV4VC;


	/// <summary>
	/// Stays false until the cooldown runs out. It gates every location except MoreGames, and at
	/// Quit it only gates showing the ad, not exiting.
	/// </summary>
	private bool itsTimeToShowAds;
	private float timeToShowAdsDelay;
	/// <summary>
	/// Counts Chartboost main-menu load failures since the last ResetAdsTimer.
	/// </summary>
	private int fail;


	public static AdsManager Instance { get; private set; }

	void Awake()
	{
		// A later copy destroys itself and returns, so Instance keeps pointing at the first
		// manager across scene loads.
		if(Instance)
		{
			DestroyImmediate(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
		Instance = this;
	}



	void OnEnable()
	{
		//Listen to any events that you want to (refer to the documentation for all events)
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
	}

	void OnDisable()
	{
		//Remove event handlers
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}

	// Use this for initialization
	void Start ()
	{
		AdColony.OnV4VCResult = OnV4VCResult;

		if(market == Market.GooglePlay)
		{
			if(unityadsGameId != null && !unityadsGameId.Equals(string.Empty))
				Advertisement.Initialize(unityadsGameId);
		}

		// For any other market adcolonyAppId stays null, so AdColony is never configured.
		switch(market)
		{
		case Market.GooglePlay:

			adcolonyAppId = adcolonyAppId_GP;
			adcolonyZone = adcolonyZone_GP;
			adcolonyZoneV4VC = adcolonyZoneV4VC_GP;

			break;
		case Market.Amazon:
			
			adcolonyAppId = adcolonyAppId_Amazon;
			adcolonyZone = adcolonyZone_Amazon;
			adcolonyZoneV4VC = adcolonyZoneV4VC_Amazon;

			break;
		}

		if(adcolonyAppId != null && !adcolonyAppId.Equals(string.Empty))
			AdColony.Configure(bundleVersion, adcolonyAppId, new string[] { adcolonyZone, adcolonyZoneV4VC });

		timeToShowAdsDelay = delayBetweenAds;

		// Because the manager survives scene loads, a startup scene can hold it and move straight
		// on to levelName.
		if(autoLoadNextScene)
		{
			Application.LoadLevel(levelName);
		}

		Chartboost.cacheMoreApps(CBLocation.Default);
	}

	void Update()
	{
		if(!itsTimeToShowAds)
		{
			// With delayBetweenAds = 30, the flag flips after about 30 seconds of frames. The
			// countdown then stops until something resets it.
			timeToShowAdsDelay -= Time.deltaTime;
			if(timeToShowAdsDelay < 0)
			{
				itsTimeToShowAds = true;
			}
		}

	}



	public void ShowAds(Location loc)
	{
		switch(loc)
		{
		case Location.MainMenu:
			if(adsInMainMenu && itsTimeToShowAds)
			{
				switch(curAdsId)
				{
				case 0:
					// AdColony
					if(AdColony.IsVideoAvailable(adcolonyZone))
					{
						AdColony.ShowVideoAd(adcolonyZone);
						ResetAdsTimer();
					}
					else if(market == Market.GooglePlay && Advertisement.IsReady())
					{
						Advertisement.Show();
						ResetAdsTimer();
					}
					else
					{
						// No timer reset here. didDisplayInterstitial resets it only if Chartboost
						// actually displays the ad.
						Chartboost.showInterstitial(CBLocation.MainMenu);
					}
					break;
				case 1:
					// unityads
					if(market == Market.GooglePlay && Advertisement.IsReady())
					{
						Advertisement.Show();
						ResetAdsTimer();
					}
					else
					{
						if(AdColony.IsVideoAvailable(adcolonyZone))
						{
							AdColony.ShowVideoAd(adcolonyZone);
							ResetAdsTimer();
						}
						else
						{
							Chartboost.showInterstitial(CBLocation.MainMenu);
						}
					}
					break;
				case 2:
					// Chartboost
					Chartboost.showInterstitial(CBLocation.MainMenu);
					break;
				}
			}
			break;
		case Location.Garage:
			if(adsInGarage && itsTimeToShowAds)
			{
				// Non-menu interstitials never advance curAdsId. Their display callback only
				// restarts the cooldown.
				Chartboost.showInterstitial(CBLocation.Default);
			}
			break;
		case Location.Preview:
			if(adsInPreview && itsTimeToShowAds)
			{
				Chartboost.showInterstitial(CBLocation.Default);
			}
			break;
		case Location.Pause:
			if(adsAtPause && itsTimeToShowAds)
			{
				Chartboost.showInterstitial(CBLocation.Default);
			}
			break;
		case Location.MissionEnd:
			if(adsAtMissionEnd && itsTimeToShowAds)
			{
				Chartboost.showInterstitial(CBLocation.Default);
			}
			break;
		case Location.Quit:
			if(adsAtQuit)
			{
				// On Google Play it tries Unity Ads, then AdColony, and quits after 2.1 seconds
				// either way. Otherwise it quits after 1.2 seconds without an ad.
				if(market == Market.GooglePlay)
				{
					if(Advertisement.IsReady() && itsTimeToShowAds)
					{
						Advertisement.Show();
					}
					else
					{
						if(AdColony.IsVideoAvailable(adcolonyZone) && itsTimeToShowAds)
						{
							AdColony.ShowVideoAd(adcolonyZone);
						}
					}
					Invoke("ExitFromApp", 2.1f);
				}
				else
				{
					Invoke("ExitFromApp", 1.2f);
				}
			}
			else
			{
				Invoke("ExitFromApp", 1.2f);
			}
			break;
		case Location.MoreGames:
			// Runs regardless of the cooldown, using the More Apps page cached in Start.
			Chartboost.showMoreApps(CBLocation.Default);
			break;
		}
	}


	public bool ShowAdsReward()
	{
		return false;
	}


	void RewardUser()
	{
	}


	void OnV4VCResult(bool success, string name, int amount)
	{
		if(success)
		{
			RewardUser();
		}
	}



	/// <summary>
	/// Closing or clicking an interstitial lets a loading scene continue. Displaying one makes it
	/// wait.
	/// </summary>
	void didCloseInterstitial(CBLocation location)
	{
		WaitAds(false);
	}
	void didDisplayInterstitial(CBLocation location)
	{
		WaitAds(true);
		// A main-menu display counts as a rotation step, like the AdColony and Unity Ads paths.
		// Other locations only restart the cooldown.
		if(location == CBLocation.MainMenu)
			ResetAdsTimer();
		else
		{
			itsTimeToShowAds = false;
			timeToShowAdsDelay = delayBetweenAds;
		}
	}
	void didClickInterstitial(CBLocation location)
	{
		WaitAds(false);
	}
	void didCompleteRewardedVideo(CBLocation location,int reward)
	{
		RewardUser();
	}


	/// <summary>
	/// Example: with curAdsId = 2, the third main-menu failure clears fail and wraps curAdsId to 0,
	/// so AdColony is tried first next time.
	/// </summary>
	void didFailToLoadInterstitial(CBLocation location,CBImpressionError error)
	{
		if(location == CBLocation.MainMenu)
		{
			fail++;
			if(fail == 3)
			{
				fail = 0;
				curAdsId++;
				if(curAdsId == 3)
				{
					curAdsId = 0;
				}
			}
		}
	}


	void WaitAds(bool wait)
	{
		// Only the loading scene waits for an interstitial.
		LoadingSceneController loading = FindObjectOfType<LoadingSceneController>();
		if(loading)
			loading.WaitAds(wait);
	}


	void ExitFromApp()
	{
		Application.Quit();
	}


	/// <summary>
	/// Called after any main-menu ad starts. It advances the rotation (2 wraps to 0), restarts the
	/// cooldown and clears the failure count.
	/// </summary>
	void ResetAdsTimer()
	{
		curAdsId++;
		if(curAdsId == 3)
		{
			curAdsId = 0;
		}

		itsTimeToShowAds = false;
		timeToShowAdsDelay = delayBetweenAds;

		fail = 0;
	}
}
