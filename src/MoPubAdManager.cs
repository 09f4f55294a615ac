/*
 * Wraps MoPub banner and interstitial calls behind a singleton that is looked up or created on
 * first use, and reacts to MoPubManager's static events. Handlers are attached in OnEnable and
 * detached in OnDisable, so callbacks only arrive while the component is enabled. A loaded banner
 * is shown, and GameController's flags are set, only when no "MainScreen" object exists. A loaded
 * interstitial is shown at once unless gameplay is running.
 */
using UnityEngine;
using System.Collections.Generic;
public class MoPubAdManager : MonoBehaviour
{
    //IOS AD UNITS TOP
    string _bannerAdUnit_50 = "YOUR_MOPUB_BANNER_AD_UNIT_50";
    string _interstitialAdUnit_50 = "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_50";
    string _bannerAdUnit_90 =  "YOUR_MOPUB_BANNER_AD_UNIT_90";
    string _interstitialAdUnit_90 =  "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_90";

    static MoPubAdManager _instance = null;
    /// <summary>
    /// Later reads return the cached manager, so FindObjectOfType only runs while the cache is
    /// null.
    /// </summary>
    public static MoPubAdManager instance
    {
        get
        {
            if (_instance == null)
            {
                // The scene's manager, or else one added to a new object, so Unity starts and
                // enables it and its callbacks are registered.
                _instance = FindObjectOfType<MoPubAdManager>();
                if (_instance == null)
                {
                    _instance = new GameObject("MoPubAdManager").AddComponent<MoPubAdManager>();
                }
            }
            return _instance;
        }
    }
    /// <summary>
    /// Runs once, when Unity starts the component, including one created by the instance getter.
    /// </summary>
    void Start()
    {
        MoPub.initializeRewardedVideo();
    }
    public static event System.Action<string> OnInterOpended;

    public void LoadBannerTop()
    {
        MoPub.createBanner(_bannerAdUnit_50, MoPubAdPosition.TopCenter);
    }

    /// <summary>
    /// The Audience Network banner's load failure calls this, so MoPub takes the bottom slot. The
    /// banner only appears once onAdLoadedEvent shows it.
    /// </summary>
    public void LoadBannerBottom()
    {
        Debug.LogError("1212 Load banner bottom called");
        MoPub.createBanner(_bannerAdUnit_50, MoPubAdPosition.BottomCenter);
    }
    public void DestroyBanner()
    {
        MoPub.destroyBanner();
    }
    /// <summary>
    /// Only hides the banner: isBannerAvaiable stays true and the banner stays created, so
    /// ShowBanner can bring it back.
    /// </summary>
    public void HideBanner()
    {
        MoPub.showBanner(false);
    }
    /// <summary>
    /// Set on every banner load, even one kept hidden because MainScreen exists. Only
    /// RemoveAdBanner clears it.
    /// </summary>
    public bool isBannerAvaiable = false;
    public void ShowBanner()
    {
        MoPub.showBanner(true);
    }
    public void RemoveAdBanner()
    {
        DestroyBanner();
        isBannerAvaiable = false;
    }
    public void LoadInterstitialAd()
    {
        MoPub.requestInterstitialAd(_interstitialAdUnit_50, string.Empty);
    }
    /// <summary>
    /// Uses the same unit that LoadInterstitialAd requested, so it shows that loaded ad.
    /// </summary>
    public void ShowInterstitialAd()
    {
        MoPub.showInterstitialAd(_interstitialAdUnit_50);
    }

