/*
 * Backs a quit confirmation: Yes saves game data, flags the quit in PlayerPrefs, removes the
 * banner and interstitial ads and exits; No only closes the window. Both buttons act only while
 * the game controller accepts touch.
 */
using UnityEngine;
using System.Collections;

public class QuitGame : MonoBehaviour {

    public void OnYesButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.DisableTouchForDelay(0.5f, true); StartCoroutine(onYes());
        }
    }

    public void OnNoBtnPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.OnCloseButtonPressed();
        }
    }

    IEnumerator onYes()
    {
    
        GameController.instance.DisableTouch();
        GameDataManager.instance.SaveXMLData();
        PlayerPrefs.SetInt("isGameQuitCalled", 1);
        FBAdNetworkManager.instance.RemoveFBAdBanner();
        FBAdNetworkManager.instance.isGameStart = false;
        FBInterstitialAdsController.instance.RemoveFBAdInterstitial();
        MoPubAdManager.instance.RemoveAdBanner();
        // The application quits half a second after this teardown, in scaled time.
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }
}
