/*
 * Runs one guillotine round: the player holds a finger on a target while a countdown plays, then
 * must lift it after Go and before a falling blade lands. A single-touch press on the finger area
 * calls StartGamePlay, which chains startCountDown, endCountDown and nextAnimation through iTween
 * callbacks until goAnimation sets this drop's timings with getBladeSpeed and invokes
 * bladeFallAnimation. On landing, bladeBounceAnimation reads fingerDown to choose between a cut
 * (blood, then gameOver) and a success that adds score and coins. Each success ends in bladeStop,
 * which raises successCount, lowers the blade's return height and advances a progress bar whose
 * checkpoints and gift box lead to CheckunlockBlade and OpenGift. The touch handlers and
 * coroutines share allowTouch, touchStarted and fingerDown, and bar progress is saved in
 * PlayerPrefs so Start can restore it.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using UnityEngine.UI;
using System.Collections.Generic;

public class GamePlay_Guillition : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the first live copy of this component; other scripts reach the gameplay
    /// screen through it.
    /// </summary>
    public static GamePlay_Guillition instance;

    #region public variables

    /// <summary>
    /// Indexed by the countdown step: startCountDown shows entries 0 to 2 as numbers and assigns
    /// entry 3 when the Go step begins, so the array needs at least four sprites.
    /// </summary>
    public Sprite[] sprites321Go;
    public Sprite SpriteCountGetReady;

    public SpriteRenderer img321Go;
    public GameObject mountain1;
    public GameObject mountain2;
    public GameObject mountain3;
    public GameObject mountain4;
    public GameObject mountain5;
    public GameObject mountain6;
    public GameObject BladeLight;
    public GameObject BladeShine;

    public GameObject highScoreRibbonFall;
    public GameObject highScoreRibbonFall2;
    public GameObject highScoreRibbonFall3;
    public GameObject countDown;
    public GameObject imgBlade;
    public GameObject redCircle;
    public GameObject blood;
    public GameObject dust;
    public GameObject Test_ThumbnailPool;
    public EasyFontTextMesh txtScore;
    public EasyFontTextMesh txtBestScore;
    public EasyFontTextMesh txtCoins;
    public EasyFontTextMesh txt2XCoins;

    public bool isSuperStarMode = false;
    /// <summary>
    /// Set when a round is lost by lifting or sliding the finger away during the countdown;
    /// retryGame clears it.
    /// </summary>
    public bool missingChanse = false;

    /// <summary>
    /// Start is the only place that sets these two, reading BestScore under the current game mode's
    /// name; the HUD and scoreUpdate work with the lowercase score and bestScore below.
    /// </summary>
    public int Score = 0;
    public int BestScore = 0;

    [HideInInspector] public int score = 0;
    [HideInInspector] public int bestScore = 0;
    /// <summary>
    /// Successful dodges this round. It drives difficulty in getBladeSpeed, the coin multiplier,
    /// achievements and the multiplier label, and retryGame resets it.
    /// </summary>
    [HideInInspector] public int successCount = 0;
    /// <summary>
    /// Steps filled on the unlock bar, counted against BarFillMoves. bladeStop saves it in
    /// PlayerPrefs under "barfillCount", so progress carries across sessions and retries.
    /// </summary>
    [HideInInspector] public float barfillCount = 0f;
    /// <summary>
    /// Rounds begun in this session. From the second round on, the help window's background is
    /// transparent; from the fourth on, retryGame plays the Get Ready banner instead of the help
    /// window.
    /// </summary>
    [HideInInspector] public int HelpCount = 1;

    public float Speed321GoAnimation = 1f;

    #endregion

    #region private variables

    /// <summary>
    /// BladeBarCoins and BarFillMoves both hold the number of steps that fill the bar for the
    /// current unlock target; BarFillMoves is the divisor in FillBar and setCheckPoints.
    /// </summary>
    private int BladeBarCoins = 0;
    private int coinsToGive = 0;
    /// <summary>
    /// Coins won this round; shown in txtCoins and passed to the game over screen.
    /// </summary>
    private int CoinsGameOver = 0;
    private int BarFillMoves = 0;
    /// <summary>
    /// Reward of the checkpoint just reached; getReady sets it just before checkPointAnimate pays
    /// it out.
    /// </summary>
    private int BladeCoin_value = 0;

    /// <summary>
    /// After the last countdown number, goAnimation waits a random time in this range before
    /// showing Go.
    /// </summary>
    private float GoAnimRandomDelay_Min = 0f;
    private float GoAnimRandomDelay_Max = 3f;
    /// <summary>
    /// bladeFallSpeed is the length in seconds of the drop tween, so a smaller value means a faster
    /// blade; delayspeed is the wait from Go to the start of the drop.
    /// </summary>
    private float bladeFallSpeed = 1f;
    private float delayspeed = 0.15f;

    /// <summary>
    /// Grows by 0.1 per success after the first and scales the base 5 coins paid in
    /// bladeBounceAnimation.
    /// </summary>
    private float barCoinMultiplier = 1f;
    private float bladeFallSuperSpeed = 1f;

    /// <summary>
    /// bladeYPosition is where the blade returns after a success; bladeStop lowers it every second
    /// success, and originalBladePosition is the value gameOver and a cut put it back to.
    /// </summary>
    private float originalBladePosition = 3.2f;
    private float bladeYPosition = 3.2f;

    /// <summary>
    /// True from the start of a round until the tracked finger lifts or slides off; a blade that
    /// lands while it is still true counts as a cut.
    /// </summary>
    private bool fingerDown = true;
    /// <summary>
    /// Gate for starting a round and for the pause and select buttons. StartGamePlay and the pause
    /// paths clear it; enableClick and getReadyAnimation set it again.
    /// </summary>
    public bool allowTouch = false;
    /// <summary>
    /// True from the start of the countdown until Go. Lifting the finger while it is set loses the
    /// round; lifting after it clears is the correct move.
    /// </summary>
    private bool touchStarted = false;
    private bool highScoreRibbonFallFlag = true;

    private int counter = 0;
    /// <summary>
    /// Finger recorded on touch down. OnTouchUpEvent ignores a release from any other finger; -1
    /// means no finger is tracked.
    /// </summary>
    public int fingerId = -1;

    private float countDownTime = 0.4f;
    /// <summary>
    /// Limits for bladeFallSpeed and delayspeed, held as strings. getBladeSpeed parses them on each
    /// call and writes lowered maximums back in the same form.
    /// </summary>
    private string BSpeedMin = Constants.BSpeedMin;
    private string BSpeedMax = Constants.BSpeedMax;
    private string GoMin = Constants.GoMin;
    private string GoMax = Constants.GoMax;

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so BR_No is 2 or 3 and LoweR_No is 4 or 5.
    /// getBladeSpeed tightens the limits on multiples of BR_No and forces the fastest timings on
    /// multiples of LoweR_No.
    /// </summary>
    private int BR_No = 2;
    private int LoweR_No = 4;

    private SpriteRenderer spriteRendererCountDown;
    /// <summary>
    /// Object the tracked finger went down on. The release and drag handlers compare against it;
    /// null means no hold is being watched.
    /// </summary>
    private Transform thisUIElement;
    public AudioClip audioHighScore;
    public AudioClip audioThree;
    public AudioClip audioTwo;
    public AudioClip audioOne;
    public AudioClip audioGo;
    public AudioClip audioGetReady;
    public AudioClip audioBladeCollide;
    public AudioClip audioPlayAgainSound;
    public AudioClip audioFingerCut_1;
    public AudioClip audioFingerCut_2;
    public AudioClip coinCollect;
    public AudioClip coinSplash;
    public AudioClip giftAppear;
    public AudioClip barFill;
    public AudioClip shakingBox;
    public AudioClip boxOpen;
    public AudioClip zombieBlade;
    public AudioClip RobotBlade;
    public AudioClip unlockBladeCheer;
    public AudioClip unlockBlade;

    private Texture2D previousThumbnail;
    private Texture2D faceCamTexture;
    private Image Bar_enable;
    /// <summary>
    /// Id of the blade the bar currently leads to, read from GameDataManager; 0 means nothing is
    /// left to unlock, and the bar is hidden.
    /// </summary>
    private int UnlockBladeId = 0;
    public RuntimeAnimatorController giftShaking;
    public RuntimeAnimatorController giftAnimate;
    public Sprite boxOpened;
    public Sprite boxClosed;
    private bool isBladeUnlock = false;
    /// <summary>
    /// Unlock target the bar was last set up for; setBladeInGameplay resets the bar only when the
    /// target changes from this value.
    /// </summary>
    private int bladeToUnlockID = 0;
    public Text txtBarcoins;

    /// <summary>
    /// Three parallel lists: a checkpoint's bar step, its coin reward and its marker object share
    /// one index.
    /// </summary>
    private List<float> list_BladeCheckPoints;
    private List<int> list_BladeCheckPointsCoin;
    private List<GameObject> list_CheckPoints;

    private GameObject unlockBanner;
    /// <summary>
    /// Counts completed bounce loops so bladeBounceComplete knows when to send the blade back up.
    /// </summary>
    private int bladeStopCount = 0;
    private GameObject giftbox;
    private GameObject splash;
    private GameObject UnlockBladeScreen;
    #endregion

    #region MonoBehaviour_Messages

    /// <summary>
    /// Keeps the first instance: a later copy destroys its own object and returns before changing
    /// shared state. The mode set here is the key Start uses for BestScore.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        GamePlayController.CurrentGameMode = GamePlayController.GameMode.GUILLITION_MODE;
    }

    // Use this for initialization
    void Start()
    {
        // These lists must exist before setCheckPoints and getReady index into them.
        list_BladeCheckPoints = new List<float>();
        list_BladeCheckPointsCoin = new List<int>();
        list_CheckPoints = new List<GameObject>();

        highScoreRibbonFallFlag = true;
        highScoreRibbonFall.SetActive(false);
        highScoreRibbonFall2.SetActive(false);
        highScoreRibbonFall3.SetActive(false);

        BSpeedMin = Constants.BSpeedMin;
        BSpeedMax = Constants.BSpeedMax;
        GoMin = Constants.GoMin;
        GoMax = Constants.GoMax;

        // Difficulty cadence is rolled again for each run; see the BR_No field for the ranges.
        BR_No = UnityEngine.Random.Range(2, 4);
        LoweR_No = UnityEngine.Random.Range(4, 6);

        Score = 0;
        BestScore = PlayerPrefs.GetInt(GamePlayController.CurrentGameMode.ToString());

        // Bar progress is drawn by resizing this image's height; fillAmount is only zeroed here.
        Bar_enable = transform.FindChild("BarFill/Enable_bar").GetComponent<Image>();
        Bar_enable.fillAmount = 0.0f;
        barfillCount = 0f;

        // Loads UnlockBladeId and hides the bar when nothing is left to unlock; the false argument
        // leaves saved bar progress untouched.
        setBladeInGameplay(false);


        string currentBlade = PlayerPrefs.GetString("ActivatedBlade", "Regular");

        // Picks the tk2d sprite whose name matches the active blade, "Regular" by default.
        imgBlade.transform.FindChild("img-blade").GetComponent<tk2dSprite>().spriteId = imgBlade.transform.FindChild("img-blade").GetComponent<tk2dSprite>().GetSpriteIdByName(currentBlade);

        // Removes any earlier blade overlay so only one "Blade" child exists; Destroy takes effect
        // at the end of the frame.
        if (transform.FindChild("Blade") != null)
        {
            Destroy(transform.FindChild("Blade").gameObject);
        }
        if (currentBlade != "Regular")
        {
            // Other blades load an extra prefab from Resources at blades/<name>/blades. The
            // sibling index puts it ahead of the last two children.
            GameObject BladeObj = (GameObject)GameObject.Instantiate(Resources.Load("blades/" + currentBlade + "/blades"));
            BladeObj.transform.SetParent(transform);
            BladeObj.transform.localPosition = new Vector3(0.0F, 0f, -5f);
            BladeObj.name = "Blade";
            BladeObj.transform.SetSiblingIndex(transform.childCount - 3);
        }

        // Restores the bar height FillBar saved; 0 means an empty bar and leaves the layout and
        // particle as they are.
        float value = PlayerPrefs.GetFloat("BarHeight", 0);
        if (value > 0.0F)
        {
            Bar_enable.GetComponent<RectTransform>().sizeDelta = new Vector2(Bar_enable.GetComponent<RectTransform>().sizeDelta.x, value);
            Bar_enable.transform.FindChild("barParticle").gameObject.SetActive(true);
            barfillCount = PlayerPrefs.GetFloat("barfillCount", 0.0F);
        }

        // setBladeInGameplay has already loaded UnlockBladeId, so this records the target the bar
        // is now counting toward.
        bladeToUnlockID = UnlockBladeId;
        UnlockBladeId = GameDataManager.instance.GetUnlockBladeId();

        if (UnlockBladeId == 0)
        {
            Bar_enable.transform.parent.gameObject.SetActive(false);
        }


        BladeBarCoins = GameDataManager.instance.GetUnlockBladeCoins();
        BarFillMoves = BladeBarCoins;

        // The label shows the steps still needed; for example, 10 steps with 7 filled shows 3.
        Bar_enable.transform.parent.FindChild("txtbarcoins").GetComponent<Text>().text = (BarFillMoves - barfillCount).ToString();

        // Refreshes txtBarcoins with the remaining-step count after one second and again after
        // three.
        Invoke("UpdateBarValue", 1f);
        Invoke("UpdateBarValue", 3f);

        // With one step left, the gift box starts shaking at once.
        if ((BarFillMoves - barfillCount) == 1)
        {
            smallBoxShaking();
        }

        // The help window opens shortly after start; touching the finger area while it is open
        // closes it and starts the round.
        Invoke("instructionShow", .35f);
        StartCoroutine("onFaceCame");

        if (GameController.instance.isMusicEnabled)
        {
            transform.GetComponent<AudioSource>().Play();
        }
        fingerId = -1;
        // allowTouch stays false for 0.7 s, so touches in the opening moments are ignored.
        StartCoroutine("enableClick");

        StartCoroutine(Animation());

        // Zombie and Robot blades have no light sweep.
        if (currentBlade != "Zombie" && currentBlade != "Robot")
        {
            StartCoroutine("bladeLightAnim");
        }
        // Banners run only when ads are not removed. The ad managers are tried in a fixed order,
        // with GameController's banner as the fallback.
        if (GameController.RemoveAds == 0)
        {
            BannerController.instance.Start_Session(0);

            if (FBAdNetworkManager.instance.isBannerAvaiable)
            {
                FBAdNetworkManager.instance.ShowBanner();
            }
            else if (MoPubAdManager.instance.isBannerAvaiable)
            {
                MoPubAdManager.instance.ShowBanner();
            }
            else
            {
                GameController.instance.BannerAdShow(0.1f);
            }
        }

        // Checkpoints belong to an unlock target, so they are placed only when there is one.
        if (UnlockBladeId > 0)
        {
            setCheckPoints();
        }
    }

    public void UpdateBarValue()
    {
        txtBarcoins.text = (BarFillMoves - barfillCount).ToString();
    }

    /// <summary>
    /// Places markers on the bar for the current unlock blade's checkpoints. A marker's y is value
    /// * 153 / BarFillMoves, 153 being the full bar height this class checks against; for example,
    /// value 5 with 10 steps gives 76.5.
    /// </summary>
    private void setCheckPoints()
    {
        // Removes clones left by an earlier call. The template keeps its name "chkPoint", so it
        // survives and is reused.
        foreach (Transform trans in transform.FindChild("BarFill"))
        {
            if (trans.name == "CP")
            {
                Destroy(trans.gameObject);
            }

        }
        //Reset all checkpoints
        if (list_BladeCheckPoints != null)
        {
            list_BladeCheckPoints.Clear();
            list_BladeCheckPoints = new List<float>();
        }
        if (list_BladeCheckPointsCoin != null)
        {
            list_BladeCheckPointsCoin.Clear();
            list_BladeCheckPointsCoin = new List<int>();
        }
        if (list_CheckPoints != null)
        {
            list_CheckPoints.Clear();
            list_CheckPoints = new List<GameObject>();
        }

        BladeData BD = GameDataManager.instance.GetBladeData(UnlockBladeId);

        // An empty checkPoints string leaves all three lists empty, and getReady then pays
        // nothing.
        if (BD.checkPoints != string.Empty)
        {
            // Comma-separated values pair with checkPointsCoins by index, which needs at least as
            // many entries. For example, "3,7" with "20,40" makes step 3 pay 20 and step 7 pay 40.
            if (BD.checkPoints.Contains(","))
            {
                string[] values = BD.checkPoints.Split(',');
                string[] coins = BD.checkPointsCoins.Split(',');
                for (int i = 0; i < values.Length; i++)
                {

                    float chkValue = float.Parse(values[i]);
                    list_BladeCheckPoints.Add(chkValue);
                    list_BladeCheckPointsCoin.Add(int.Parse(coins[i]));
                    // The first checkpoint moves the template itself; later ones get clones named
                    // "CP" so the next call can find and remove them.
                    if (i == 0)
                    {
                        GameObject checkPoint = transform.FindChild("BarFill/chkPoint").gameObject;
                        checkPoint.GetComponent<RectTransform>().anchoredPosition = new Vector2(-7, (chkValue * 153) / BarFillMoves);
                        list_CheckPoints.Add(checkPoint);
                    }
                    else
                    {
                        GameObject temp = cloneChkPoint();
                        temp.name = "CP";
                        temp.GetComponent<RectTransform>().anchoredPosition = new Vector2(-7, (chkValue * 153) / BarFillMoves);
                        list_CheckPoints.Add(temp);
                    }
                }
            }
            else
            {
                // Single checkpoint: the template marker alone is used.
                float checkPointVal = float.Parse(BD.checkPoints);
                list_BladeCheckPoints.Add(checkPointVal);
                list_BladeCheckPointsCoin.Add(int.Parse(BD.checkPointsCoins));
                GameObject checkPoint = transform.FindChild("BarFill/chkPoint").gameObject;
                checkPoint.GetComponent<RectTransform>().anchoredPosition = new Vector2(-7, (checkPointVal * 153) / BarFillMoves);
                list_CheckPoints.Add(checkPoint);
            }

        }


    }

    /// <summary>
    /// SetParent keeps the world position by default, so the template's local position and scale
    /// are copied back onto the clone; setCheckPoints then moves it into place.
    /// </summary>
    private GameObject cloneChkPoint()
    {

        GameObject checkPoint = transform.FindChild("BarFill/chkPoint").gameObject;
        GameObject newCheckPoint = Instantiate(checkPoint);
        newCheckPoint.transform.SetParent(checkPoint.transform.parent);
        newCheckPoint.GetComponent<RectTransform>().anchoredPosition3D = checkPoint.GetComponent<RectTransform>().anchoredPosition3D;
        newCheckPoint.GetComponent<RectTransform>().localScale = checkPoint.GetComponent<RectTransform>().localScale;
        return newCheckPoint;
    }

    /// <summary>
    /// Opens the blade selection window only while idle; touch is disabled for 1.5 s so the tap
    /// does not also land on the new window.
    /// </summary>
    public void OnSelectBlade()
    {
        if (GameController.instance.isTouchAvailable && allowTouch)
        {
            GameController.instance.DisableTouchForDelay(1.5f, true);
            GameObject _selectBlade = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Select-Blade");
            GameController.instance.PushWindow(_selectBlade);
        }

    }

    /// <summary>
    /// Waits a random whole 1 to 6 seconds (integer Random.Range excludes 7). If no round is
    /// running, it sweeps the light across the blade, then restarts itself by name so
    /// StopCoroutine("bladeLightAnim") in gameOver ends the chain.
    /// </summary>
    IEnumerator bladeLightAnim()
    {


        float rValue = UnityEngine.Random.Range(1, 7);
        yield return new WaitForSeconds(rValue);
        if (allowTouch && !touchStarted)
        {
            float timeValue = 0.75f;
            BladeShine.SetActive(false);
            BladeLight.transform.localPosition = new Vector3(1.75f, BladeLight.transform.localPosition.y, BladeLight.transform.localPosition.z);
            iTween.MoveTo(BladeLight, iTween.Hash("islocal", true, "x", -1.75f, "time", timeValue, "easeType", iTween.EaseType.easeInSine));
            // During the sweep, the light's alpha rises from 0.2 to 0.8 through
            // OnWindowBackOpacityUpdate.
            iTween.ValueTo(BladeLight, iTween.Hash("from", 0.2f, "to", .8f, "time", timeValue, "onupdate", "OnWindowBackOpacityUpdate", "onupdatetarget", gameObject));
            yield return new WaitForSeconds(timeValue);
            BladeShine.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            BladeShine.SetActive(false);
        }
        StartCoroutine("bladeLightAnim");

    }

    void OnWindowBackOpacityUpdate(float opacity)
    {
        BladeLight.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, opacity);
    }

    /// <summary>
    /// Starts endless ping-pong bobs on the six mountains 0.5 s apart, alternating up and down, so
    /// they never move in step.
    /// </summary>
    IEnumerator Animation()
    {
        iTween.MoveBy(mountain1, iTween.Hash("islocal", true, "y", 0.07F, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain2, iTween.Hash("islocal", true, "y", -0.07F, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain3, iTween.Hash("islocal", true, "y", 0.07F, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain4, iTween.Hash("islocal", true, "y", -0.07F, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain5, iTween.Hash("islocal", true, "y", 0.07F, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain6, iTween.Hash("islocal", true, "y", -0.07F, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
    }

    /// <summary>
    /// Each handler added here is removed again in OnDisable.
    /// </summary>
    void OnEnable()
    {
        Gesture.onMouse1DownE += OnTouchDownEvent;
        Gesture.onTouchDownE += OnTouchDownEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onDraggingE += OnTouchDraggingEvent;

        BannerController.onBannerLoadResponse += onBannerLoadResponse;

        // The PlayerPrefs value is overwritten by level data field 1, so the level data's best
        // score is the one shown and compared.
        bestScore = PlayerPrefs.GetInt("classicBestScore", 0);
        bestScore = int.Parse(GameDataManager.instance.getlevelDataField(1, "bestScore"));
        txtBestScore.text = bestScore.ToString();
        txtCoins.text = "0";
        GameController.instance.isGamePlay = true;
    }

    void OnDisable()
    {
        BannerController.instance.HideBanner();
        BannerController.instance.Stop_Session();

        BannerController.onBannerLoadResponse -= onBannerLoadResponse;

        Gesture.onMouse1DownE -= OnTouchDownEvent;
        Gesture.onTouchDownE -= OnTouchDownEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onDraggingE -= OnTouchDraggingEvent;
        GameController.instance.isGamePlay = false;
    }

    /// <summary>
    /// Runs when BannerController reports a load. It clears the current banners and shows the first
    /// ad manager that has one, with GameController's banner last.
    /// </summary>
    void onBannerLoadResponse()
    {
        if (GameController.RemoveAds == 0)
        {
            GameController.instance.BannerAdRemove();


            MoPubAdManager.instance.HideBanner();
            if (FBAdNetworkManager.instance.isBannerAvaiable)
            {
                FBAdNetworkManager.instance.ShowBanner();
            }
            else if (MoPubAdManager.instance.isBannerAvaiable)
            {
                MoPubAdManager.instance.ShowBanner();
            }
            else if (AmazonAdController.instance.isBannerAvaiable)
            {
                AmazonAdController.instance.ShowBanner();
            }
            else
            {
                GameController.instance.BannerAdShow(0.1f);
            }
        }
    }

    /// <summary>
    /// Reacts only to a single touch; the object hit decides the action: the finger area starts a
    /// round, and the other two buttons open pause or blade selection.
    /// </summary>
    void OnTouchDownEvent(Vector2 pos)
    {
        if (Input.touchCount == 1)
        {
            // Remembered so OnTouchUpEvent can tell this finger's release from others.
            fingerId = Input.GetTouch(0).fingerId;

            Ray ray1 = Camera.main.ScreenPointToRay(pos);
            RaycastHit2D hit = Physics2D.Raycast(ray1.origin, ray1.direction, 20);

            if (hit.collider != null)
            {

                if (hit.transform.name == "img-fingerputarea" && allowTouch)
                {
                    // While the help window exists, touching the finger area also pops and
                    // destroys it; the window on top of the stack is assumed to be that help
                    // window.
                    if (GameObject.Find("Help_Guillition"))
                    {
                        // Multi-touch is turned off for the round, so a second finger cannot start
                        // another one.
                        Input.multiTouchEnabled = false;
                        thisUIElement = hit.transform;
                        StartGamePlay();
                        GameObject _tutPage = GameController.instance.PopWindow();
                        Destroy(_tutPage);
                    }
                    else if (!GameController.instance.isGamePaused)
                    {
                        Input.multiTouchEnabled = false;
                        thisUIElement = hit.transform;
                        StartGamePlay();
                    }
                }
                else if (hit.collider.name == "btn_pause" && allowTouch && !GameController.instance.isGamePaused)
                {
                    // Clearing allowTouch blocks the finger area until enableClick sets it again.
                    // The dialog opens after 0.5 s, leaving time for the button touch effect.
                    allowTouch = false;
                    GameController.instance.isTouchAvailable = true;
                    StartCoroutine("enableClick");
                    GameController.instance.DisableTouchForDelay(1.5f, true);
                    GameController.instance.AddButtonTouchEffect(hit.transform);
                    Invoke("showPauseDialog", 0.5f);

                }
                else if (hit.collider.name == "btn_select" && allowTouch && !GameController.instance.isGamePaused)
                {
                    OnSelectBlade();
                }
            }
        }
    }

    /// <summary>
    /// Lifting the tracked finger ends the hold. During the countdown it loses the round; after Go
    /// it only clears fingerDown, which is what lets bladeBounceAnimation count a success.
    /// </summary>
    void OnTouchUpEvent(Vector2 pos)
    {
        if (Input.touchCount == 1)
        {
            if (fingerId == Input.GetTouch(0).fingerId)
            {

                Ray ray1 = Camera.main.ScreenPointToRay(pos);
                RaycastHit2D hit = Physics2D.Raycast(ray1.origin, ray1.direction, 20);

                if (hit.collider != null && thisUIElement != null)
                {
                    // "img-fingerputarea1" counts as the target only during the countdown.
                    if (hit.transform.name == "img-fingerputarea" || (touchStarted && hit.transform.name == "img-fingerputarea1"))
                    {
                        thisUIElement = hit.transform;
                        if (touchStarted)
                        {
                            missingChanse = true;
                            this.gameOver();
                        }
                        redCircle.SetActive(false);
                        fingerDown = false;
                    }
                }
                // Cleared on every release of the tracked finger, so the drag handler stops
                // checking it.
                thisUIElement = null;
            }
        }
    }

    /// <summary>
    /// Sliding off the object the finger went down on counts as lifting: it loses the round during
    /// the countdown and otherwise clears fingerDown. The position is read from Input.mousePosition
    /// rather than from dragInfo.
    /// </summary>
    void OnTouchDraggingEvent(DragInfo dragInfo)
    {
        Ray ray1 = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(ray1.origin, ray1.direction, 10);

        if (thisUIElement != null)
        {
            if (hit.collider == null || hit.collider.name != thisUIElement.name)
            {
                thisUIElement = null;
                if (touchStarted)
                {
                    missingChanse = true;
                    this.gameOver();
                }
                redCircle.SetActive(false);
                fingerDown = false;
            }
        }
    }

    public void HideBlood()
    {
        blood.SetActive(false);
    }

    /// <summary>
    /// A revive (Rescue): the round starts again as on retry, keeping the score reached.
    /// </summary>
    public void RescueGame()
    {
        // Saved because retryGame sets score back to 0.
        int rescuedScore = score;
        retryGame();
        score = rescuedScore;
        txtScore.text = score.ToString();
    }

    /// <summary>
    /// Returns round state to a fresh start: counters, coins, multiplier, blade height, speed
    /// limits and ribbons. bestScore and bar progress (barfillCount) are kept.
    /// </summary>
    public void retryGame()
    {
        // Stops any bounce or return tween still moving the blade before it is placed back at 3.2.
        iTween.Stop(imgBlade);
        missingChanse = false;
        bladeStopCount = 0;
        successCount = 0;
        CoinsGameOver = 0;
        BladeCoin_value = 0;
        isBladeUnlock = false;
        // Zeroed here; OpenGift and StartGetReady load it again from GameDataManager.
        UnlockBladeId = 0;
        barCoinMultiplier = 1f;

        BladeBarCoins = GameDataManager.instance.GetUnlockBladeCoins();
        BarFillMoves = BladeBarCoins;
        txt2XCoins.text = "1X";

        score = 0;
        fingerId = -1;
        counter = 0;
        originalBladePosition = 3.2f;
        bladeYPosition = 3.2f;
        highScoreRibbonFallFlag = true;
        highScoreRibbonFall.SetActive(false);
        highScoreRibbonFall2.SetActive(false);
        highScoreRibbonFall3.SetActive(false);

        txtBestScore.text = bestScore.ToString();
        txtCoins.text = CoinsGameOver.ToString();
        txtScore.text = score.ToString();
        imgBlade.transform.localPosition = new Vector3(imgBlade.transform.localPosition.x, bladeYPosition, imgBlade.transform.localPosition.z);
        blood.SetActive(false);

        BSpeedMin = Constants.BSpeedMin;
        BSpeedMax = Constants.BSpeedMax;
        GoMin = Constants.GoMin;
        GoMax = Constants.GoMax;

        BR_No = UnityEngine.Random.Range(2, 4);
        LoweR_No = UnityEngine.Random.Range(4, 6);

        StartCoroutine("onFaceCame");

        string currentBlade = PlayerPrefs.GetString("ActivatedBlade", "Regular");
        if (currentBlade != "Zombie" && currentBlade != "Robot")
        {
            StartCoroutine("bladeLightAnim");
        }
        BladeShine.SetActive(false);

        // The second and third rounds show help again with a transparent background; from the
        // fourth round on, the Get Ready banner plays and sets allowTouch when it finishes.
        HelpCount++;
        if (HelpCount < 4)
        {
            StartCoroutine("enableClick");
            Invoke("instructionShow", .6f);
        }
        else
        {
            allowTouch = false;
            StartCoroutine("getReadyAnimation");
        }
        Bar_enable.fillAmount = 0.0f;
    }

    IEnumerator onFaceCame()
    {
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Ends a round reached by a lift, a slide, a cut or an app pause. The Find check keeps a
    /// second call from opening another game over screen. It stops the countdown, Go and bounce
    /// coroutines and tweens by name, and gives touch back.
    /// </summary>
    void gameOver()
    {
        StopCoroutine("bladeLightAnim");
        BladeShine.SetActive(false);
        if (GameObject.Find("gameOver_Ios") == null)
        {
            showgameOverScreen();
        }
        img321Go.GetComponent<Animator>().SetBool("StopAll", true);
        img321Go.GetComponent<Animator>().ResetTrigger("ScaleAnim");
        // The play-again sound is skipped after a cut, which has already played its own sounds.
        if (GameController.instance.isSoundEnabled && !blood.activeInHierarchy)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioPlayAgainSound);
        }
        redCircle.SetActive(false);
        bladeYPosition = originalBladePosition;

        iTween.Stop(img321Go.gameObject);
        iTween.Stop(countDown);

        StopCoroutine("goAnimation");
        StopCoroutine("nextAnimation");

        StopCoroutine("bladeBounceAnimation");
        countDown.SetActive(false);

        StopCoroutine("Start321goAnimation");
        StopCoroutine("Animate321");


        StopCoroutine("bladeBounceAnimation");
        GameController.instance.isTouchAvailable = true;
        touchStarted = false;
    }

    void instructionShow()
    {
        GameObject _tutPage = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help_Guillition");
        GameController.instance.PushWindow(_tutPage);
        // Repeat showings make the window's background fully transparent.
        if (HelpCount > 1)
        {
            _tutPage.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        }
    }

    public void showgameOverScreen()
    {
        GameObject _guillotineOver = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
        GameController.instance.PushWindow(_guillotineOver);
        // Sibling index 0 places the game over window first among its siblings; the coins won this
        // round are passed to it.
        _guillotineOver.GetComponent<RectTransform>().SetSiblingIndex(0);
        _guillotineOver.GetComponent<gameOver>().txtCoins.text = CoinsGameOver.ToString();
    }

    void showPauseDialog()
    {
        // No pause dialog while blood is showing after a cut.
        if (!blood.activeInHierarchy)
        {
            GameObject _pauseDialog = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Pause");
            GameController.instance.PushWindow(_pauseDialog);
        }
    }
    #endregion

    #region UserDefinedMethods

    /// <summary>
    /// Enters the countdown: touchStarted makes an early lift lose, fingerDown makes the blade cut
    /// unless the finger lifts, and clearing allowTouch stops a second round from starting.
    /// </summary>
    void StartGamePlay()
    {
        spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
        GameController.instance.isTouchAvailable = false;

        redCircle.SetActive(true);
        allowTouch = false;
        touchStarted = true;
        fingerDown = true;
        StartCoroutine("Start321goAnimation");
    }

    IEnumerator Start321goAnimation()
    {
        // Waits one frame, then resets counter so startCountDown begins with "3".
        yield return 0;
        iTween.Init(img321Go.gameObject);
        img321Go.gameObject.SetActive(true);
        counter = 0;
        startCountDown();
    }

    IEnumerator startTouch()
    {
        yield return new WaitForSeconds(0.75f);
        allowTouch = true;
    }

    IEnumerator enableClick()
    {
        yield return new WaitForSeconds(0.7f);
        allowTouch = true;
    }

    /// <summary>
    /// Runs one countdown step per call, chosen by counter. Steps 0 to 2 show a number with scale
    /// and fade tweens; the last tween's onComplete calls endCountDown, which returns here through
    /// nextAnimation. Step 3 hides the number and starts goAnimation. Steps 1 to 3 also need
    /// touchStarted, so the chain stops once a round is lost; step 0 runs regardless.
    /// </summary>
    void startCountDown()
    {
        // Made visible and fully opaque for each number step.
        if (counter != 3 && touchStarted)
        {
            countDown.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
            countDown.SetActive(true);
        }
        if (counter == 0)
        {
            countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
            countDown.transform.localScale = new Vector3(1f, 1f, countDown.transform.localScale.z);
            spriteRendererCountDown.sprite = sprites321Go[counter];
            if (GameController.instance.isSoundEnabled)
            {
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioThree);
            }
            iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f, "easeType", iTween.EaseType.linear));
            iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.3f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));

            iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.3f));
        }
        else if (counter == 1 && touchStarted)
        {
            countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
            countDown.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
            spriteRendererCountDown.sprite = sprites321Go[counter];
            iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
            iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.2f));
            if (GameController.instance.isSoundEnabled)
            {
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioTwo);
            }
            iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f, "delay", 0.2f, "easeType", iTween.EaseType.linear));
            iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
            iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.5f));
        }
        else if (counter == 2 && touchStarted)
        {
            countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
            countDown.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
            countDown.transform.localScale = new Vector3(0f, 0f, countDown.transform.localScale.z);
            spriteRendererCountDown.sprite = sprites321Go[counter];
            if (GameController.instance.isSoundEnabled)
            {
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioOne);
            }
            iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
            iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.2f));
            iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.3f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
            iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.3f));
        }
        else if (counter == 3 && touchStarted)
        {
            countDown.SetActive(false);
            spriteRendererCountDown.sprite = sprites321Go[counter];
            StartCoroutine("goAnimation");
        }
        // Advances on every call, even when no branch ran.
        counter++;
    }

    void endCountDown()
    {
        StartCoroutine("nextAnimation");
    }

    /// <summary>
    /// Sets the gap between steps: 0.2 s after a number, and 0.01 s before Go (counter is already 3
    /// once the "1" step has run).
    /// </summary>
    IEnumerator nextAnimation()
    {
        if (counter == 3)
        {
            yield return new WaitForSeconds(0.01f);
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
        }
        startCountDown();
    }

    /// <summary>
    /// After a random hold of 0 to 3 s, Go appears and touchStarted clears, so lifting is now
    /// correct. The drop starts delayspeed seconds later and lasts bladeFallSpeed seconds.
    /// </summary>
    IEnumerator goAnimation()
    {
        float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
        yield return new WaitForSeconds(randomDelay);
        touchStarted = false;
        countDown.SetActive(true);

        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGo);
        }
        countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);

        // Below 30 fps, the Go sprite starts half visible, and the drop delay gets 0.2 s more, for
        // example 0.16 becoming 0.36.
        if (GameDataManager.instance.fps < 30)
        {
            countDown.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            countDown.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.0f);
        }

        countDown.transform.localScale = new Vector3(2f, 2f, countDown.transform.localScale.z);
        iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f, "easeType", iTween.EaseType.linear));
        iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.1f));
        // Must run before the Invoke below reads delayspeed; the fps addition applies on top of
        // the value it picks.
        getBladeSpeed();

        if (GameDataManager.instance.fps < 30f)
        {
            delayspeed += 0.2f;
        }
        iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.15f, "delay", 0.1f, "easeType", iTween.EaseType.linear, "onComplete", "bladeFallAnimation1", "oncompletetarget", gameObject));
        Invoke("bladeFallAnimation", delayspeed);
    }

    void bladeFallAnimation1()
    {
        countDown.SetActive(false);
    }

    /// <summary>
    /// Countdown driven by Animator triggers. It steps through the first three sprites while the
    /// finger stays down and stops at the first check that finds it lifted.
    /// </summary>
    IEnumerator Animate321()
    {
        img321Go.GetComponent<Animator>().SetBool("StopAll", false);
        img321Go.GetComponent<Animator>().ResetTrigger("Stop");
        int count = 0;
        while (count < 3)
        {
            if (fingerDown)
            {
                img321Go.sprite = sprites321Go[count];
                img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");
                yield return new WaitForSeconds(img321Go.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
                img321Go.GetComponent<Animator>().SetTrigger("Stop");
                if (count == 2 && fingerDown)
                {
                    float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
                    yield return new WaitForSeconds(randomDelay);
                    img321Go.sprite = sprites321Go[count + 1];
                    img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");
                    touchStarted = false;
                    yield return new WaitForSeconds(0.2f);
                    StartCoroutine("bladeFallAnimation");
                }
            }
            else
            {
                break;
            }
            count++;
        }
    }

    /// <summary>
    /// Counts drops in PlayerPrefs, plays the blade sound and eases the blade down to y -2.45 over
    /// bladeFallSpeed seconds; bladeBounceAnimation decides the outcome when it lands.
    /// </summary>
    void bladeFallAnimation()
    {
        int count = PlayerPrefs.GetInt("GuillotineBladeFallCount", 0);
        count++;
        PlayerPrefs.SetInt("GuillotineBladeFallCount", count);
        if (GameController.instance.isSoundEnabled)
        {
            imgBlade.GetComponent<AudioSource>().Play();
        }
        iTween.MoveTo(imgBlade, iTween.Hash("y", -2.45f, "time", bladeFallSpeed, "oncomplete", "bladeBounceAnimation", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInQuart));
    }

    /// <summary>
    /// Picks this round's drop time (bladeFallSpeed, in seconds, so smaller is faster) and the
    /// delay after Go (delayspeed). The limits are kept as strings and reparsed on each call, so
    /// they are parsed and written in the invariant culture (a dot decimal).
    /// </summary>
    void getBladeSpeed()
    {
        // The first two successes use fixed minimums of 0.18 and 0.16. At exactly 2 the Constants
        // minimums return; after that BSpeedMin and GoMin keep whatever they hold.
        if (successCount < 2)
        {
            BSpeedMin = "0.18";
            GoMin = "0.16";
            bladeFallSpeed = UnityEngine.Random.Range(float.Parse(BSpeedMin, CultureInfo.InvariantCulture), float.Parse(BSpeedMax, CultureInfo.InvariantCulture));
            delayspeed = UnityEngine.Random.Range(float.Parse(GoMin, CultureInfo.InvariantCulture), float.Parse(GoMax, CultureInfo.InvariantCulture));
        }
        else
        {
            if (successCount == 2)
            {
                BSpeedMin = Constants.BSpeedMin;
                GoMin = Constants.GoMin;
            }
            bladeFallSpeed = UnityEngine.Random.Range(float.Parse(BSpeedMin, CultureInfo.InvariantCulture), float.Parse(BSpeedMax, CultureInfo.InvariantCulture));
            delayspeed = UnityEngine.Random.Range(float.Parse(GoMin, CultureInfo.InvariantCulture), float.Parse(GoMax, CultureInfo.InvariantCulture));
        }

        // When the flag is 1, this drop uses 0.14 for both timings and the flag becomes 2, so this
        // happens once. The 0.14 minimums stay until successCount reaches 2 or retryGame resets
        // them.
        if (PlayerPrefs.GetInt("ClassicModeFirst", 0) == 1)
        {
            PlayerPrefs.SetInt("ClassicModeFirst", 2);
            delayspeed = bladeFallSpeed = 0.14f;
            BSpeedMin = GoMin = "0.14";
        }

        // Picks which limit to tighten: 0 prefers the drop time, 1 prefers the Go delay, 2
        // tightens both.
        int ranSpr = UnityEngine.Random.Range(0, 3);
        bool canExecuteR = true;
        bool canExecuteL = true;
        // When successCount is a multiple of both BR_No and LoweR_No, a coin flip cancels one of
        // the two rules. With BR_No 2 and LoweR_No 4: success 2 tightens, success 4 either
        // tightens or forces the fastest timings, and success 6 tightens.
        if (successCount > 0 && (successCount % BR_No) == 0 && (successCount % LoweR_No) == 0)
        {
            int r = UnityEngine.Random.Range(0, 2);
            if (r == 0)
            {
                canExecuteL = false;
            }
            else
            {
                canExecuteR = false;
            }
        }

        // Each tightening lowers a maximum by its Constants step while that maximum is still above
        // its floor, so the random range narrows toward the minimum.
        if (successCount > 0 && (successCount % BR_No) == 0 && canExecuteR)
        {
            switch (ranSpr)
            {
                case 0:
                    {
                        if (float.Parse(BSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.BSpeedMaxToMin, CultureInfo.InvariantCulture))
                        {
                            BSpeedMax = (float.Parse(BSpeedMax, CultureInfo.InvariantCulture) - Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
                        }
                        else if (float.Parse(GoMax, CultureInfo.InvariantCulture) > float.Parse(Constants.GoMaxToMin, CultureInfo.InvariantCulture))
                        {
                            GoMax = (float.Parse(GoMax, CultureInfo.InvariantCulture) - Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    break;
                case 1:
                    {
                        if (float.Parse(GoMax, CultureInfo.InvariantCulture) > float.Parse(Constants.GoMaxToMin, CultureInfo.InvariantCulture))
                        {
                            GoMax = (float.Parse(GoMax, CultureInfo.InvariantCulture) - Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
                        }
                        else if (float.Parse(BSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.BSpeedMaxToMin, CultureInfo.InvariantCulture))
                        {
                            BSpeedMax = (float.Parse(BSpeedMax, CultureInfo.InvariantCulture) - Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    break;
                case 2:
                    {
                        if (float.Parse(BSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.BSpeedMaxToMin, CultureInfo.InvariantCulture))
                        {
                            BSpeedMax = (float.Parse(BSpeedMax, CultureInfo.InvariantCulture) - Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
                        }
                        if (float.Parse(GoMax, CultureInfo.InvariantCulture) > float.Parse(Constants.GoMaxToMin, CultureInfo.InvariantCulture))
                        {
                            GoMax = (float.Parse(GoMax, CultureInfo.InvariantCulture) - Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    break;
            }
        }
        // Forces both timings to their current minimums for this drop, overriding the random picks
        // above.
        if (successCount > 0 && (successCount % LoweR_No) == 0 && canExecuteL)
        {
            bladeFallSpeed = float.Parse(BSpeedMin, CultureInfo.InvariantCulture);
            delayspeed = float.Parse(GoMin, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Runs when the blade lands. If the finger is still down, the blade flies up, blood shows, the
    /// device vibrates and showBlood ends the round. Otherwise it plays a collide sound for the
    /// blade type, checks achievements, updates score and coins, raises dust, and starts a
    /// ping-pong bounce that bladeBounceComplete turns into the return trip.
    /// </summary>
    IEnumerator bladeBounceAnimation()
    {
        redCircle.SetActive(false);
        if (fingerDown)
        {
            bladeYPosition = originalBladePosition;
            iTween.MoveBy(imgBlade, iTween.Hash("y", 5f, "time", 1f, "easeType", iTween.EaseType.linear, "onComplete", "disableDust", "oncompletetarget", gameObject));
            StartCoroutine("showBlood");
            GamePlayController.instance.vibrate();
            if (GameController.instance.isSoundEnabled)
            {
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingerCut_1);
                yield return new WaitForSeconds(0.1f);
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingerCut_2);
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            if (GameController.instance.isSoundEnabled)
            {
                string Blade_type = PlayerPrefs.GetString("ActivatedBlade", "Regular");
                if (Blade_type == "Zombie")
                {
                    GameController.instance.GetComponent<AudioSource>().PlayOneShot(zombieBlade);
                }
                else if (Blade_type == "Robot")
                {
                    GameController.instance.GetComponent<AudioSource>().PlayOneShot(RobotBlade);
                }
                else
                {
                    GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioBladeCollide);
                }
            }
            // bladeStop has not yet counted this landing, so successCount 1 here means this is the
            // second success.
            if (successCount == 9)
            {
                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_ULTIMATE_NAILER", true);
            }
            else if (successCount == 4)
            {
                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_FINGER_GUILLOTINER", true);
            }
            else if (successCount == 1)
            {
                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_TRYING_TO_TOUCH_ME", true);
            }
            StartCoroutine("scoreUpdate");
            iTween.MoveBy(imgBlade, iTween.Hash("y", 0.2f, "time", 0.2f, "loopType", iTween.LoopType.pingPong, "onComplete", "bladeBounceComplete", "oncompletetarget", gameObject));
            dust.SetActive(true);
            iTween.MoveBy(dust, iTween.Hash("y", 2.33f, "time", 1f, "easeType", iTween.EaseType.linear, "onComplete", "disableDust", "oncompletetarget", gameObject));
            // The first success pays 5 coins. The second pays 5 * 1.1 + 0.001 = 5.501, which
            // rounds to 6; the fourth pays 6.501, which rounds to 7. The 0.001 pushes float
            // products that land just under a half over it.
            if (successCount >= 1)
            {
                barCoinMultiplier += 0.1f;
            }
            coinsToGive = Mathf.RoundToInt(5 * barCoinMultiplier + 0.001f);
            StartCoroutine("coinBlast", coinsToGive);
            yield return new WaitForSeconds(3f);
            // After 3 s the multiplier label is refreshed from successCount, and its shine shows
            // for one second.
            txt2XCoins.text = (1f + successCount * 0.1f).ToString() + "X";
            transform.FindChild("TopContainer/img_Coins/txt2X/shine").gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            transform.FindChild("TopContainer/img_Coins/txt2X/shine").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the checkpoint's coin effects. After one second it adds BladeCoin_value coins one
    /// every 0.1 s to the global and round totals, then saves currency and hides the effects.
    /// </summary>
    IEnumerator checkPointAnimate(GameObject checkPoint)
    {
        checkPoint.transform.FindChild("circle coin").gameObject.SetActive(true);
        checkPoint.transform.FindChild("coin bar").gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < BladeCoin_value; i++)
        {
            GameController.Coins++;
            yield return new WaitForSeconds(0.1f);
            CoinsGameOver = CoinsGameOver + 1;
            txtCoins.text = CoinsGameOver.ToString();
        }
        GameController.instance.UpdateGameCurrencyFromConstans(0);

        checkPoint.transform.FindChild("circle coin").gameObject.SetActive(false);
        checkPoint.transform.FindChild("coin bar").gameObject.SetActive(false);
    }

    /// <summary>
    /// Emits coinCount particles, then after one second adds the coins one at a time, each with a
    /// collect effect, 0.1 s apart; 6 coins take about 1.6 s. Currency is saved once, after the
    /// last coin.
    /// </summary>
    IEnumerator coinBlast(int coinCount)
    {
        transform.FindChild("coinBlast").gameObject.SetActive(true);
        transform.FindChild("coinBlast").GetComponent<ParticleSystem>().Emit(coinCount);
        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(coinSplash);
        }
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < coinCount; i++)
        {
            GameObject coinAnim = (GameObject)GameObject.Instantiate(Resources.Load("Particles/prefabs/coin collect"));
            coinAnim.transform.SetParent(transform.FindChild("TopContainer/CoinCollect"));
            Vector3 coin_pos = coinAnim.transform.localPosition;
            coinAnim.transform.localPosition = new Vector3(coin_pos.x, -0.9f, coin_pos.z);
            GameController.Coins++;
            if (GameController.instance.isSoundEnabled)
            {
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(coinCollect);
            }
            yield return new WaitForSeconds(0.1f);
            CoinsGameOver = CoinsGameOver + 1;
            txtCoins.text = CoinsGameOver.ToString();
        }
        GameController.instance.UpdateGameCurrencyFromConstans(0);
        transform.FindChild("coinBlast").gameObject.SetActive(false);
    }


    /// <summary>
    /// Called when the dust's rise or a cut's blade rise finishes; hides the dust and puts it back
    /// at world y -2.33, below the 2.33 rise.
    /// </summary>
    void disableDust()
    {
        dust.SetActive(false);
        dust.transform.position = new Vector3(dust.transform.position.x, -2.33f, dust.transform.position.z);
    }
    /// <summary>
    /// Shows blood and waits a moment so the cut tween and sounds start first, then ends the round
    /// unless the game over screen is already up.
    /// </summary>
    IEnumerator showBlood()
    {
        blood.SetActive(true);
        yield return new WaitForSeconds(0.000001f);
        if (GameObject.Find("gameOver_Ios") == null)
        {
            this.gameOver();
        }
    }

    /// <summary>
    /// Adds the points GamePlayController gives for this drop time and counts the label up in
    /// growing steps every 0.1 s. The step is total / 30, at least 1: a total of 90 gives step 3,
    /// and the label shows 0, 3, 9, 18, 30, 45, 63, 84 before the lines after the loop set 90 in
    /// the same frame.
    /// </summary>
    IEnumerator scoreUpdate()
    {
        int totalScore = score + GamePlayController.instance.calculateScore(bladeFallSpeed);
        int incrementalValue = System.Math.Max(totalScore / 30, 1);

        // Ribbons fall at most once per run, and only when an earlier best exists; a first-ever
        // score just clears the flag. Each new best is written to PlayerPrefs and to level data
        // field 1, which OnEnable reads.
        if (bestScore < totalScore)
        {
            if (highScoreRibbonFallFlag && bestScore != 0)
            {
                if (GameController.instance.isSoundEnabled)
                {
                    GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioHighScore);
                }
                highScoreRibbonFallFlag = false;
                highScoreRibbonFall.SetActive(true);
                highScoreRibbonFall2.SetActive(true);
                highScoreRibbonFall3.SetActive(true);
            }
            else if (bestScore == 0)
            {
                highScoreRibbonFallFlag = false;
            }
            bestScore = totalScore;
            PlayerPrefs.SetInt("classicBestScore", bestScore);

            GameDataManager.instance.setlevelDataField("bestScore", 1, bestScore);
        }
        int incr = 0;
        while (score < totalScore)
        {
            score += incr;
            txtScore.text = score.ToString();
            if ((score + incr) >= totalScore)
            {
                txtScore.text = (score + incr).ToString();
                break;
            }
            yield return new WaitForSeconds(0.1f);
            incr += incrementalValue;

        }

        score = totalScore;

        txtScore.text = score.ToString();
        txtBestScore.text = bestScore.ToString();
        txtCoins.text = CoinsGameOver.ToString();
    }


    /// <summary>
    /// Maps UnlockBladeId minus one to a blade name: ids 2 to 7 give Bronze, Silver, Golden,
    /// Zombie, Robot and Diamond, while 1 or less, or 8 and up, give none. For example, id 3 gives
    /// ID 2, which is Silver.
    /// </summary>
    void CheckunlockBlade()
    {
        int ID = UnlockBladeId - 1;
        string bladeType = string.Empty;
        int status = 0;

        if (ID == 1)
            bladeType = "Bronze";
        else if (ID == 2)
            bladeType = "Silver";
        else if (ID == 3)
            bladeType = "Golden";
        else if (ID == 4)
            bladeType = "Zombie";
        else if (ID == 5)
            bladeType = "Robot";
        else if (ID == 6)
            bladeType = "Diamond";
        else if (ID >= 7)
            bladeType = string.Empty;


        if (bladeType != string.Empty)
        {
            status = int.Parse(GameDataManager.instance.getBladeDataField(bladeType, "status"));
            // A blade with status 0 gets status 2 "Select" and becomes the active blade. Its
            // unlock window is created hidden for OpenGift to reveal, and the bar's step count is
            // reloaded for the next target.
            if (status == 0)
            {
                GameDataManager.instance.setBladeDataField(bladeType, 2, "Select");

                UnlockBladeScreen = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/UnlockBlade");
                GameController.instance.PushWindow(UnlockBladeScreen);

                UnlockBladeScreen.transform.localPosition = new Vector3(0f, 0f, -200f);
                UnlockBladeScreen.GetComponent<UnlockBlade>().UnlockBlade_name = bladeType;

                UnlockBladeScreen.SetActive(false);
                UnlockBladeScreen.transform.SetSiblingIndex(0);
                BladeBarCoins = GameDataManager.instance.GetUnlockBladeCoins();
                BarFillMoves = BladeBarCoins;

                PlayerPrefs.SetString("ActivatedBlade", bladeType);
                if (GameDataManager.instance.GetUnlockBladeId() == 0)
                {
                    Bar_enable.transform.parent.gameObject.SetActive(false);
                }
            }
        }
        if (UnlockBladeId == 0)
        {
            Bar_enable.transform.parent.gameObject.SetActive(false);
        }
    }

    void unlockMode(int mode)
    {
    }

    void completeUnlockAnimation()
    {
        // Slides the banner up by 0.62 scaled to the screen aspect after 0.5 s, then destroyBanner
        // removes it.
        iTween.MoveBy(unlockBanner, iTween.Hash("y", 0.62f * UIAspectManager.instance.AspectMultiplier_Y, "time", 0.5f, "delay", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "destroyBanner", "onCompleteTarget", gameObject));
    }

    void destroyBanner()
    {
        Destroy(unlockBanner);
        unlockBanner = null;
    }

    /// <summary>
    /// Called each time a bounce loop completes. The count goes 0, 1, 2, 3, and the call that finds
    /// 3 resets it and sends the blade back, so the return starts on the fourth completion.
    /// </summary>
    void bladeBounceComplete()
    {
        if ((bladeStopCount % 3) == 0 && bladeStopCount != 0)
        {
            bladeStopCount = 0;
            bladeReverseAnimation();
        }
        else
        {
            bladeStopCount++;
        }
    }

    void bladeReverseAnimation()
    {
        // Moves the blade back up to bladeYPosition in 0.5 s, then bladeStop finishes the success.
        iTween.MoveTo(imgBlade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "bladeStop", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Completes a success: stops the bounce and counts it in the round, bar and lifetime totals.
    /// Every second success lowers the return height by 0.2 while it is at least 0.8, so 3.2
    /// becomes 3.0 after the second success; the next return uses the lower height. It then
    /// advances the bar if it is showing, or goes straight to Get Ready.
    /// </summary>
    void bladeStop()
    {
        iTween.Stop(imgBlade);
        successCount++;
        barfillCount++;
        PlayerPrefs.SetFloat("barfillCount", barfillCount);
        int count = PlayerPrefs.GetInt("GuillotineSuccessCount", 0);
        count++;
        PlayerPrefs.SetInt("GuillotineSuccessCount", count);
        if (successCount % 2 == 0 && successCount != 0)
        {
            if (bladeYPosition >= 0.8f)
            {
                bladeYPosition -= .2f;
            }
        }
        if (Bar_enable.IsActive())
        {
            FillBar();
        }
        else
        {
            StartCoroutine("getReadyAnimation");
        }
    }


    /// <summary>
    /// Sets the target height to barfillCount / BarFillMoves of 153; 3 of 10 gives 45.9. The height
    /// is saved under "BarHeight" before animating so Start can restore it. The 0.8 s tween runs
    /// through FillBarAmount and ends in BarFilled1.
    /// </summary>
    void FillBar()
    {
        float fillValue = 0f;

        fillValue = barfillCount / BarFillMoves;

        float prevHeight = Bar_enable.GetComponent<RectTransform>().sizeDelta.y;
        float maxHeight = fillValue * 153f;

        PlayerPrefs.SetFloat("BarHeight", maxHeight);
        if (!Bar_enable.transform.FindChild("barParticle").gameObject.activeInHierarchy)
        {
            Bar_enable.transform.FindChild("barParticle").gameObject.SetActive(true);
        }
        iTween.ValueTo(Bar_enable.gameObject, iTween.Hash("from", prevHeight, "to", maxHeight, "time", 0.8f, "easetype", iTween.EaseType.linear, "onupdate", "FillBarAmount", "onupdatetarget", gameObject, "oncomplete", "BarFilled1", "oncompletetarget", gameObject));

        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(barFill);
        }


        // A full bar also flashes the circle behind the gift box for one second.
        if (maxHeight >= 153)
        {
            GameObject circleBlast = transform.FindChild("BarFill/giftbox/circle").gameObject;
            StartCoroutine("SmallCircleBlast", circleBlast);
        }
    }

    /// <summary>
    /// Clamps to the full height of 153, and does nothing once the bar image or its RectTransform
    /// is gone.
    /// </summary>
    void FillBarAmount(float newValue)
    {

        if (newValue >= 153f)
        {
            newValue = 153f;
        }

        if (Bar_enable && Bar_enable.GetComponent<RectTransform>())
        {
            Bar_enable.GetComponent<RectTransform>().sizeDelta = new Vector2(Bar_enable.GetComponent<RectTransform>().sizeDelta.x, newValue);
        }
    }

    /// <summary>
    /// Reads progress from fillAmount: a full bar resets and opens the gift, and a partial one
    /// moves the particle to fillAmount * 1.81.
    /// </summary>
    void BarFilled()
    {
        float height = Bar_enable.fillAmount;
        GameObject sparkPart = Bar_enable.transform.FindChild("barParticle").gameObject;

        if (height >= 1)
        {
            barfillCount = 0;
            Bar_enable.fillAmount = 0.0f;

            sparkPart.SetActive(false);
            StartCoroutine("StartGiftBoxAnimation");

        }
        else if (height > 0)
        {
            sparkPart.SetActive(true);
            sparkPart.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, Bar_enable.fillAmount * 1.81f);
        }


    }

    /// <summary>
    /// Runs after each bar tween. It handles, in order, a one-time bar help on the first step
    /// toward target id 2, a full bar (reset and gift), a partial bar (checkpoint and Get Ready),
    /// and then the remaining-step label.
    /// </summary>
    void BarFilled1()
    {
        float height = Bar_enable.GetComponent<RectTransform>().sizeDelta.y;
        GameObject sparkPart = Bar_enable.transform.FindChild("barParticle").gameObject;

        GameObject gift = transform.FindChild("BarFill/giftbox").gameObject;
        bool isGetready = false;
        // Shown only while "HelpBarBlade" is 0; the game is paused, and the help is inserted at
        // BarFill's sibling index.
        if (PlayerPrefs.GetInt("HelpBarBlade", 0) == 0 && bladeToUnlockID == 2 && barfillCount == 1.0f)
        {
            isGetready = true;
            GameController.instance.isGamePaused = true;
            GameObject _tutPage = GameController.instance.SpawnUIPrefabsFromResources("Prefabs/UI/Help_Guillition_Bar");
            GameController.instance.PushWindow(_tutPage);
            _tutPage.transform.SetParent(transform);
            _tutPage.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -7f);
            _tutPage.transform.SetSiblingIndex(transform.FindChild("BarFill").GetSiblingIndex());
        }


        // On a full bar, the shaking Animator and the Canvas added by smallBoxShaking are removed,
        // and saved progress is cleared so a restart does not restore a full bar.
        if (height >= 153f)
        {

            gift.GetComponent<Animator>().enabled = false;
            barfillCount = 0;
            Bar_enable.GetComponent<RectTransform>().sizeDelta = new Vector2(Bar_enable.GetComponent<RectTransform>().sizeDelta.x, 0f);

            sparkPart.SetActive(false);

            PlayerPrefs.SetFloat("barfillCount", 0.0F);
            PlayerPrefs.SetFloat("BarHeight", 0.0F);
            Destroy(gift.GetComponent<Canvas>());
            transform.FindChild("BarFill/back_rays").gameObject.SetActive(false);

            StartCoroutine("StartGiftBoxAnimation");

        }
        else if (height > 0)
        {
            sparkPart.SetActive(true);
            // When the bar help was shown, Get Ready is skipped and only touch is turned back on.
            if (!isGetready)
            {
                getReady();
            }
            else
            {
                if (barfillCount == 1)
                {
                    GameController.instance.isTouchAvailable = true;
                }
                else
                {
                    getReady();
                }
            }
            // With one step left, the box shakes to preview the gift.
            if ((BarFillMoves - barfillCount) == 1)
            {
                smallBoxShaking();
            }
        }

        // The label is blank at count 0, which happens right after a full-bar reset.
        if (barfillCount > 0)
        {
            Bar_enable.transform.parent.FindChild("txtbarcoins").GetComponent<Text>().text = (BarFillMoves - barfillCount).ToString();
        }
        else
        {
            Bar_enable.transform.parent.FindChild("txtbarcoins").GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Finds the first checkpoint at or above barfillCount and pays it only on an exact match. With
    /// checkpoints 3 and 7: count 3 pays the first; 5 points at 7 and pays nothing; 9 is past all
    /// of them, leaves index 0 (step 3) and pays nothing. Get Ready follows in every case.
    /// </summary>
    public void getReady()
    {
        int getChkPointIndex = 0;
        for (int i = 0; i < list_BladeCheckPoints.Count; i++)
        {
            if (barfillCount <= list_BladeCheckPoints[i])
            {
                getChkPointIndex = i;
                break;
            }
        }

        if (list_BladeCheckPoints.Count > 0)
        {
            if (barfillCount == list_BladeCheckPoints[getChkPointIndex])
            {
                BladeCoin_value = list_BladeCheckPointsCoin[getChkPointIndex];
                StartCoroutine("checkPointAnimate", list_CheckPoints[getChkPointIndex]);
            }
        }

        StartCoroutine("getReadyAnimation");
    }

    /// <summary>
    /// Shows the rays and adds a Canvas with override sorting at order 1 so the gift draws above
    /// the bar; its Animator does the shaking. BarFilled1 destroys this Canvas when the bar fills.
    /// </summary>
    void smallBoxShaking()
    {
        transform.FindChild("BarFill/back_rays").gameObject.SetActive(true);
        GameObject gift = transform.FindChild("BarFill/giftbox").gameObject;
        gift.AddComponent<Canvas>().overrideSorting = true;
        gift.GetComponent<Canvas>().sortingOrder = 1;
        gift.GetComponent<Animator>().enabled = true;
    }
    IEnumerator SmallCircleBlast(GameObject circle)
    {

        circle.SetActive(true);
        yield return new WaitForSeconds(1f);
        circle.SetActive(false);
    }

    /// <summary>
    /// Same growth sequence as StartGiftBoxAnimation, but timed with tween delays; it ends in the
    /// overload of giftshaking that takes the gift as a parameter.
    /// </summary>
    void GiftBoxAnimation()
    {
        BannerController.instance.Stop_Session();
        giftbox = transform.FindChild("BarFill/giftbox").gameObject;
        giftbox.transform.parent = transform.parent;
        iTween.MoveTo(giftbox, iTween.Hash("x", transform.position.x, "y", transform.position.y, "time", 0.8f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(giftbox, iTween.Hash("x", 9f, "y", 9f, "time", 0.8f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(giftbox, iTween.Hash("x", 8.2f, "y", 8.2f, "delay", 0.8f, "time", 0.2f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(giftbox, iTween.Hash("x", 8.8f, "y", 8.8f, "delay", 1f, "time", 0.1f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(giftbox, iTween.Hash("x", 8f, "y", 8f, "delay", 1.1f, "time", 0.1f, "easeType", iTween.EaseType.linear, "oncomplete", "giftshaking", "oncompletetarget", gameObject, "oncompleteparams", giftbox));
        Invoke("enableBlack", 0.7f);
    }

    /// <summary>
    /// After one second, moves the gift out of the bar to the parent so it can grow to scale 9 at
    /// this object's position. It darkens the background, squashes the gift through 8.2, 8.8 and 8,
    /// then calls giftshaking.
    /// </summary>
    IEnumerator StartGiftBoxAnimation()
    {
        BannerController.instance.Stop_Session();
        yield return new WaitForSeconds(1);

        Debug.Log("Gift Over Crushes :: Start GiftBox Animation 1");
        giftbox = transform.FindChild("BarFill/giftbox").gameObject;
        // Assigning parent keeps the world position, so the gift starts its move from its spot on
        // the bar; fadeOutGift later looks for it under this parent.
        giftbox.transform.parent = transform.parent;
        iTween.MoveTo(giftbox, iTween.Hash("x", transform.position.x, "y", transform.position.y, "time", 0.8f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(giftbox, iTween.Hash("x", 9f, "y", 9f, "time", 0.8f, "easeType", iTween.EaseType.linear));
        Debug.Log("Gift Over Crushes :: Start GiftBox Animation 2");
        enableBlack();
        yield return new WaitForSeconds(0.8f);
        Debug.Log("Gift Over Crushes :: Start GiftBox Animation 3");
        iTween.ScaleTo(giftbox, iTween.Hash("x", 8.2f, "y", 8.2f, "time", 0.2f, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(giftbox, iTween.Hash("x", 8.8f, "y", 8.8f, "time", 0.1f, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.1f);
        iTween.ScaleTo(giftbox, iTween.Hash("x", 8f, "y", 8f, "delay", 1.1f, "time", 0.1f, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.1f);
        giftshaking();
    }

    void enableBlack()
    {
        transform.FindChild("darkBG").gameObject.SetActive(true);
        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(shakingBox);
        }
    }

    /// <summary>
    /// Uses the giftbox field set by StartGiftBoxAnimation: it switches the gift to the shaking
    /// controller and starts OpenGift.
    /// </summary>
    void giftshaking()
    {
        giftbox.GetComponent<Image>().SetNativeSize();
        giftbox.GetComponent<Animator>().enabled = true;
        giftbox.GetComponent<Animator>().runtimeAnimatorController = giftShaking;
        StartCoroutine("OpenGift", giftbox);
        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(boxOpen);
        }
    }

    void giftshaking(GameObject gift)
    {
        gift.GetComponent<Image>().SetNativeSize();
        gift.GetComponent<Animator>().enabled = true;
        gift.GetComponent<Animator>().runtimeAnimatorController = giftShaking;
        StartCoroutine("OpenGift", gift);
        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(boxOpen);
        }
    }

    /// <summary>
    /// Reloads the unlock target, then after 1.75 s of shaking calls CheckunlockBlade, which marks
    /// the blade and builds its window. The box then opens with a particle at a fixed point. With a
    /// target, the window rises and scales in; without one, the dark background is removed. Finally
    /// the gift fades, Reparenting returns it to the bar, and touch, banners and the step label
    /// come back.
    /// </summary>
    IEnumerator OpenGift(GameObject gift)
    {
        UnlockBladeId = GameDataManager.instance.GetUnlockBladeId();
        yield return new WaitForSeconds(1.75f);
        isBladeUnlock = true;
        CheckunlockBlade();
        gift.transform.localScale = new Vector3(0.7f, 0.7f, 0f);
        gift.GetComponent<Image>().sprite = boxOpened;
        gift.GetComponent<Animator>().runtimeAnimatorController = giftAnimate;
        gift.GetComponent<Animator>().enabled = false;
        GameObject giftOpen = GameController.instance.SpawnUIPrefabsFromResources("Particles/Prefabs/gift box open");
        giftOpen.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 85f, -260f);

        yield return new WaitForSeconds(0.5f);

        // UnlockBladeScreen is the window CheckunlockBlade has just created.
        if (UnlockBladeId > 0)
        {
            UnlockBladeScreen.SetActive(true);
            iTween.MoveTo(UnlockBladeScreen.transform.FindChild("Container").gameObject, iTween.Hash("x", 0f, "y", 2f, "time", 0.4f, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(UnlockBladeScreen.transform.FindChild("Container").gameObject, iTween.Hash("x", 0f, "y", 0f, "delay", 0.4f, "time", 0.4f, "easetype", iTween.EaseType.linear));
            iTween.ScaleFrom(UnlockBladeScreen.transform.FindChild("Container").gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.8f, "easetype", iTween.EaseType.linear, "onComplete", "SetBladeNative", "oncompletetarget", gameObject));
            if (GameController.instance.isSoundEnabled)
            {
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(giftAppear);
            }
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            transform.FindChild("darkBG").gameObject.SetActive(false);
        }

        // The fade runs over 0.3 s through fadeOutGift, and its completion passes the gift to
        // Reparenting.
        iTween.ValueTo(gift, iTween.Hash("from", 1, "to", 0, "time", 0.3f, "easetype", iTween.EaseType.linear, "onupdate", "fadeOutGift", "onupdatetarget", gameObject, "onComplete", "Reparenting", "oncompletetarget", gameObject, "oncompleteparams", gift));
        yield return new WaitForSeconds(0.5f);
        Destroy(giftOpen);

        Bar_enable.transform.parent.FindChild("txtbarcoins").GetComponent<Text>().text = string.Empty;

        yield return new WaitForSeconds(0.5f);
        GameController.instance.isTouchAvailable = true;
        Bar_enable.transform.parent.FindChild("txtbarcoins").GetComponent<Text>().text = (BarFillMoves - barfillCount).ToString();
        BannerController.instance.Start_Session(0);
    }

    /// <summary>
    /// Runs after the unlock window scales in: turns on its rays and starts an endless sway and
    /// pulse on the blade image.
    /// </summary>
    void SetBladeNative()
    {
        UnlockBladeScreen.transform.FindChild("Container/rays").gameObject.SetActive(true);
        GameObject blade = UnlockBladeScreen.transform.FindChild("Container/Rope/blade").gameObject;
        iTween.RotateTo(blade, iTween.Hash("z", 3, "time", 1, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
        iTween.ScaleFrom(blade, iTween.Hash("x", 1.03f, "y", 1.03f, "time", 1, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
    }

    /// <summary>
    /// Puts the gift back under BarFill with the closed sprite, no rotation, unit scale, the fixed
    /// slot position (6, 100) and size 48 x 44, and full colour after the fade.
    /// </summary>
    void Reparenting(GameObject gift)
    {
        gift.transform.parent = transform.FindChild("BarFill");
        gift.transform.rotation = Quaternion.identity;
        gift.GetComponent<Image>().sprite = boxClosed;
        gift.transform.localScale = Vector3.one;
        gift.GetComponent<RectTransform>().anchoredPosition = new Vector2(6.0f, 100f);
        gift.GetComponent<RectTransform>().sizeDelta = new Vector2(48f, 44f);
        gift.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
    }

    void fadeSplash(float value)
    {
        splash.GetComponent<Image>().color = new Color(255f, 255f, 255f, value);
    }

    void fadeOutSplash(float value)
    {
        splash.GetComponent<Image>().color = new Color(255f, 255f, 255f, value);
    }

    /// <summary>
    /// Looks under the parent because StartGiftBoxAnimation moved the gift there.
    /// </summary>
    void fadeOutGift(float value)
    {
        transform.parent.FindChild("giftbox").GetComponent<Image>().color = new Color(255f, 255f, 255f, value);
    }

    void fadeinBladeScreen(float value)
    {
        UnlockBladeScreen.transform.FindChild("Container").GetComponent<Image>().color = new Color(255f, 255f, 255f, value);
    }

    /// <summary>
    /// After one second, the Get Ready sprite is placed at local x 7 and slides -7 in 0.25 s while
    /// ignoring time scale; a second move 0.5 s later slides it another -7. After another second,
    /// touch is enabled so the next round can start.
    /// </summary>
    IEnumerator getReadyAnimation()
    {
        yield return new WaitForSeconds(1f);
        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGetReady);
        }
        spriteRendererCountDown.sprite = SpriteCountGetReady;
        countDown.SetActive(true);
        countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
        countDown.transform.localScale = new Vector3(1f, 1f, countDown.transform.localScale.z);
        countDown.transform.GetComponent<Renderer>().material.color = new Color(countDown.transform.GetComponent<Renderer>().material.color.r, countDown.transform.GetComponent<Renderer>().material.color.g, countDown.transform.GetComponent<Renderer>().material.color.b, 1f);
        iTween.MoveBy(countDown, iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", gameObject, "ignoreTimeScale", true));
        iTween.MoveBy(countDown, iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "delay", 0.5f));
        yield return new WaitForSeconds(1f);
        allowTouch = true;
        GameController.instance.isTouchAvailable = true;
    }

    void OnOpacityUpdate(float opacity)
    {
        img321Go.color = new Color(1f, 1f, 1f, opacity);
    }

    /// <summary>
    /// Leaving the app during the countdown ends the round after 0.1 s. Leaving while idle, with no
    /// pause or game over window, opens the pause dialog just as the pause button does. Resuming
    /// does nothing here.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause && touchStarted)
        {
            Invoke("gameOver", 0.1f);
        }
        else if (pause && allowTouch && !GameController.instance.isGamePaused && GameObject.Find("Pause") == null && GameObject.Find("gameOver_Ios") == null)
        {
            allowTouch = false;
            GameController.instance.isTouchAvailable = true;
            StartCoroutine("enableClick");
            GameController.instance.DisableTouchForDelay(1.5f, true);
            Invoke("showPauseDialog", 0.5f);
        }
    }

    /// <summary>
    /// Plays the unlock sound and the flash, then reloads the unlock target and hides the bar if
    /// none is left.
    /// </summary>
    public void StartGetReady()
    {
        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(unlockBlade);
        }
        StartCoroutine("BladeFlashAnim");
        UnlockBladeId = GameDataManager.instance.GetUnlockBladeId();
        if (UnlockBladeId == 0)
        {
            Bar_enable.transform.parent.gameObject.SetActive(false);
        }
    }

    void PlayUnlockSound()
    {
        if (GameController.instance.isSoundEnabled)
        {
        }
    }

    /// <summary>
    /// Spawns confetti and a flash on the board's blade image. The blade is swapped 0.3 s in, while
    /// the flash plays. After 1.5 s, looping is turned off on the confetti and its children so the
    /// particles already out finish, and then Get Ready plays.
    /// </summary>
    IEnumerator BladeFlashAnim()
    {
        GameObject confetti = (GameObject)GameObject.Instantiate(Resources.Load("Particles/prefabs/confetti ribbin"));
        confetti.transform.SetParent(transform);
        GameObject flash = (GameObject)GameObject.Instantiate(Resources.Load("Particles/prefabs/blade flash"));
        flash.transform.SetParent(transform.FindChild("Guillition-Board/img_blade"));
        flash.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        yield return new WaitForSeconds(0.3f);
        setActiveBlade();
        yield return new WaitForSeconds(1.5f);
        confetti.GetComponent<ParticleSystem>().loop = false;
        foreach (Transform item in confetti.transform)
        {
            item.GetComponent<ParticleSystem>().loop = false;
        }
        yield return new WaitForSeconds(0.2f);
        StartCoroutine("getReadyAnimation");
    }

    /// <summary>
    /// Repeats Start's blade setup for the newly activated blade, then places checkpoints again for
    /// the current target.
    /// </summary>
    public void setActiveBlade()
    {
        string currentBlade = PlayerPrefs.GetString("ActivatedBlade", "Regular");

        imgBlade.transform.FindChild("img-blade").GetComponent<tk2dSprite>().spriteId = imgBlade.transform.FindChild("img-blade").GetComponent<tk2dSprite>().GetSpriteIdByName(currentBlade);

        if (transform.FindChild("Blade") != null)
        {
            Destroy(transform.FindChild("Blade").gameObject);
        }
        if (currentBlade != "Regular")
        {
            GameObject BladeObj = (GameObject)GameObject.Instantiate(Resources.Load("blades/" + currentBlade + "/blades"));
            BladeObj.transform.SetParent(transform);
            BladeObj.transform.localPosition = new Vector3(0.0F, 0f, -5f);
            BladeObj.name = "Blade";
            BladeObj.transform.SetSiblingIndex(transform.childCount - 3);
        }
        if (UnlockBladeId > 0)
        {
            setCheckPoints();
        }
    }

    /// <summary>
    /// Always reloads the target and hides the bar when none is left. Called with true and a new
    /// target, it resets the bar to zero steps and shows the full count on the label. If a height
    /// was saved, it also empties the bar, clears the saved progress and places the new target's
    /// checkpoints.
    /// </summary>
    public void setBladeInGameplay(bool isBladeUnlocked)
    {

        UnlockBladeId = GameDataManager.instance.GetUnlockBladeId();

        if (UnlockBladeId == 0)
        {
            Bar_enable.transform.parent.gameObject.SetActive(false);
        }
        if (isBladeUnlocked && UnlockBladeId != bladeToUnlockID)
        {

            bladeToUnlockID = UnlockBladeId;

            BladeBarCoins = GameDataManager.instance.GetUnlockBladeCoins();
            BarFillMoves = BladeBarCoins;
            barfillCount = 0;
            Bar_enable.transform.parent.FindChild("txtbarcoins").GetComponent<Text>().text = (BarFillMoves - barfillCount).ToString();

            float value = PlayerPrefs.GetFloat("BarHeight", 0);
            if (value > 0.0F)
            {
                Bar_enable.GetComponent<RectTransform>().sizeDelta = new Vector2(Bar_enable.GetComponent<RectTransform>().sizeDelta.x, 0f);
                Bar_enable.transform.FindChild("barParticle").gameObject.SetActive(false);

                PlayerPrefs.SetFloat("barfillCount", 0.0F);
                PlayerPrefs.SetFloat("BarHeight", 0.0F);
                setCheckPoints();

            }
        }


    }

    #endregion
}
