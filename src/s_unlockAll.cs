/*
 * Runs an unlock-all popup: touches and left mouse presses are raycast from the UI camera, and
 * hits on the pay or close objects play feedback, lock input briefly, then start a coroutine. The
 * pay path checks connectivity and requests a purchase. On success it doubles the score
 * multiplier, marks modes unlocked, dims the game-over unlock button and sets the static
 * unlocked_all flag before going back, and OnDisable reads that flag to navigate back again.
 */
using UnityEngine;
using System.Collections;

public class s_unlockAll : MonoBehaviour {

    /// <summary>
    /// Seconds the buttons stay locked after a tap; the pop effect gets half, so with 1 the pop
    /// lasts 0.5 s.
    /// </summary>
    private float delay = 1f;
    /// <summary>
    /// Cleared on each accepted tap and restored by Enable_Click or by a failed purchase.
    /// </summary>
    private bool allowClick = true;

    /// <summary>
    /// Static so it outlives this popup; set to 1 only after a successful purchase and never reset
    /// here.
    /// </summary>
    public static int unlocked_all = 0;

    void OnEnable()
    {
        // Pairing these subscriptions with the removals in OnDisable keeps the handler from being
        // added twice when the popup is reopened.
        Gesture.onTouchDownE += onTouchDownE;
        Gesture.onMouse1DownE += onTouchDownE;
    }
    void OnDisable()
    {
        Gesture.onTouchDownE -= onTouchDownE;
        Gesture.onMouse1DownE -= onTouchDownE;

        //fix for ipod
        if(s_unlockAll.unlocked_all == 1)
        {
            // Once the flag is 1, every later disable of this component also triggers back
            // navigation.
            GameController.instance.OnBackButtonPressed();
        }
    }

    void OnBtnClick(Transform hit)
    {

        if (Constants.SOUND_STATUS == 0)
        {
            //play btn click
            GameController.instance.OnBtnClickSound();
        }

        //disable further clicking
        allowClick = false;

        //Add pop effect
        GameController.instance.AddButtonTouchEffect(hit.transform.gameObject, delay / 2);

        GameController.instance.DisableTouchForDelay(delay, true); // disable further click for some time
        Invoke ("Enable_Click", delay);
    }

    void Enable_Click()
    {
        allowClick = true;
    }

    void onTouchDownE(Vector2 pos)
    {

        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);

        RaycastHit hit;

        // Hits farther than 20 units from the camera are ignored.
        if (Physics.Raycast(ray, out hit, 20.0f))
        {
            // Buttons are matched by exact object name, so renaming them in the scene stops them
            // responding.
            if (hit.transform.name == "btn_pay" && allowClick)
            {
                OnBtnClick(hit.transform);
                StartCoroutine(OnUnlockBtntap());
            }
            else if (hit.transform.name == "btn_Close" && allowClick)
            {
                OnBtnClick(hit.transform);
                StartCoroutine(OnClose());
            }
        }
    }

    //creating new function to close the page because invoke will fail if the game is puased when we open unlock_all page
    IEnumerator OnClose()
    {
        yield return new WaitForSeconds(0);
        GameController.instance.OnBackButtonPressed();
        yield break;
    }

    IEnumerator OnUnlockBtntap()
    {
        // The half-second pause lets the pop effect, delay / 2, finish before the purchase starts.
        yield return new WaitForSeconds(0.5f);

        if (GameController.instance.isInternetAvailable())
        {
            IAPManager.instance.purchaseProduct("fs.unlock_all_mode", false, (didsucceded, productID) =>
            {
                if (didsucceded)
                {
                    //Done purchase
                    Constants.SCORE_MULTIPLIER = 2;
                    PlayerPrefs.SetInt("ScoreMultiplier", Constants.SCORE_MULTIPLIER);

                    // unlocking modes. Currently when opening the popup more modes will unlock.
                    //Therefore I'm using this fix instead of calling s_unlockAll_onDestroy
                    if (Gamedata_Manager.mlist_modeDetails != null)
                    {
                        // Only indices 1 to 3 are set, so the list needs at least four entries;
                        // index 0 is left unchanged.
                        Gamedata_Manager.mlist_modeDetails[1].status = 1;
                        Gamedata_Manager.mlist_modeDetails[2].status = 1;
                        Gamedata_Manager.mlist_modeDetails[3].status = 1;
                    }

                    GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_sawMode("Restore");
                    GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_other_mode("Restore");
                    GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_fingoo_mode("Restore");

                    PlayerPrefs.SetInt("AnyInAppDone", 1);

                    GameController.instance.setRemove_Ads_val();

                    //Hide Unlock btn
                    tk2dSprite unlockbtn = GameObject.Find("ClassicGameOver").transform.FindChild("01_AnimateLeaderBoard").FindChild("04_Bottom_Panel").FindChild("02_UnlockMore").GetComponent<tk2dSprite>();
                    // Alpha 0.3 dims the button, and removing its collider stops raycasts from
                    // reaching it.
                    unlockbtn.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);

                    if (unlockbtn.transform.GetComponent<BoxCollider>() != null)
                    {
                        Destroy(unlockbtn.transform.GetComponent<BoxCollider>());
                    }
                    GameController.logFlurryEvent("Game_Play_Modes", "3_Game_Over", "Unlock_All_Modes");

                    s_unlockAll.unlocked_all = 1;

                    GameController.instance.OnBackButtonPressed();
                }
                else
                {
                    allowClick = true;//to retry the unlock btn tap
                    GameController.instance.ShowMessage(Constants.inapp_Failed_msg, "Oops!");
                }
            });
        }
        else
        {
            // Offline, no purchase is attempted; clicking returns through Enable_Click after
            // delay.
            GameController.instance.ShowMessage(Constants.connection_error_msg, "ALERT!");
        }
      
    }
}
