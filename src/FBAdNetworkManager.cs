using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;
/// <summary>
/// Banner ads from Audience Network, shown only while no "MainScreen" object exists; a failed load
/// hands the banner over to MoPub.
/// </summary>
public class FBAdNetworkManager : MonoBehaviour
{
    public AdView adView;
    public bool isFBAdShow = false;
    public bool isBannerAvaiable = false;
    public bool isGameStart = false;
    private void OnEnable()
    {
        // Puts back the handlers OnDisable took off a view that is kept for reuse.
        if (adView)
        {
            adView.adViewDidLoad += AdViewLoadedSuccess;
            adView.AdViewDidFailWithError += AdViewLoadedFailed;
            adView.AdViewDidClick += AdViewClicked;
        }
    }
    private void OnDisable()
    {
        // The view may already be disposed and nulled by RemoveFBAdBanner, so only detach handlers
        // when one exists.
        if (adView)
        {
            adView.adViewDidLoad -= AdViewLoadedSuccess;
            adView.AdViewDidFailWithError -= AdViewLoadedFailed;
            adView.AdViewDidClick -= AdViewClicked;
        }
    }
    private void AdViewLoadedSuccess()
    {
        isBannerAvaiable = true;
        // A banner that finishes loading while the main menu is open is kept but not shown.
        if (GameObject.Find("MainScreen") == null)
        {
            // Clear the game's own banner first so the two do not overlap at the bottom.
            GameController.instance.BannerAdRemove();
            // Show takes a vertical offset in the SDK's units, not raw pixels; subtracting the 50
            // of BANNER_HEIGHT_50 places the banner's top edge that far above the bottom so it
            // sits flush.
            double height = AudienceNetwork.Utility.AdUtility.convert(Screen.height);
            adView.Show(height - 50);
            GameController.instance.isNativeCalled = true;
            isFBAdShow = true;
        }
    }
    private void AdViewLoadedFailed(string Error)
    {
        isBannerAvaiable = false;
        // Fallback: every failed load asks MoPub for a bottom banner, so repeated failures each
        // trigger a new MoPub request.
        MoPubAdManager.instance.LoadBannerBottom();
    }
    private void AdViewClicked()
    {
    }
    /// <summary>
    /// Load & Show Banner Ads
    /// Call this method when you want to show banner.
    /// </summary>
    public void LoadFBAdBanner()
    {
        // Reuse the existing view when present; after RemoveFBAdBanner it is null and a fresh view
        // with its handlers is built instead.
        if (adView)
        {
            adView.LoadAd();
        }
        else
        {
            adView = new AdView(Constants.FBAd_Placement_ID, AdSize.BANNER_HEIGHT_50);
            // Register the ad view for automatic impression logging.
            adView.Register(this.gameObject);
            // Set delegates to get notified on changes or when the user interacts with the ad.
            adView.adViewDidLoad += AdViewLoadedSuccess;
            adView.AdViewDidFailWithError += AdViewLoadedFailed;
            adView.AdViewDidClick += AdViewClicked;

            adView.LoadAd();
        }
    }
    /// <summary>
    /// Remove & Unregister the Ads
    /// Call this method when you want to hide banner.
    /// </summary>
    public void RemoveFBAdBanner()
    {
        // Detach before Dispose so no callback reaches this object through a released view.
        if (adView)
        {
            adView.adViewDidLoad -= AdViewLoadedSuccess;
            adView.AdViewDidFailWithError -= AdViewLoadedFailed;
            adView.AdViewDidClick -= AdViewClicked;

            adView.Dispose();
            adView = null;
        }
        isBannerAvaiable = false;
    }
    public void ShowBanner()
    {
        if (adView)
        {
            adView.Show(AudienceNetwork.Utility.AdUtility.convert(Screen.height) - 50);
            isFBAdShow = true;
        }
    }
    public static FBAdNetworkManager instance;

    // Use this for initialization
    void Awake()
    {
        // The first instance wins; later ones do not replace the static reference.
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {
        if (Debug.isDebugBuild)
        {
            string DeviceID = string.Empty;
            UtilityPack utilsPack = null;
            // Always true here, so the device ID is fetched on every debug-build start.
            if (utilsPack == null)
            {
                utilsPack = UtilityPack.getInstance();
                utilsPack.init();
                DeviceID = utilsPack.GetDeviceID();
            }
            // Registers this device as a test device, only in debug builds.
            AdSettings.AddTestDevice(DeviceID);

        }
        // Create a banner's ad view.
        adView = new AdView(Constants.FBAd_Placement_ID, AdSize.BANNER_HEIGHT_50);
        // Register the ad view for automatic impression logging.
        adView.Register(this.gameObject);
        // Set delegates to get notified on changes or when the user interacts with the ad.
        adView.adViewDidLoad += AdViewLoadedSuccess;
        adView.AdViewDidFailWithError += AdViewLoadedFailed;   
        adView.AdViewDidClick += AdViewClicked;
    }
}