    /// <summary>
    /// Builds a new list on each call, holding three settings in order: AdColony, Chartboost, then
    /// Vungle.
    /// </summary>
    List<MoPubMediationSetting> getMediationSettings()
    {
        var adColonySettings = new MoPubMediationSetting("AdColony");
        adColonySettings.Add("withConfirmationDialog", true);
        adColonySettings.Add("withResultsDialog", true);

        var chartboostSettings = new MoPubMediationSetting("Chartboost");
        chartboostSettings.Add("customId", "the-user-id");

        var vungleSettings = new MoPubMediationSetting("Vungle");
        vungleSettings.Add("userId", "the-user-id");
        vungleSettings.Add("cancelDialogBody", "Cancel Body");
        vungleSettings.Add("cancelDialogCloseButton", "Shut it Down");
        vungleSettings.Add("cancelDialogKeepWatchingButton", "Watch On");
        vungleSettings.Add("cancelDialogTitle", "Cancel Title");

        List<MoPubMediationSetting> mediationSettings = new List<MoPubMediationSetting>();
        mediationSettings.Add(adColonySettings);
        mediationSettings.Add(chartboostSettings);
        mediationSettings.Add(vungleSettings);
        return mediationSettings;
    }
    /// <summary>
    /// The MoPubManager events are static, so each subscription needs its matching removal in
    /// OnDisable. Otherwise a disabled or destroyed manager would go on receiving callbacks.
    /// </summary>
    void OnEnable()
    {
        // listen to all events
        MoPubManager.onAdLoadedEvent += onAdLoadedEvent;
        MoPubManager.onAdFailedEvent += onAdFailedEvent;
        MoPubManager.onAdClickedEvent += onAdClickedEvent;
        MoPubManager.onAdExpandedEvent += onAdExpandedEvent;
        MoPubManager.onAdCollapsedEvent += onAdCollapsedEvent;
        MoPubManager.onInterstitialLoadedEvent += onInterstitialLoadedEvent;
        MoPubManager.onInterstitialFailedEvent += onInterstitialFailedEvent;
        MoPubManager.onInterstitialShownEvent += onInterstitialShownEvent;
        MoPubManager.onInterstitialClickedEvent += onInterstitialClickedEvent;
        MoPubManager.onInterstitialDismissedEvent += onInterstitialDismissedEvent;
        MoPubManager.onInterstitialExpiredEvent += onInterstitialExpiredEvent;
    }
    void OnDisable()
    {
        // remove event handlers
        MoPubManager.onAdLoadedEvent -= onAdLoadedEvent;
        MoPubManager.onAdFailedEvent -= onAdFailedEvent;
        MoPubManager.onAdClickedEvent -= onAdClickedEvent;
        MoPubManager.onAdExpandedEvent -= onAdExpandedEvent;
        MoPubManager.onAdCollapsedEvent -= onAdCollapsedEvent;
        MoPubManager.onInterstitialLoadedEvent -= onInterstitialLoadedEvent;
        MoPubManager.onInterstitialFailedEvent -= onInterstitialFailedEvent;
        MoPubManager.onInterstitialShownEvent -= onInterstitialShownEvent;
        MoPubManager.onInterstitialClickedEvent -= onInterstitialClickedEvent;
        MoPubManager.onInterstitialDismissedEvent -= onInterstitialDismissedEvent;
        MoPubManager.onInterstitialExpiredEvent -= onInterstitialExpiredEvent;
    }
    #region Banner callback handlers

    /// <summary>
    /// The height argument is ignored. The banner position was already fixed by createBanner.
    /// </summary>
    void onAdLoadedEvent(float height)
    {
        isBannerAvaiable = true;
        // The name lookup runs on each load. While MainScreen exists, the loaded banner is kept
        // but stays hidden.
        if (GameObject.Find("MainScreen") == null)
        {
            Debug.Log("Banner Ad Remove :: mobpub onAdLoadedEvent");
            GameController.instance.BannerAdRemove();
            MoPub.showBanner(true);
            GameController.instance.isMopubAdShow = true;
            GameController.instance.isNativeCalled = true;
        }
    }

    /// <summary>
    /// Only logs: isBannerAvaiable keeps its earlier value and no other network is asked for a
    /// banner.
    /// </summary>
    void onAdFailedEvent()
    {
        Debug.Log(" 1212 onAdFailedEvent");
    }

    void onAdClickedEvent()
    {
        Debug.Log(" 1212 onAdClickedEvent");
    }

    void onAdExpandedEvent()
    {
        Debug.Log(" 1212 onAdExpandedEvent");
    }

    void onAdCollapsedEvent()
    {
        Debug.Log(" 1212 onAdCollapsedEvent");
    }

    #endregion

    #region Interstitial callback handlers

    void onInterstitialLoadedEvent()
    {
        Debug.Log(" 1212 onInterstitialLoadedEvent");
        // During gameplay the loaded interstitial is not shown here. It waits until
        // ShowInterstitialAd is called.
        if (!GameController.instance.isGamePlay)
        {
            ShowInterstitialAd();
        }
    }

    void onInterstitialFailedEvent()
    {
        Debug.Log(" 1212 onInterstitialFailedEvent");
    }

    void onInterstitialShownEvent()
    {
        Debug.Log(" 1212 onInterstitialShownEvent");
    }

    void onInterstitialClickedEvent()
    {
        Debug.Log(" 1212 onInterstitialClickedEvent");
    }

    void onInterstitialDismissedEvent()
    {
        Debug.Log(" 1212 onInterstitialDismissedEvent");
    }

    void onInterstitialExpiredEvent()
    {
        Debug.Log(" 1212 onInterstitialExpiredEvent");
    }
    #endregion
}
