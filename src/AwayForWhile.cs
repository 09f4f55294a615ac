/*
 * Runs the popup that hands out a gift of coins, either at base value or doubled by a rewarded
 * video. The amount is stored in PlayerPrefs under giveawaycoin, default 50. The video button tags
 * GameController.CurrentVideoScreen with AwayPopup, and the completion handler pays only for that
 * tag. Collect and the video reward set isCoinCollected, and OnDisable pays the base gift only
 * while it is still false, so each opening pays once. Only the first instance is kept; later
 * copies destroy their GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AwayForWhile : MonoBehaviour
{
    public static AwayForWhile instance;

    public Text txtCoins;
    int Score;

    public Transform coinAnimTrans;

    public GameObject btnClose;
    public GameObject coinContainer;
    public GameObject otherContent;

    int GameOverCount;
    int GameOverSessionCount;
    int InterestialAdsCount;
    public AudioClip coinCollect;
    bool isCoinCollected;
    int coinstogive;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Clearing isCoinCollected on every opening re-arms the base payout in OnDisable. Both Find
    /// paths must exist in the prefab, otherwise GetComponent is called on null and throws.
    /// </summary>
    private void OnEnable()
    {
        IronSourceAds.OnAdVideoCompleted += IronSourceAds_OnAdVideoCompleted;
        IronSourceAds.OnAdVideoFailed += IronSourceAds_OnAdVideoFailed;
        isCoinCollected = false;
        btnClose.SetActive(false);
        coinContainer.SetActive(false);
        coinAnimTrans.gameObject.SetActive(false);
        otherContent.SetActive(true);
        coinstogive = PlayerPrefs.GetInt("giveawaycoin", 50);
        otherContent.transform.Find("img_score/Txt_ScoreValue").GetComponent<Text>().text = coinstogive.ToString();
        this.transform.Find("MainContainer/Txt_Coins/Txt_CoinValue").GetComponent<Text>().text = coinstogive.ToString();
    }

    /// <summary>
    /// Clearing the tag means a later completion no longer matches AwayPopup here.
    /// </summary>
    private void IronSourceAds_OnAdVideoFailed()
    {
        GameController.instance.CurrentVideoScreen = "";
    }

    private void IronSourceAds_OnAdVideoCompleted()
    {
        // The IronSourceAds events are static and shared with other screens such as Rescue, so
        // this tag check keeps their rewards from paying out here.
        if (GameController.instance.CurrentVideoScreen == "AwayPopup")
        {
            GameController.instance.CurrentVideoScreen = "";
            btnClose.SetActive(true);
            coinContainer.SetActive(true);
            otherContent.SetActive(false);
            coinAnimTrans.gameObject.SetActive(true);
            // Set before the popup closes so OnDisable adds nothing more: a 50-coin gift gives 100
            // in total, not 150.
            isCoinCollected = true;
            // The ad reward is twice the base gift: 50 becomes 100. Credited here, since closing
            // the popup stops the animation below.
            GameController.Coins += coinstogive*2;
            GameController.instance.UpdateGameCurrencyFromConstans(0);
            StartCoroutine("coinCollectAnim", coinstogive);
        }
    }

    private void OnDisable()
    {
        IronSourceAds.OnAdVideoCompleted -= IronSourceAds_OnAdVideoCompleted;
        IronSourceAds.OnAdVideoFailed -= IronSourceAds_OnAdVideoFailed;
        if (!isCoinCollected)
        {
            GameController.Coins += coinstogive;
            GameController.instance.UpdateGameCurrencyFromConstans(0);
        }
    }
    /// <summary>
    /// Counts the label up by 1 eight times at 0.1 s steps, then jumps to the parsed start plus
    /// coins. With a label of 1000 and coins of 100, it shows 1001 to 1008 over 0.8 s, then 1100.
    /// The label must hold a plain integer, or int.Parse throws FormatException.
    /// </summary>
    IEnumerator StartTextAnim(int coins)
    {
        int coinTxt = int.Parse(txtCoins.text);
        int coinstemp = coinTxt;
        for (int i = 0; i < 8; i++)
        {
            coinstemp++;
            txtCoins.text = coinstemp.ToString();
            yield return new WaitForSeconds(0.1f);
        }
        coinTxt = coinTxt + coins;
        txtCoins.text = coinTxt.ToString();
    }

    /// <summary>
    /// Flies 7 coins to the score icon 0.1 s apart while the label counts up to the start plus
    /// double the gift, which the completion handler has already credited.
    /// </summary>
    IEnumerator coinCollectAnim(int coins)
    {
        yield return new WaitForSeconds(0.5f);
        // Read before the text animation starts; the final label below is this plus the reward.
        int coinTxt = int.Parse(txtCoins.text);
        Coroutine textAnim = null;

        for (int i = 0; i < 7; i++)
        {
            GameObject mycoin = Instantiate(coinAnimTrans.Find("coin").gameObject);
            mycoin.transform.SetParent(coinAnimTrans);
            mycoin.transform.localScale = Vector3.one;
            mycoin.transform.localPosition = Vector3.zero;
            mycoin.SetActive(true);

            // SlerpTest2 carries the coin to the score icon's world position in 0.8 s, while
            // iTween shrinks it to 0.3 scale over 0.85 s.
            SlerpTest2 cslt = mycoin.AddComponent<SlerpTest2>();
            cslt.timeToTravel = 0.80f;
            cslt.startAnimation(mycoin.transform.position, coinContainer.transform.Find("img_score").position);

            iTween.ScaleTo(mycoin, Vector3.one * 0.3f, 0.85f);
            if (GameController.instance.isSoundEnabled)
            {
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(coinCollect);
            }
            yield return new WaitForSeconds(0.1f);
            // The count-up starts after the second coin's 0.1 s wait, about 0.2 s after the first
            // coin appears.
            if (i == 1)
            {
                textAnim = StartCoroutine("StartTextAnim", coins*2);
            }
        }
        // Written once the count-up is over, so the label does not jump ahead and drop back.
        yield return textAnim;
        txtCoins.text = (coinTxt + coins*2).ToString();
    }

    /// <summary>
    /// Like OnCloseButtonPressed, this pays nothing directly; the base gift comes from OnDisable if
    /// closing disables this popup while isCoinCollected is false.
    /// </summary>
    public void OnOkButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.OnCloseButtonPressed(true);
            GameController.instance.DisableTouchForDelay(0.5f, true);
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    public void OnCloseButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.OnCloseButtonPressed(true);
            GameController.instance.DisableTouchForDelay(0.5f, true);
        }
    }
    /// <summary>
    /// The flag is set before paying the base gift, so OnDisable does not pay it again.
    /// </summary>
    public void OnCollectButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            isCoinCollected = true;
            GameController.Coins += coinstogive;
            GameController.instance.UpdateGameCurrencyFromConstans(0);
            GameController.instance.OnCloseButtonPressed(true);
            GameController.instance.DisableTouchForDelay(0.5f, true);
        }
    }

    public void OnVideoButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            // Touch is blocked for 0.5 s whatever the outcome. With no internet, common_msg_1 is
            // shown; with no ready video, txt_notVideoMsg is shown instead of the ad.
            GameController.instance.DisableTouchForDelay(0.5f, true);

            if (GameController.instance.isInternetAvailable())
            {
                GameController.instance.CurrentVideoScreen = "AwayPopup";
                if (IronSourceAds.Instance.IsAdAvailable(IronSourceAds.AdType.Video))
                {
                    IronSourceAds.Instance.ShowRewardedVideo("AwayPopup");
                }
                else
                {
                    string msg = LocaleManager.instance.GetLocaleString("txt_notVideoMsg");
                    string title = LocaleManager.instance.GetLocaleString("txt_note");
                    GameController.instance.ShowMessage(msg, title);
                }
            }
            else
            {
                string msg = LocaleManager.instance.GetLocaleString("common_msg_1");
                string title = LocaleManager.instance.GetLocaleString("txt_note");
                GameController.instance.ShowMessage(msg, title);
            }
        }
    }
}
