/*
 * Drives the rescue popup that offers to revive a lost game, either by a rewarded video or for 200
 * coins. While enabled it pauses the game, counts a clock label down once a second, and reveals
 * the close button when the label reads 8. Both rescue paths dispatch on
 * GamePlayController.CurrentGameMode to that mode's singleton. They call HideBlood then
 * RescueGame, except for BE_A_KILLER_MODE, which gets only RescueGame. The video path pays only
 * when CurrentVideoScreen is Rescue and isWatchVideoOnRescue is set. Closing without a rescue
 * shows the mode's game-over screen or animation after 0.5 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Rescue : MonoBehaviour {

    GameObject ClockText;
    public bool isWatchVideoOnRescue = true;

	// Use this for initialization
    void OnEnable () {
        // This is paired with the unpause in OnDisable, so the game stays paused while this popup
        // is enabled.
        GameController.instance.isGamePaused = true;
        IronSourceAds.OnAdVideoCompleted += IronSourceAds_OnAdVideoCompleted;
        IronSourceAds.OnAdVideoFailed += IronSourceAds_OnAdVideoFailed;
        ClockText = transform.Find("AlarmClock/Clock").gameObject;
        StartCoroutine("StartTimer");
        // The video button is revealed only if internet and a video ad are both ready at opening;
        // otherwise the prefab's own layout is kept and nothing checks again later.
        if (GameController.instance.isInternetAvailable() && IronSourceAds.Instance.IsAdAvailable(IronSourceAds.AdType.Video))
        {
            SetLayout();
        }
	}

    void OnDisable()
    {
        IronSourceAds.OnAdVideoCompleted -= IronSourceAds_OnAdVideoCompleted;
        IronSourceAds.OnAdVideoFailed -= IronSourceAds_OnAdVideoFailed;
        GameController.instance.isGamePaused = false;

        // ScreenCanvas may be null; when it is present, its GraphicRaycaster is turned back on so
        // that canvas accepts pointer input again.
        if (GameController.instance.ScreenCanvas != null)
        {
            GameController.instance.ScreenCanvas.GetComponent<GraphicRaycaster>().enabled = true;
        }
    }

    void SetLayout()
    {
        transform.Find("Btn-RescueVideo").gameObject.SetActive(true);
        transform.Find("Btn-RescueCoins").localPosition = new Vector3(-175, -68, 0);
        transform.Find("Btn-RescueVideo").localPosition = new Vector3(129, -68, 0);
    }

    /// <summary>
    /// Each run waits 1 s, parses the label, writes it back one lower, and restarts itself by name
    /// until the value hits 0. Starting from 10, the label reads 9 after 1 s and 8 after 2 s, when
    /// the close button appears, and the count stops at 0 after 10 s. Reaching 0 only stops the
    /// count; it does not close the popup.
    /// </summary>
    IEnumerator StartTimer()
    {
        yield return new WaitForSeconds(1f);

        int clockTimer = 0;
        int.TryParse(ClockText.GetComponent<Text>().text, out clockTimer);

        clockTimer--;

        ClockText.GetComponent<Text>().text = "" + clockTimer;

        if (clockTimer != 0)
        {
            StartCoroutine("StartTimer");
        }
        else
        {
            StopCoroutine("StartTimer");
        }

        if (clockTimer == 8)
        {
            EnableCloseButton();
        }
    }

    void EnableCloseButton()
    {
        transform.Find("Btn-CloseRescue").gameObject.SetActive(true);
    }

    #region IronSourceCallback

    void IronSourceAds_OnAdVideoFailed()
    {
        GameController.instance.CurrentVideoScreen = "";
    }

    /// <summary>
    /// There are two guards here. The tag rejects videos started from other screens, such as
    /// AwayPopup. The flag is cleared on the first payout, so a second completion cannot revive
    /// again.
    /// </summary>
    void IronSourceAds_OnAdVideoCompleted()
    {
        if(isWatchVideoOnRescue && GameController.instance.CurrentVideoScreen == "Rescue")
        {
            GameController.instance.CurrentVideoScreen = "";
            isWatchVideoOnRescue = false;
            // Records in PlayerPrefs that a rescue was paid for by video.
            PlayerPrefs.SetInt("IronSourceAds_OnAdVideoCompleted_Rescue", 1);
            switch (GamePlayController.CurrentGameMode)
            {
                case GamePlayController.GameMode.GUILLITION_MODE:
                    GamePlay_Guillition.instance.HideBlood();
                    GamePlay_Guillition.instance.RescueGame();
                    break;
                case GamePlayController.GameMode.SAW_MODE:
                    GamePlay_Saw.instance.HideBlood();
                    GamePlay_Saw.instance.RescueGame();
                    break;
                case GamePlayController.GameMode.BE_A_KILLER_MODE:
                    GamePlay_BeaKiller.instance.RescueGame();
                    break;
                case GamePlayController.GameMode.RAPIDFORECE_MODE:
                    GamePlay_RapidForce.instance.HideBlood();
                    GamePlay_RapidForce.instance.RescueGame();
                    break;
                case GamePlayController.GameMode.SURVIVAL_MODE:
                    GamePlay_Survival.instance.HideBlood();
                    GamePlay_Survival.instance.RescueGame();
                    break;
                case GamePlayController.GameMode.TRANSFORMER_MODE:
                    GamePlay_Transformer.instance.HideBlood();
                    GamePlay_Transformer.instance.RescueGame();
                    break;
                case GamePlayController.GameMode.WRECKLESS_MODE:
                    GamePlay_WrecklessMode.instance.HideBlood();
                    GamePlay_WrecklessMode.instance.RescueGame();
                    break;
            }
            // Closes the popup through GameController once the mode has been revived.
            GameController.instance.OnBackButtonPressed(true);
            GameController.instance.DisableTouchForDelay(0.5f, false);
        }
    }

        #endregion

        #region Button_Callbacks

    public void OnWatchVideoPressed()
    {
        GameController.instance.DisableTouchForDelay(0.0f, true);
        // Without internet or a ready ad, nothing else happens and no message is shown.
        if (GameController.instance.isInternetAvailable() && IronSourceAds.Instance.IsAdAvailable(IronSourceAds.AdType.Video))
        {
            GameController.instance.CurrentVideoScreen = "Rescue";
            isWatchVideoOnRescue = true;
            IronSourceAds.Instance.ShowRewardedVideo("Rescue");
        }
    }

    public void OnCoinsRescuePressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            // The flag is set first so a later video can still pay if the player lacks coins; the
            // success branch clears it to block a video payout after coins are spent.
            isWatchVideoOnRescue = true;

            // A rescue costs 200 coins. With 250 coins the player keeps 50 and is revived; with
            // 150 the shop opens instead and nothing is charged.
            if (GameController.Coins >= 200)
            {
                isWatchVideoOnRescue = false;
                GameController.Coins -= 200;
                GameController.instance.UpdateGameCurrencyFromConstans(0);
                // Modes not listed in the switch are not revived, but the popup still closes.
                switch (GamePlayController.CurrentGameMode)
                {
                    case GamePlayController.GameMode.GUILLITION_MODE:
                        GamePlay_Guillition.instance.HideBlood();
                        GamePlay_Guillition.instance.RescueGame();
                        break;
                    case GamePlayController.GameMode.SAW_MODE:
                        GamePlay_Saw.instance.HideBlood();
                        GamePlay_Saw.instance.RescueGame();
                        break;
                    case GamePlayController.GameMode.BE_A_KILLER_MODE:
                        GamePlay_BeaKiller.instance.RescueGame();
                        break;
                    case GamePlayController.GameMode.RAPIDFORECE_MODE:
                        GamePlay_RapidForce.instance.HideBlood();
                        GamePlay_RapidForce.instance.RescueGame();
                        break;
                    case GamePlayController.GameMode.SURVIVAL_MODE:
                        GamePlay_Survival.instance.HideBlood();
                        GamePlay_Survival.instance.RescueGame();
                        break;
                    case GamePlayController.GameMode.TRANSFORMER_MODE:
                        GamePlay_Transformer.instance.HideBlood();
                        GamePlay_Transformer.instance.RescueGame();
                        break;
                    case GamePlayController.GameMode.WRECKLESS_MODE:
                        GamePlay_WrecklessMode.instance.HideBlood();
                        GamePlay_WrecklessMode.instance.RescueGame();
                        break;
                }
                GameController.instance.OnBackButtonPressed(true);
                GameController.instance.DisableTouchForDelay(0.5f, true);
            }
            else
            {
                // ActivatedTab is stored as 2 before the shop prefab is spawned from Resources and
                // pushed as a new window.
                PlayerPrefs.SetInt("ActivatedTab", 2);
                GameObject goShop = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Shop");
                GameController.instance.DisableTouchForDelay(0.5f, true);
                GameController.instance.PushWindow(goShop);
            }
        }
    }

    public void OnCloseButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.OnBackButtonPressed(true);
            GameController.instance.DisableTouchForDelay(0.5f, false);
            // The game-over step waits 0.5 s after the popup is closed.
            Invoke("EnableGameOver", 0.5f);
        }
    }

        void EnableGameOver()
        {
            // GUILLITION_MODE and SAW_MODE show a game-over screen; the other modes play a
            // game-over animation.
            switch (GamePlayController.CurrentGameMode)
            {
                case GamePlayController.GameMode.GUILLITION_MODE:
                    GamePlay_Guillition.instance.showgameOverScreen();
                    break;
                case GamePlayController.GameMode.SAW_MODE:
                    GamePlay_Saw.instance.showgameOverScreen();
                    break;
                case GamePlayController.GameMode.BE_A_KILLER_MODE:
                    GamePlay_BeaKiller.instance.gameOverAnimation();
                    break;
                case GamePlayController.GameMode.RAPIDFORECE_MODE:
                    GamePlay_RapidForce.instance.gameOverAnimation();
                    break;
                case GamePlayController.GameMode.SURVIVAL_MODE:
                    GamePlay_Survival.instance.gameOverAnimation();
                    break;
                case GamePlayController.GameMode.TRANSFORMER_MODE:
                    GamePlay_Transformer.instance.gameOverAnimation();
                    break;
                case GamePlayController.GameMode.WRECKLESS_MODE:
                    GamePlay_WrecklessMode.instance.gameOverAnimation();
                    break;
            }
        }

        #endregion
}
