/*
 * Wraps the GoogleIAB plugin in one persistent component. It subscribes to billing events, starts
 * purchases and inventory queries, and turns the asynchronous results into calls on the static
 * callbacks OnPurchaseFinished and OnReceivePurchasedItems. A purchase saves the product id and a
 * prefixed payload in PlayerPrefs, and purchaseSucceededEvent later compares the decrypted payload
 * with that saved copy before consuming the item or sending it to a server check. The static flags
 * BadResponse and CalledFromAwake decide whether an inventory result replays owned purchases
 * through the success path or consumes them. Rewards are read from an XML resource and added to
 * the game's coins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System;

public class IAPManager : MonoBehaviour
{
    /// <summary>
    /// Callback for the current purchase. Each purchaseProduct call replaces it, so only the latest
    /// caller hears the outcome.
    /// </summary>
    public static Action<bool, string> OnPurchaseFinished = null;
    /// <summary>
    /// Callback for the current inventory query. Each RetrivePurchasedItems call replaces it, and
    /// both inventory event handlers invoke it.
    /// </summary>
    public static Action<bool, List<string>> OnReceivePurchasedItems;
    public Dictionary<string, string> InappPrices;
    /// <summary>
    /// Purchase held between VerifyPurchases and purchaseResult, which reads its productId once the
    /// check ends.
    /// </summary>
    private GooglePurchase mPurchase;
    /// <summary>
    /// Set by purchaseFailedEvent on result -1002 and never cleared in this class. While set,
    /// failure callbacks are skipped and inventory results replay purchases.
    /// </summary>
    public static bool BadResponse = false;
    /// <summary>
    /// True from Awake until RetrivePurchasedItems or a successful purchaseResult clears it. While
    /// true, inventory results replay owned purchases and purchaseResult grants the reward even
    /// with no callback.
    /// </summary>
    public static bool CalledFromAwake = false;
    /// <summary>
    /// Makes purchaseSucceededEvent validate only the first success after purchaseProduct; later
    /// successes are only consumed.
    /// </summary>
    bool isPurchaseCalled;
    List<string> PurchasedItemList;
    public static IAPManager instance;
    private void Awake()
    {
        // Static access point; initIAP uses it to decide whether to create the component.
        instance = GetComponent<IAPManager>();
        PurchasedItemList = new List<string>();
        CalledFromAwake = true;
        isPurchaseCalled = false;
    }

    /// <summary>
    /// Handlers are attached only while the component is enabled, so billing events raised while it
    /// is disabled go unseen.
    /// </summary>
    void OnEnable()
    {
        // listen for any billing events that you're interested in. All events are optional!
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    void initAllInapps()
    {
        var skus = new string[] { "com.fingerslayer.coin1", "com.fingerslayer.coin2", "com.fingerslayer.coin3", "com.fingerslayer.coin4", "com.fingerslayer.coin5" };
        initSkus(skus);
    }

    public static void initIAP()
    {
        // Creates the component only once. An existing holder object is reused, and both objects
        // survive scene loads.
        if (instance == null)
        {
            GameObject GarteRiaObj = null;
            if (GameObject.Find("GarteRias") == null)
                GarteRiaObj = new GameObject("GarteRias");
            else
                GarteRiaObj = GameObject.Find("GarteRias");

            DontDestroyOnLoad(GarteRiaObj);
            DontDestroyOnLoad(new GameObject("IAPMANAGER", typeof(IAPManager))
            {
                transform = { parent = GarteRiaObj.transform }
            });
        }

        string publickey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        // GoogleIAB.init runs on every call, even when the component already existed.
        GoogleIAB.init(publickey);
    }

    public void initSkus(string[] skus)
    {
        GoogleIAB.queryInventory(skus);
    }

    /// <summary>
    /// The product id and payload must be saved to PlayerPrefs before the store call, because the
    /// success handler reads them back to compare the payload and to pick the reward.
    /// </summary>
    public void purchaseProduct(string productID, bool isConsumable, System.Action<bool, string> _OnPurchaseFinished)
    {
        isPurchaseCalled = false;
        OnPurchaseFinished = _OnPurchaseFinished;
        PlayerPrefs.SetString("CurrentPurchasingItem", productID);
        var developerPayload = CreateRandomEncryptedString(isConsumable);

        // Debuging for the API
        if (Debug.isDebugBuild && Constants.INAPPOFFILINEMODE)
        {
            // In a debug build with offline mode on, the reward is granted and the callback fired
            // at once, without the store.
            AddProductPurchaseReward(productID);
            OnPurchaseFinished(true, productID);
        }
        else
        {
            // Debug builds buy the store's static test product instead of the requested id.
            var prodID = Debug.isDebugBuild ? "android.test.purchased" : productID;
            GoogleIAB.purchaseProduct(prodID, developerPayload);
        }
    }

    public void ResetConsumeProduct()
    {
        var InappIds = new string[] { "com.fingerslayer.coin1", "com.fingerslayer.coin2", "com.fingerslayer.coin3", "com.fingerslayer.coin4", "com.fingerslayer.coin5" };

        // On failure the list is null, but didSucceded is false, so the loop is skipped.
        RetrivePurchasedItems(InappIds, true, (didSucceded, _inAppID) =>
        {
            if (didSucceded)
            {
                foreach (string inappid in _inAppID)
                    GoogleIAB.consumeProduct(inappid);
            }
        });
    }

    public void RetrivePurchasedItems(string[] Skus, bool isConsumable, System.Action<bool, List<string>> _OnReceivePurchasedItems)
    {
        // A fresh list is needed because queryInventorySucceededEvent only fills it while it is
        // empty.
        PurchasedItemList = null;
        PurchasedItemList = new List<string>();
        OnReceivePurchasedItems = _OnReceivePurchasedItems;
        // Clearing the flag makes the coming inventory result consume items rather than replay
        // them.
        CalledFromAwake = false;
        initSkus(Skus);
    }

    public void RetrivePendingTransactions(string[] Skus, bool isConsumable, System.Action<bool, List<string>> _OnReceiveActiveItems)
    {
    }

    void billingSupportedEvent()
    {
    }

    void billingNotSupportedEvent(string error)
    {
    }
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        List<string> pitems = new List<string>();
        // Ids are collected only while the shared list is empty. A second result before a new
        // RetrivePurchasedItems call leaves pitems empty, so nothing is consumed.
        if (PurchasedItemList.Count < 1)
        {
            foreach (GooglePurchase purchase in purchases)
            {
                pitems.Add(purchase.productId);
                PurchasedItemList.Add(purchase.productId);
            }
        }
        // After a -1002 failure, or in the start-up state, purchased entries go through
        // purchaseSucceededEvent for payload checking and reward. Otherwise the collected ids are
        // consumed.
        if (BadResponse || CalledFromAwake)
        {
            foreach (GooglePurchase purchase in purchases)
            {
                if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                {
                    purchaseSucceededEvent(purchase);
                }
            }
        }
        else if (pitems != null)
        {
            if (pitems.Count > 0)
                GoogleIAB.consumeProducts(pitems.ToArray());
        }
        // Prices are cached from the first successful result only; later results do not update
        // them.
        if (InappPrices == null)
        {
            foreach (GoogleSkuInfo sku in skus)
            {
                if (InappPrices == null)
                    InappPrices = new Dictionary<string, string>();
                InappPrices.Add(sku.productId, sku.price);
            }
        }
        if (OnReceivePurchasedItems != null)
        {
            // Two owned items give (true, [a, b]); an empty inventory gives (false, empty list).
            bool anyItems = (PurchasedItemList.Count > 0) ? true : false;
            OnReceivePurchasedItems(anyItems, PurchasedItemList);
        }
    }

    void queryInventoryFailedEvent(string error)
    {
        if (OnReceivePurchasedItems != null)
        {
            // Failure reaches the caller as (false, null), so callbacks must check the flag before
            // using the list.
            OnReceivePurchasedItems(false, null);
        }
    }

    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        var PurchaseInappID = string.Empty;
        var DeveloperPayload = string.Empty;

        if (!isPurchaseCalled)
        {
            isPurchaseCalled = true;

            if (Debug.isDebugBuild)
            {
                PurchaseInappID = "android.test.purchased";
                // In debug builds the payload is the saved value itself, so the comparison below
                // matches.
                DeveloperPayload = PlayerPrefs.GetString("developerPayload");
            }
            else
            {
                PurchaseInappID = purchase.productId;
                // The store returns the encrypted payload sent by purchaseProduct; decrypting it
                // should give the plaintext saved in PlayerPrefs.
                DeveloperPayload = DataEncryptor.Decrypt(purchase.developerPayload);
            }

            if (DeveloperPayload == PlayerPrefs.GetString("developerPayload"))
            {
                // The "con" prefix comes from CreateRandomEncryptedString for consumables. These
                // are consumed and reported here with no AddProductPurchaseReward call; other
                // purchases go to VerifyPurchases.
                if (Debug.isDebugBuild || (DeveloperPayload.Substring(0, 3) == "con"))
                {
                    Debug.LogError("OnPurchaseFinished purchaseSucceededEvent :: " + isPurchaseCalled);
                    GoogleIAB.consumeProduct(PurchaseInappID);
                    OnPurchaseFinished(true, PurchaseInappID);
                }
                else if (DeveloperPayload.Substring(0, 3) != "con")
                {
                    VerifyPurchases(purchase);
                }
            }
            else
            {
                // Check for null
                if (OnPurchaseFinished != null)
                {
                    Debug.LogError("OnPurchasedFailed purchaseSucceededEvent");
                    OnPurchaseFinished(false, null);
                }
            }
        }
        else
        {
            // Any further success event before the next purchaseProduct is only consumed, with no
            // payload check or callback.
            if (Debug.isDebugBuild)
            {
                PurchaseInappID = "android.test.purchased";
            }
            else
            {
                PurchaseInappID = purchase.productId;
            }
            GoogleIAB.consumeProduct(PurchaseInappID);
        }
    }

    void VerifyPurchases(GooglePurchase purchase)
    {
        // The test product skips the server and counts as verified. Other purchases post the
        // original JSON and signature as form fields.
        if (purchase.productId == "android.test.purchased")
        {
            mPurchase = purchase;
            purchaseResult(true);
        }
        else
        {
            WWWForm wwwform = new WWWForm();
            wwwform.AddField("data", purchase.originalJson);
            wwwform.AddField("signature", purchase.signature);
            string verificationURL = "http://securegames.garterias.example/InAppVerification/BalloonParadise/verify.php";
            StartCoroutine("GetResponceFromServer", new WWW(verificationURL, wwwform));
            // Set before any result can arrive, because the coroutine pauses on the request.
            mPurchase = purchase;
        }
    }
    /// <summary>
    /// Races the request against ThresholdTimerForServerResponse. Whichever finishes first stops
    /// the other by name, so purchaseResult runs once.
    /// </summary>
    IEnumerator GetResponceFromServer(WWW purchaseData)
    {
        StartCoroutine("ThresholdTimerForServerResponse");
        yield return purchaseData;
        StopCoroutine("ThresholdTimerForServerResponse");
        bool PurchaseSuccessFull = false;

        if (purchaseData.error == null)
        {
            // Only a body equal to "true", ignoring case, counts as verified; any other text or a
            // network error is a failure.
            if (purchaseData.text.ToLower() == "true")
            {
                PurchaseSuccessFull = true;
            }
        }
        else
        {
            PurchaseSuccessFull = false;
        }
        purchaseResult(PurchaseSuccessFull);
    }
    IEnumerator ThresholdTimerForServerResponse()
    {
        // Verification fails if the server has not answered within 10 seconds.
        yield return new WaitForSeconds(10.0f);
        StopCoroutine("GetResponceFromServer");
        purchaseResult(false);
    }
    /// <summary>
    /// On success the reward is added and the callback told. With no callback, the reward is added
    /// only in the start-up state, which covers purchases replayed from an inventory result.
    /// </summary>
    void purchaseResult(bool PurchaseSuccessFull)
    {
        if (PurchaseSuccessFull)
        {
            if (OnPurchaseFinished != null)
            {
                AddProductPurchaseReward(mPurchase.productId);
                OnPurchaseFinished(true, mPurchase.productId);
            }
            else if (CalledFromAwake)
            {
                AddProductPurchaseReward(mPurchase.productId);
            }
            CalledFromAwake = false;
        }
        else
        {
            if (OnPurchaseFinished != null)
                OnPurchaseFinished(false, null);
        }
    }

    void purchaseFailedEvent(string error, int result)
    {
        // A -1002 result sets BadResponse and queries the full product list again, and that result
        // replays owned purchases. Once BadResponse is set, no failure reaches the callback.
        if (result == -1002)
        {
            BadResponse = true;
            CalledFromAwake = false;
            initAllInapps();
        }
        if (!BadResponse)
            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished(false, error);
                // When the store reports the item already owned, the id saved by purchaseProduct
                // is consumed so it can be bought again.
                if (error.Contains("Item Already Owned"))
                {
                    string inappid = PlayerPrefs.GetString("CurrentPurchasingItem");
                    GoogleIAB.consumeProduct(inappid);
                }
            }
    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
    }

    void consumePurchaseFailedEvent(string error)
    {
        if (!BadResponse)
            if (OnPurchaseFinished != null)
                OnPurchaseFinished(false, error);
    }


    public XDocument PurchaseRewardXml;
    /// <summary>
    /// Parses the reward table from the Resources asset Xmls/InApp/InAppCoins on each call and
    /// always sets RemoveAds. It then adds the value of every reward element under each product
    /// whose sku attribute equals the id. Example: rewards 500 and 100 raise Coins by 600, and the
    /// currency display is refreshed after each one.
    /// </summary>
    void AddProductPurchaseReward(string inAppID)
    {
        Debug.LogError("OnPurchaseFinished InAppid :: " + inAppID);
        PurchaseRewardXml = XDocument.Parse(Resources.Load("Xmls/InApp/InAppCoins").ToString());
        if (Debug.isDebugBuild)
            inAppID = PlayerPrefs.GetString("CurrentPurchasingItem");
        Debug.LogError("OnPurchaseFinished InAppid :: " + inAppID);

        GameDataManager.instance.setGameDataField("RemoveAds", "1");
        GameController.RemoveAds = 1;


        IEnumerable<XElement> rewardIDs = PurchaseRewardXml.Descendants("product").Where(products => products.Attribute("sku").Value == inAppID);
        string param = string.Empty;

        foreach (var productElement in rewardIDs.Descendants("reward"))
        {
            param = productElement.Attribute("value").Value;
            Debug.LogError("OnPurchaseFinished InAppid :: " + GameController.Coins + "...COINS..." + int.Parse(param));
            // int.Parse throws if a value attribute is not an integer.
            GameController.Coins += int.Parse(param);
            GameController.instance.UpdateGameCurrencyFromConstans(0);
        }
    }


    /// <summary>
    /// The prefix records the consumable flag so purchaseSucceededEvent can read it back after
    /// decryption. The plaintext is saved in PlayerPrefs for comparison, and only the encrypted
    /// form goes to the store.
    /// </summary>
    public static string CreateRandomEncryptedString(bool isConsumable)
    {
        var randomString = "abcxyz123";

        randomString = isConsumable ? "con" + randomString : "non" + randomString;
        PlayerPrefs.SetString("developerPayload", randomString);
        return DataEncryptor.Encrypt(randomString);
    }

}
