/*
 * Single persistent ad and analytics hub. The first instance registers itself as
 * GameController.integration and survives scene loads, while later copies destroy themselves in
 * Awake. It sets up Unity Ads, AdMob and Firebase Analytics, and SDK event handlers track whether
 * an AdMob interstitial and rewarded video are ready. Rewarded videos are started with a
 * reward-type string stored in RewardType; when either network reports completion, OnVideoComplete
 * grants the matching reward and clears it. The Show* methods chain fallbacks between AdMob, Unity
 * Ads and a custom ad loader, and banners are cached per scene object in a static dictionary.
 */
using AndroidAdMob;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class IntegrationManager : MonoBehaviour
{
    private StoreController ref_StoreController;

    /// <summary>
    /// Set by the first instance; it is static so every later copy sees it and destroys itself.
    /// </summary>
    private static bool isAlReady;

    private MainUIController ref_MainUIController;

    private string InterstitialAdUnitID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

    private string BannerAdUnitID = "YOUR_ADMOB_BANNER_UNIT_ID";

    private string RewardedVideoAdUnitID = "YOUR_ADMOB_REWARDED_VIDEO_UNIT_ID";

    /// <summary>
    /// Set by the interstitial loaded event and cleared by the opened event; requesting a show does
    /// not clear it.
    /// </summary>
    private bool IsInterstisialsAdReady;

    /// <summary>
    /// Set when AdMob reports a loaded rewarded video and cleared when one is closed. The UI reads
    /// it to decide whether AdMob can serve as the fallback.
    /// </summary>
    [HideInInspector]
    public bool IsRewardedVideoAdReady;

    private GoogleMobileAdBanner banner2;

    public GADBannerSize size = GADBannerSize.SMART_BANNER;

    public TextAnchor anchor = TextAnchor.LowerCenter;

    /// <summary>
    /// Reward chosen when a video is started; OnVideoComplete reads it and then clears it.
    /// </summary>
    private string RewardType = string.Empty;

    /// <summary>
    /// Static, so a banner created in one scene stays cached under its key for later ones.
    /// </summary>
    private static Dictionary<string, GoogleMobileAdBanner> _refisterdBanners;

    public static Dictionary<string, GoogleMobileAdBanner> registerdBanners
    {
        get
        {
            if (IntegrationManager._refisterdBanners == null)
            {
                IntegrationManager._refisterdBanners = new Dictionary<string, GoogleMobileAdBanner>();
            }
            return IntegrationManager._refisterdBanners;
        }
    }

    /// <summary>
    /// Cache key for this object's banner, derived from the GameObject's name.
    /// </summary>
    public string sceneBannerId
    {
        get
        {
            return string.Concat("Banner_", this.gameObject.name);
        }
    }

    /// <summary>
    /// AdMob's reward callback. The reward name and amount passed by the SDK are ignored in favour
    /// of RewardType.
    /// </summary>
    private void AdmobRewardedVideoComplete(string reward, int amount)
    {
        MonoBehaviour.print("RewardedVideoCompleted");
        this.OnVideoComplete();
        this.LogEvent("Admob_RewardedVideoComplete", string.Concat("RewardName ", this.RewardType), "Completed");
    }

    private void Awake()
    {
        if (IntegrationManager.isAlReady)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        // Registered before DontDestroyOnLoad, so callers can reach the hub through GameController
        // from this point on.
        Singleton<GameController>.Instance.integration = this;
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        IntegrationManager.isAlReady = true;
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        FirebaseAnalytics.Init();
        FirebaseAnalytics.SetEnabled(true);
        FirebaseAnalytics.SetMinimumSessionDuration(10000L);
        FirebaseAnalytics.SetSessionTimeoutDuration(1800000L);
        Client.Init(this.BannerAdUnitID);
        Client.SetInterstisialsUnitID(this.InterstitialAdUnitID);
        SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.SetRewardedVideoAdUnitID(this.RewardedVideoAdUnitID);
        // Subscriptions are made only on the surviving instance. Ad loads are requested straight
        // away so the readiness flags can become true.
        Client.OnInterstitialLoaded += this.OnInterstisialsLoaded;
        Client.OnInterstitialOpened += this.OnInterstisialsOpen;
        SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.OnRewardedVideoLoaded += this.HandleOnRewardedVideoLoaded;
        SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.OnRewardedVideoAdClosed += this.HandleOnRewardedVideoAdClosed;
        SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.OnRewarded += this.AdmobRewardedVideoComplete;
        SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();
        SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.LoadRewardedVideo();
    }

    private void Start()
    {
        if (this.ref_StoreController == null)
        {
            this.ref_StoreController = UnityEngine.Object.FindObjectOfType<StoreController>();
        }
        if (this.ref_MainUIController == null)
        {
            this.ref_MainUIController = UnityEngine.Object.FindObjectOfType<MainUIController>();
        }
    }

    private void HandleOnRewardedVideoAdClosed()
    {
        this.IsRewardedVideoAdReady = false;
    }

    private void HandleOnRewardedVideoLoaded()
    {
        this.IsRewardedVideoAdReady = true;
    }

    /// <summary>
    /// Only a finished Unity video grants a reward. Skipped or failed plays leave RewardType set
    /// until the next video overwrites it.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                {
                    Debug.LogError("The ad failed to be shown.");
                    break;
                }
            case ShowResult.Skipped:
                {
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                }
            case ShowResult.Finished:
                {
                    Debug.Log("The ad was successfully shown.");
                    this.OnVideoComplete();
                    this.LogEvent("Unity_RewardedVideoComplete", string.Concat("RewardName ", this.RewardType), "Completed");
                    break;
                }
        }
    }

    public void HideBanner()
    {
        if (!IntegrationManager.registerdBanners.ContainsKey(this.sceneBannerId))
        {
            return;
        }
        GoogleMobileAdBanner banner = IntegrationManager.registerdBanners[this.sceneBannerId];
        // If the banner is still loading, it is stopped from appearing on arrival instead of being
        // hidden.
        if (!banner.IsLoaded)
        {
            banner.ShowOnLoad = false;
            return;
        }
        if (banner.IsOnScreen)
        {
            banner.Hide();
        }
    }

    public bool isUnityRewardedVideoLoaded()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public void LogEvent(string Category, string Action, string label)
    {
        // Sends Category as the event name, with action and label as parameters.
        FirebaseAnalytics.LogEvent(Category, new Dictionary<string, object> { { "action", Action }, { "label", label } });
    }

    public void LogEventWithValue(string Category, string Action, string label, int value)
    {
        FirebaseAnalytics.LogEvent(Category, new Dictionary<string, object> { { "action", Action }, { "label", label }, { "value", value } });
    }

    public void LogScreen(string screenName)
    {
        FirebaseAnalytics.LogEvent(screenName, null);
    }

    private void OnInterstisialsLoaded()
    {
        this.IsInterstisialsAdReady = true;
    }

    private void OnInterstisialsOpen()
    {
        this.IsInterstisialsAdReady = false;
    }

    /// <summary>
    /// Dispatches on RewardType: MediKit gives 1 medikit, FreeCash 200 coins, Grenade and
    /// GrenadeOnGameOver 5 grenades each, and FreeCash500 500 coins. Each branch also updates the
    /// matching UI found in the current scene.
    /// </summary>
    private void OnVideoComplete()
    {
        if (this.ref_MainUIController == null)
        {
            this.ref_MainUIController = UnityEngine.Object.FindObjectOfType<MainUIController>();
        }
        if (this.RewardType.Equals("MediKit"))
        {
            Singleton<GameController>.Instance.ref_StoreManager.GiveMediKit(1);
            UnityEngine.Object.FindObjectOfType<BaseUI>().ShowRewardSecuessPopUp();
            this.RewardType = string.Empty;
            return;
        }
        if (this.RewardType.Equals("FreeCash"))
        {
            Singleton<GameController>.Instance.ref_StoreManager.addCoins(200);
            UnityEngine.Object.FindObjectOfType<MainUIController>().ShowRewardSecuessPopUp();
            this.RewardType = string.Empty;
            return;
        }
        if (this.RewardType.Equals("Grenade"))
        {
            Singleton<GameController>.Instance.ref_StoreManager.GiveGrenade(5);
            UnityEngine.Object.FindObjectOfType<InGameUIController>().OpenVideoSuccessful();
            this.RewardType = string.Empty;
            return;
        }
        if (this.RewardType.Equals("GrenadeOnGameOver"))
        {
            Singleton<GameController>.Instance.ref_StoreManager.GiveGrenade(5);
            UnityEngine.Object.FindObjectOfType<BaseUI>().ShowRewardSecuessPopUp();
            this.RewardType = string.Empty;
            return;
        }
        // Every type not matched above lands here, including an empty one, and earns 100 coins
        // plus the store's rewarded-video panel; only "FreeCash500" skips this branch and
        // continues to the 500-coin grant.
        if (!this.RewardType.Equals("FreeCash500"))
        {
            Singleton<GameController>.Instance.ref_StoreManager.addCoins(100);
            if (this.ref_StoreController == null)
            {
                this.ref_StoreController = UnityEngine.Object.FindObjectOfType<StoreController>();
            }
            this.ref_StoreController.rewardedVideoPanel.SetActive(true);
            this.ref_StoreController.updateTotalCoinsText();
            return;
        }
        Singleton<GameController>.Instance.ref_StoreManager.addCoins(500);
        this.ref_MainUIController.updateTotalCoinsText();
        // The follow-up pop-up offers another video, with the "WatchVideo" action and an exit
        // button.
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.ref_MainUIController.PopUp);
        gameObject.transform.SetParent(this.ref_MainUIController.transform, false);
        gameObject.GetComponent<GenericPopUp>().SetPopUp("REWARDED VIDEO COMPLETE", "CONGRATULATIONS YOU HAVE BEEN REWARDED WITH 500 CASH", "WATCH VIDEO", "WatchVideo", true);
    }

    /// <summary>
    /// This fallback pattern is shared by the ShowAdmob_* methods: an AdMob interstitial if one is
    /// ready, otherwise the named alternative.
    /// </summary>
    public void ShowAdmob_CustomFeatureAd()
    {
        if (this.IsInterstisialsAdReady)
        {
            this.ShowAdmobAd();
            return;
        }
        CustomDataLoader.Instacne.ShowFeatureAd();
    }

    public void ShowAdmob_RandomCustomAd()
    {
        if (this.IsInterstisialsAdReady)
        {
            this.ShowAdmobAd();
            return;
        }
        CustomDataLoader.Instacne.ShowCustomAd();
    }

    public void ShowAdmob_Unity()
    {
        if (this.IsInterstisialsAdReady)
        {
            this.ShowAdmobAd();
            return;
        }
        this.ShowUnityAd();
    }

    public void ShowAdmob_Unity_RandomCustomAd()
    {
        if (this.IsInterstisialsAdReady)
        {
            this.ShowAdmobAd();
            return;
        }
        // Second fallback: a Unity ad if one is ready, and otherwise the custom ad loader.
        if (Advertisement.IsReady())
        {
            this.ShowUnityAd();
            return;
        }
        CustomDataLoader.Instacne.ShowCustomAd();
    }

    /// <summary>
    /// The next interstitial is requested right after showing, so one can be ready for the
    /// following call. The ready flag is cleared by the opened event, not here.
    /// </summary>
    public void ShowAdmobAd()
    {
        SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.ShowInterstitialAd();
        SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();
    }

    /// <summary>
    /// RewardType is stored before showing so the completion callback knows what to grant.
    /// </summary>
    public void ShowAdmobRewardedVideo(string rewardType)
    {
        this.RewardType = rewardType;
        SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.ShowRewardedVideo();
        SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.LoadRewardedVideo();
    }

    /// <summary>
    /// Creates and caches the banner on the first call for this key. It is shown only if it has
    /// already loaded and is not on screen.
    /// </summary>
    public void ShowBanner()
    {
        GoogleMobileAdBanner banner;
        if (IntegrationManager.registerdBanners.ContainsKey(this.sceneBannerId))
        {
            banner = IntegrationManager.registerdBanners[this.sceneBannerId];
        }
        else
        {
            banner = SA.Common.Pattern.Singleton<AndroidAdMobController>.Instance.CreateAdBanner(this.anchor, this.size);
            IntegrationManager.registerdBanners.Add(this.sceneBannerId, banner);
        }
        if (banner.IsLoaded && !banner.IsOnScreen)
        {
            banner.Show();
        }
    }

    public void ShowUnity_Admob()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
            return;
        }
        this.ShowAdmobAd();
    }

    public void ShowUnityAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    /// <summary>
    /// If no Unity rewarded video is ready, nothing plays, but RewardType is still overwritten.
    /// </summary>
    public void ShowUnityRewardedVideo(string reward)
    {
        this.RewardType = reward;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions showOption = new ShowOptions()
            {
                resultCallback = this.HandleShowResult
            };
            Advertisement.Show("rewardedVideo", showOption);
        }
    }
}
