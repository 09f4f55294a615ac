/*
 * Draws an immediate-mode test panel, scaled to a 480x320 or 320x480 layout by orientation. Its
 * buttons start billing, toggle offline mode, query a test SKU, buy a product and consume the test
 * item through IAPManager and GoogleIAB.
 */
using UnityEngine;

public class IAPManagerDemo : MonoBehaviour
{
    void OnGUI()
    {
        // A 960x640 landscape screen gives a scale of 2 on both axes; the zero-angle rotation
        // leaves the layout unrotated.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(1, 1, 1)), new Vector3(Screen.width / 480.0f, Screen.height / 320.0f, 1));
        else
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(1, 1, 1)), new Vector3(Screen.width / 320.0f, Screen.height / 480.0f, 1));

        // setup the gui and in-app billing listeners
        if (GUI.Button(new Rect(10, 10, 150, 30), "Init"))
        {
            IAPManager.initIAP();
        }
        if (GUI.Button(new Rect(180, 10, 150, 30), "Offline Mode : " + Constants.INAPPOFFILINEMODE))
        {
            Constants.INAPPOFFILINEMODE = !Constants.INAPPOFFILINEMODE;
        }

        if (GUI.Button(new Rect(10, 50, 150, 30), "Init Skus"))
        {
            var skus = new string[] { "android.test.purchased" };
            // IAPManager.instance stays null until Init creates the component, so Init must be
            // pressed before this and the Purchase button.
            IAPManager.instance.initSkus(skus);
        }

        if (GUI.Button(new Rect(10, 90, 150, 30), "Purchase"))
        {
            // Bought as consumable by default, so success comes straight from the payload check
            // without server verification.
            PurchaseProduct("com.miveNia.FingerSlayer.1250000Coins");
        }
        if (GUI.Button(new Rect(180, 90, 150, 30), "consume"))
        {
            GoogleIAB.consumeProduct("android.test.purchased");
        }

    }

    private void PurchaseProduct(string inAppID, bool isConsumable = true)
    {
        // Failure passes either the store's error text or null into OnPurchaseFail.
        IAPManager.instance.purchaseProduct(inAppID, isConsumable, (didSucceded, _inAppID) =>
        {
            if (didSucceded)
                OnPurchaseSuccessful(_inAppID);
            else
                OnPurchaseFail(_inAppID);
        });
    }
    private void OnPurchaseSuccessful(string inAppID)
    {
        Debug.LogError("InApp SuccessFully Completed for : " + inAppID);
    }
    private void OnPurchaseFail(string error)
    {
        Debug.LogError("InApp Failed : " + error);
    }
}
