/*
 * Runs one minigame scene in which dragging a character sideways, blades that drop at random
 * speeds and a score and coin display work together. Touching the character starts a 3-2-1
 * countdown, and then a chain of iTween completion callbacks drives each round: startCountDown,
 * endCountDown and nextAnimation repeat until goAnimation and startBladeFall. From there
 * bladeFallAnimation and bladeReverseAnimation run, followed by either beforeBladefall or the
 * get-ready slide, and then the next fall. If reduceCharacterHealth is not called between a
 * blade's fall and its return, the run ends and the game-over window opens; otherwise the score
 * rises and another blade falls. The flags allowTouch, fingerNotCut and fingerCutDone, along with
 * the counters successCount and countCountDown, are shared state read and written across these
 * callbacks, coroutines and the touch handlers.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class GamePlay_BeaKiller : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the first instance; any later copy destroys its own GameObject.
    /// </summary>
    public static GamePlay_BeaKiller instance;

    public GameObject coinCollect;
    public GameObject heartHeal;

    public GameObject mountain1;
    public GameObject mountain2;
    public GameObject mountain3;
    public GameObject mountain4;
    public GameObject mountain5;
    public GameObject mountain6;

    public GameObject highScoreRibbonFall;
    public GameObject highScoreRibbonFall2;
    public GameObject highScoreRibbonFall3;

    public AudioClip audioThree;
    public AudioClip audioTwo;
    public AudioClip audioOne;
    public AudioClip audioGo;
    public AudioClip audioGetReady;
    public AudioClip audioBladeReverse;
    public AudioClip audioBladeFall;
    public AudioClip audioGetCoins;
    public AudioClip audioHighScore;

    /// <summary>
    /// True only while a touch that began on the character is held, so drags elsewhere do not move
    /// it.
    /// </summary>
    private bool allowMoveFingoo = false;
    private bool allowBladeFall  = false;
    private int fingooSound      = 1;
    private int coinsType;
    /// <summary>
    /// Indexes the damage sprite in changeDamageCharacter and climbs to at most 3.
    /// </summary>
    private int characterHealth  = 2;
    private int helmetHealth;
    private int character;

    [HideInInspector]
    public int score;
    [HideInInspector]
    public int bestScore;
    /// <summary>
    /// Counts blade falls; it is incremented right after each fall is chosen, so it is already 1
    /// during the first fall. It decides rewards on even counts, get-ready pauses on multiples of 3
    /// and the speed tier.
    /// </summary>
    [HideInInspector]
    public int successCount;
    [HideInInspector]
    public int onceShown;
    [HideInInspector]
    public int seconds            = 1;
    [HideInInspector]
    public int coinCollectCount;
    [HideInInspector]
    public bool allowPauseScreen  = true;
    
    /// <summary>
    /// Horizontal bounds for dragging the character and for placing rewards; drag positions at or
    /// beyond them are ignored rather than clamped.
    /// </summary>
    private float minPos          = -2.25f;
    private float maxPos          = 2.25f;
    private float dimensionY;
    /// <summary>
    /// Full length of the final 3-2-1 grow-and-fade step; endCountDown uses half of it, 0.25 s.
    /// </summary>
    private float countDownTime   = 0.5f;
    private float reducePercent;
    private float playTime;
    /// <summary>
    /// Used as the iTween duration of the blade fall, so a smaller value means a faster blade.
    /// </summary>
    private float bladeSpeed      = 1f;
    /// <summary>
    /// Height each blade returns to after falling; it is reset to originalBladePosition and lowered
    /// in steps of 0.1 every third success.
    /// </summary>
    private float bladeYPosition;
    private float animationCoins;

    public float originalBladePosition;
    public float bladeFallY;
    public float bladeStopDown;

    private GameObject blade;
    /// <summary>
    /// Lets the first touch on the character start the countdown; it is re-armed only when a run
    /// ends.
    /// </summary>
    private bool checkAnimationStarted   = true;
    private bool onTriggerFlag           = true;
    private bool allowTouch              = true;
    /// <summary>
    /// Reset to true at each fall and cleared by reduceCharacterHealth; if still true when the
    /// blade returns, the run ends.
    /// </summary>
    private bool fingerNotCut            = true;
    private bool allowGetReady           = true;
    /// <summary>
    /// Makes reduceCharacterHealth act at most once per fall.
    /// </summary>
    private bool fingerCutDone           = true;
    /// <summary>
    /// Bounds in seconds of the random pause before "Go", so players cannot time the blade from the
    /// countdown.
    /// </summary>
    private float GoAnimRandomDelay_Min  = 0;
    private float GoAnimRandomDelay_Max  = 3;
    /// <summary>
    /// Ensures the high-score ribbons fall at most once per run.
    /// </summary>
    private bool highScoreRibbonFallFlag = true;

    /// <summary>
    /// Successive speed-tier thresholds for successCount, drawn in Awake and on retry; integer
    /// Random.Range excludes the max, so R_No1 is 2 or 3, R_No2 is 6 to 8, R_No3 is 10 to 12 and
    /// R_No4 is 12 to 15.
    /// </summary>
    private int R_No1;
    private int R_No2;
    private int R_No3;
    private int R_No4;

    public bool isSuperStarMode;

    public GameObject mCharacter;
    public GameObject mCharacterBlood;
    public GameObject blade1;
    public GameObject blade2;
    public GameObject blade3;
    public GameObject reward;
    public GameObject rewardStars;
    public GameObject countDown;
    public GameObject textRewardAnimation;

    public EasyFontTextMesh txtScore;
    public EasyFontTextMesh txtCoins;
    private TextMesh txtRewardAnimation;

    private Ray ray;
    private RaycastHit hit;

    private SpriteRenderer spriteRendererCountDown;
    private SpriteRenderer spriteRendererReward;
    
    [HideInInspector]
    public SpriteRenderer spriteRendererCharacter;

    public Sprite[] sprites321Go;
    public Sprite SpriteCountGetReady;
    public SpriteRenderer img321Go;

    public Sprite spriteGold;
    public Sprite spriteSilver;
    public Sprite spriteRuby;
    public Sprite spriteHealth;

    private string helmetName;
    private GameObject game;
    /// <summary>
    /// Which countdown step runs next: 0, 1 and 2 show the sprites at those indexes, and 3 hides
    /// the countdown and starts the Go step.
    /// </summary>
    private int countCountDown = 0;
    private GameObject baseObject;
    private GameObject helmetLeftHalf;
    private GameObject helmetRightHalf;


    /// <summary>
    /// Marks the current game mode before any Start runs, then draws this run's speed thresholds
    /// and enforces a single instance.
    /// </summary>
    private void Awake()
    {
        GamePlayController.CurrentGameMode = GamePlayController.GameMode.BE_A_KILLER_MODE;
        R_No1 = Random.Range(2, 4);
        R_No2 = Random.Range(6, 9);
        R_No3 = Random.Range(10, 13);
        R_No4 = Random.Range(12, 16);

        if (instance == null)
        {
            instance = this;
        }
        else {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Hides the ribbons, restores the starting speed range strings in Constants, starts music if
    /// enabled and begins the mountain motion.
    /// </summary>
    void Start ()
    {
        highScoreRibbonFallFlag = true;
        highScoreRibbonFall.SetActive(false);
        highScoreRibbonFall2.SetActive(false);
        highScoreRibbonFall3.SetActive(false);

        Constants.BAKBSpeedMin = "0.45";
        Constants.BAKBSpeedMax = "0.6";
        if (GameController.instance.isMusicEnabled) {
            transform.GetComponent<AudioSource>().Play();
        }
        StartCoroutine(Animation());
    }

    /// <summary>
    /// Starts six endless ping-pong bobs of 0.07 units over 2.5 s each, staggered by 0.5 s and
    /// alternating up and down, so the mountains never move in step.
    /// </summary>
    IEnumerator Animation()
    {
        iTween.MoveBy(mountain1, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain2, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain3, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain4, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain5, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain6, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
    }


    /// <summary>
    /// A revive (Rescue): the round starts again as on retry, keeping the score reached.
    /// </summary>
    public void RescueGame()
    {
        // retryGame sets score to 0, so the value is saved first and restored afterwards.
        int rescuedScore = score;
        retryGame();
        score = rescuedScore;
        txtScore.text = score.ToString();
    }

    /// <summary>
    /// Resets per-run state, redraws the speed thresholds and puts blades and character back to
    /// their start positions. countCountDown and checkAnimationStarted are not touched here,
    /// because the game-over branch of bladeReverseAnimation already reset them.
    /// </summary>
    public void retryGame()
    {
        Constants.BAKBSpeedMin = "0.45";
        Constants.BAKBSpeedMax = "0.6";
        highScoreRibbonFallFlag = true;
        highScoreRibbonFall.SetActive(false);
        highScoreRibbonFall2.SetActive(false);
        highScoreRibbonFall3.SetActive(false);
        R_No1 = Random.Range(2, 4);
        R_No2 = Random.Range(6, 9);
        R_No3 = Random.Range(10, 13);
        R_No4 = Random.Range(12, 16);

        allowTouch = true;
        score = 0;
        successCount = 0;
        animationCoins = 0;
        coinCollectCount = 0;
        reward.SetActive(false);
        txtScore.text = score.ToString();
        txtCoins.text = animationCoins.ToString();
        iTween.Stop(reward);
        allowMoveFingoo = false;
        // Health goes back to 0 and the undamaged sprite with index 0 is shown again.
        characterHealth = 0;
        spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + character + "-" + 0);
        blade1.transform.position = new Vector3(blade1.transform.position.x, originalBladePosition, blade1.transform.position.z);
        blade2.transform.position = new Vector3(blade2.transform.position.x, originalBladePosition, blade2.transform.position.z);
        blade3.transform.position = new Vector3(blade3.transform.position.x, originalBladePosition, blade3.transform.position.z);
        // Only x is reset, to 0, which centres the character horizontally.
        mCharacter.transform.localPosition = new Vector3(0, mCharacter.transform.localPosition.y, mCharacter.transform.localPosition.z);
    }

    /// <summary>
    /// Subscribes to the gesture, banner and trigger events accessed through their type names;
    /// OnDisable removes the same handlers, so the two lists must stay paired.
    /// </summary>
    void OnEnable()
    {
        Gesture.onTouchDownE += onTouchDownE;
        Gesture.onMouse1DownE += onTouchDownE;
        Gesture.onTouchUpE += touchUp;
        Gesture.onMouse1UpE += touchUp;
        Gesture.onDraggingE += onDraggingE;

        BannerController.onBannerLoadResponse += onBannerLoadResponse;
        s_fingerPutArea.OnTriggerEnterE += onTriggerEvent;
        GameController.instance.isGamePlay = true;

        // game is null only until the character is first instantiated, so character setup, banner
        // display, DisplayStart and the help window happen only on the first enable.
        if (game == null)
        {
            game = (GameObject)Instantiate(Resources.Load("Prefabs/Characters/00_character_0"));
            game.transform.parent = mCharacter.transform;
            game.name = "00_character";
            game.transform.localPosition = new Vector3(0f, 0.1f, 0f);

            spriteRendererCharacter = game.transform.GetComponent<SpriteRenderer>();
            spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + character + "-" + 0);

            // Banners are shown only when ads are not removed; the first available network wins,
            // with GameController's own banner as the last fallback.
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
            StartCoroutine("DisplayStart");
            // The help window opens 0.35 s after the scene appears.
            Invoke("instructionShow", 0.35f);
        }
}

    void instructionShow()
    {
        GameObject helpWindow = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help_BeaKiller");
        GameController.instance.PushWindow(helpWindow);
    }

    /// <summary>
    /// Loads the best score and caches renderers after a short delay, then hides the countdown,
    /// reward and blood objects until play begins.
    /// </summary>
    IEnumerator DisplayStart()
    {
        if (GameController.instance == null) {
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.5f);
        bestScore = PlayerPrefs.GetInt("BeaKillerBestScore", 0);
        // This second read replaces the PlayerPrefs value, so the level-data field 7 is what
        // counts; int.Parse throws if that field is not an integer string.
        bestScore = int.Parse(GameDataManager.instance.getlevelDataField(7, "bestScore"));
        spriteRendererReward = reward.GetComponent<SpriteRenderer>();
        spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
        txtCoins.text = "0";
        countDown.SetActive(false);
        spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
        rewardStars.SetActive(false);
        reward.SetActive(false);
        textRewardAnimation.SetActive(false);
        if (txtRewardAnimation == null)
        {
            txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh>();
        }
        characterHealth = 0;
        mCharacterBlood.SetActive(false);
    }


    /// <summary>
    /// Removes every handler added in OnEnable and stops the banner session.
    /// </summary>
    void OnDisable()
    {
        Gesture.onTouchDownE -= onTouchDownE;
        Gesture.onMouse1DownE -= onTouchDownE;
        Gesture.onTouchUpE -= touchUp;
        Gesture.onMouse1UpE -= touchUp;
        Gesture.onDraggingE -= onDraggingE;

        s_fingerPutArea.OnTriggerEnterE -= onTriggerEvent;
        BannerController.instance.HideBanner();
        BannerController.instance.Stop_Session();
        BannerController.onBannerLoadResponse -= onBannerLoadResponse;
        GameController.instance.isGamePlay = false;
    }

    /// <summary>
    /// Hides any current banner first, then tries FB, MoPub and Amazon in that order before falling
    /// back to GameController's banner.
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
    /// Only logs blade hits reported by the finger area; no game state changes here.
    /// </summary>
    private void onTriggerEvent(Collider2D collider)
    {
        if (collider.transform.name.Contains("img-Blade") && onTriggerFlag)
        {
            print("Trigger Detecteddddd : " + collider.transform.name);
        }
    }

    /// <summary>
    /// Converts the drag's screen point to world space and moves only the x of the character; input
    /// is ignored while paused, touch-locked or not holding the character.
    /// </summary>
    private void onDraggingE(DragInfo dragInfo)
    {
        if (allowMoveFingoo && allowTouch && !GameController.instance.isGamePaused)
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(dragInfo.pos);

            // Strict bounds: a drag to x = 2.3 is dropped, so the character stays at the last
            // accepted x.
            if (pos.x > minPos && pos.x < maxPos)
            {
                mCharacter.transform.position = new Vector3(pos.x, mCharacter.transform.position.y, mCharacter.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Casts a 2D ray from the UI camera up to 10 units and routes the hit: the character starts
    /// the countdown on the first touch and enables dragging, while the pause button locks touch
    /// and opens the pause window.
    /// </summary>
    private void onTouchDownE(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f);
        if (hit.collider != null) {
            if (hit.transform.name.Contains("00_character") && allowTouch && !GameController.instance.isGamePaused)
            {
                if (checkAnimationStarted)
                {
                    checkAnimationStarted = false;
                    // playTime is set here but is not read elsewhere in this class.
                    playTime = Random.Range(0.0f, 1.8f);
                    startCountDown();
                }
                allowMoveFingoo = true;
            }
            else if (hit.collider.name == "btn_pause" && allowTouch && !GameController.instance.isGamePaused)
            {
                // Touch is locked at once so a double tap cannot open two pause windows;
                // enableClick unlocks it after 0.5 s, as the window is spawned.
                allowTouch = false;
                GameController.instance.isTouchAvailable = true;
                StartCoroutine("enableClick");
                GameController.instance.DisableTouchForDelay(1.5f, true);
                GameController.instance.AddButtonTouchEffect(hit.transform);
                Invoke("showPauseDialog", 0.5f);
            }
        }
    }

    private void showPauseDialog()
    {
        GameObject pauseWindow = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Pause");
        GameController.instance.PushWindow(pauseWindow);
    }

    IEnumerator enableClick()
    {
        yield return new WaitForSeconds(0.5f);
        allowTouch = true;
    }

    /// <summary>
    /// Ends dragging only if the finger lifts over the character; lifting elsewhere leaves
    /// allowMoveFingoo set until a later lift over it.
    /// </summary>
    private void touchUp(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f);
        if (hit.collider != null)
        {
            if (hit.transform.name.Contains("00_character"))
            {
                allowMoveFingoo = false;
            }
        }
    }

    /// <summary>
    /// Runs one countdown step for countCountDown, then increments it. Steps 0 to 2 end through
    /// endCountDown and nextAnimation, which call back here, so the four steps chain without a
    /// loop.
    /// </summary>
    private void startCountDown()
    {
        bladeYPosition = originalBladePosition;
        // World position is centred first; the steps for 0 to 2 then move it to local y 0.57.
        countDown.transform.position = new Vector3(0, 0, countDown.transform.position.z);
        if (countCountDown != 3) {
            countDown.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1.0f);
            countDown.SetActive(true);
        }

        if (countCountDown == 0)
        {
            // The run timer starts with the "3" step and counts up from 1.
            seconds = 1;
            StartCoroutine("Timer");
            if (GameController.instance.isSoundEnabled) {
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioThree);
            }
            countDown.transform.localPosition = new Vector3(0, 0.57f, countDown.transform.localPosition.z);
            countDown.transform.localScale = new Vector3(1f, 1f, countDown.transform.localScale.z);
            spriteRendererCountDown.sprite = sprites321Go[countCountDown];
            // The digit shrinks to 0.5 over 0.3 s, then grows to 2 while fading out over the next
            // 0.3 s; completion calls endCountDown.
            iTween.ScaleTo(countDown, iTween.Hash("x", .5f, "y", .5f, "time", 0.3f, "easeType", iTween.EaseType.linear));
            iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.3f, "easeType", iTween.EaseType.linear,
                "onComplete", "endCountDown", "oncompletetarget", gameObject));
            iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.3f));
        }
        else if (countCountDown == 1)
        {
            if (GameController.instance.isSoundEnabled) {
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioTwo);
            }
            countDown.transform.localPosition = new Vector3(0, 0.57f, countDown.transform.localPosition.z);
            // Steps 1 and 2 start transparent so the fade-in to alpha 1 is visible.
            countDown.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.0f);
            spriteRendererCountDown.sprite = sprites321Go[countCountDown];
            iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", .2f, "easeType", iTween.EaseType.linear));
            iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.2f));
            iTween.ScaleTo(countDown, iTween.Hash("x", .5f, "y", .5f, "time", .3f, "delay", .2f, "easeType", iTween.EaseType.linear));
            iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", .5f, "easeType", iTween.EaseType.linear,
                "onComplete", "endCountDown", "oncompletetarget", gameObject));
            iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", .5f));
        }
        else if (countCountDown == 2)
        {
            if (GameController.instance.isSoundEnabled) {
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioOne);
            }
            countDown.transform.localPosition = new Vector3(0, 0.57f, countDown.transform.localPosition.z);
            countDown.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.0f);
            countDown.transform.localScale = new Vector3(0f, 0f, countDown.transform.localScale.z);
            spriteRendererCountDown.sprite = sprites321Go[countCountDown];
            iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", .2f, "easeType", iTween.EaseType.linear));
            iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.2f));
            iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", .3f, "easeType", iTween.EaseType.linear,
                "onComplete", "endCountDown", "oncompletetarget", gameObject));
            iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", .3f));
        }
        else if (countCountDown == 3) {
            countDown.SetActive(false);
            spriteRendererCountDown.sprite = sprites321Go[countCountDown];
            StartCoroutine("goAnimation");
        }

        countCountDown++;
    }

    /// <summary>
    /// Waits 0 to 3 s, then flashes Go by scaling from 2 to 1 while fading in over 0.1 s, then to
    /// 0.5. That last tween's completion calls startBladeFall.
    /// </summary>
    IEnumerator goAnimation() {

        float randomDelay = Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
        yield return new WaitForSeconds(randomDelay);
        countDown.SetActive(true);
        if (GameController.instance.isSoundEnabled) {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGo);
        }
        countDown.transform.localPosition = new Vector3(0, 0.57f, countDown.transform.localPosition.z);
        countDown.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.0f);
        countDown.transform.localScale = new Vector3(2f, 2f, countDown.transform.localScale.z);
        iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", .1f, "easeType", iTween.EaseType.linear));
        iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.1f));
        iTween.ScaleTo(countDown, iTween.Hash("x", .5f, "y", .5f, "time", .15f, "delay", .1f, "easeType", iTween.EaseType.linear,
            "onComplete", "startBladeFall", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Alternative Animator-driven countdown using img321Go; it resets the blade return height and
    /// then runs Animate321.
    /// </summary>
    IEnumerator Start321goAnimation()
    {
        bladeYPosition = originalBladePosition;
        yield return 0;
        iTween.Init(img321Go.gameObject);
        img321Go.gameObject.SetActive(true);
        StartCoroutine("Animate321");
    }

    /// <summary>
    /// For each of the three digits, the sprite is swapped and the scale trigger fired, then the
    /// coroutine waits for the current clip info count in seconds. After the third digit it waits a
    /// random delay, shows the Go sprite and starts the blade fall.
    /// </summary>
    IEnumerator Animate321()
    {
        img321Go.GetComponent<Animator>().SetBool("StopAll", false);
        img321Go.GetComponent<Animator>().ResetTrigger("Stop");

        int count = 0;
        while (count < 3)
        {
            img321Go.sprite = sprites321Go[count];
            img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");
            yield return new WaitForSeconds(img321Go.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
            img321Go.GetComponent<Animator>().SetTrigger("Stop");

            if (count == 2)
            {
                float randomDelay = Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
                yield return new WaitForSeconds(randomDelay);
                img321Go.sprite = sprites321Go[count + 1];
                img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine("startBladeFall");
            }
            count++;
        }
    }

    /// <summary>
    /// Clears the countdown index to 0 so a later countdown starts again from "3".
    /// </summary>
    private void startBladeFall()
    {
        countDown.SetActive(false);
        bladeFallAnimation();
        allowBladeFall = true;
        countCountDown = 0;
    }

    /// <summary>
    /// Starts one blade fall: resets the hit flags, picks this fall's duration from the speed tier,
    /// drops one of three blades at random and schedules bladeReverseAnimation on completion.
    /// Rewards are handled at the same time: they appear on even counts and are cleared on odd
    /// ones.
    /// </summary>
    private void bladeFallAnimation()
    {
        fingerCutDone = true;
        fingerNotCut = true;
        if (GameController.instance.isSoundEnabled) {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioBladeFall);
        }
        bladeSpeedFun();
        // Integer Random.Range excludes 4, so the result is 1, 2 or 3 and each case assigns a
        // blade.
        int randomBlade = Random.Range(1, 4);
        switch (randomBlade)
        {
            case 1:
                blade = blade1;
                break;
            case 2:
                blade = blade2;
                break;
            case 3:
                blade = blade3;
                break;
        }

        iTween.MoveTo(blade, iTween.Hash("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear,
                        "onComplete", "bladeReverseAnimation", "oncompletetarget", gameObject));
        // Counted before the parity test: the first fall gives 1, which is odd and so has no
        // reward; the second gives 2, which shows one.
        successCount++;
        if ((successCount % 2) == 0)
        {
            generateReward();
        }
        else
        {
            reward.SetActive(false);
            iTween.Stop(reward);
        }
    }

    /// <summary>
    /// Grows the digit to 3.36 by 3.06 while fading it out over half of countDownTime, then chains
    /// to nextAnimation for the next step.
    /// </summary>
    private void endCountDown()
    {
        iTween.ScaleTo(countDown, iTween.Hash("x", 3.36f, "y", 3.06f, "time", countDownTime / 2f, "easeType", iTween.EaseType.linear,
                "onComplete", "nextAnimation", "oncompletetarget", gameObject));
        iTween.FadeTo(countDown, 0f, countDownTime / 2f);
    }

    /// <summary>
    /// Waits 0.01 s before the Go step and 0.2 s between digits before running the next countdown
    /// step.
    /// </summary>
    private IEnumerator nextAnimation()
    {
        if (countCountDown == 3)
        {
            yield return new WaitForSeconds(0.01f);
        }
        else
        {
            yield return new WaitForSeconds(.2f);
        }
        startCountDown();
    }

    /// <summary>
    /// Records a hit for the current fall: vibrates, shows blood and advances the damage sprite.
    /// fingerCutDone keeps this to one effect per fall, and clearing fingerNotCut lets the run
    /// continue when the blade returns.
    /// </summary>
    public void reduceCharacterHealth(bool allowSound) {
        if (fingerCutDone)
        {
            GamePlayController.instance.vibrate();
            fingerCutDone = false;
            fingerNotCut = false;
            StartCoroutine("characterBloodAnimation");
            changeDamageCharacter();
        }
    }

    /// <summary>
    /// After 0.8 s, removes the base collider's physics material and pushes the helmet halves apart
    /// with forces of -50 and 50 on x. After another 0.5 s it hides the halves, destroys "Base" and
    /// hides the character's second child and the helmet progress bar.
    /// </summary>
    IEnumerator deactivateHelmet() {
        yield return new WaitForSeconds(0.8f);
        baseObject.GetComponent<BoxCollider>().material = null;
        helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50, 0, 0));;
        helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50, 0, 0));;
        yield return new WaitForSeconds(0.5f);
        helmetLeftHalf.SetActive(false);
        helmetRightHalf.SetActive(false);
        Destroy(GameObject.Find("Base"));
        mCharacter.transform.GetChild(1).gameObject.SetActive(false);
        transform.FindChild("HelmetProgressBar").gameObject.SetActive(false);
    }

    /// <summary>
    /// Places the blood at the character's x, fades it over 0.5 s, then hides it. Its colour is
    /// restored to opaque so the next hit starts fully visible.
    /// </summary>
    IEnumerator characterBloodAnimation()
    {
        mCharacterBlood.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, mCharacterBlood.transform.localPosition.y, mCharacterBlood.transform.localPosition.z);
        mCharacterBlood.SetActive(true);
        iTween.FadeTo(mCharacterBlood, 0, 0.5f);
        yield return new WaitForSeconds(0.6f);
        mCharacterBlood.SetActive(false);
        mCharacterBlood.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Yields before the game-over window; touch is locked first so no input arrives while the
    /// window is being spawned.
    /// </summary>
    IEnumerator bloodAnimation()
    {
        yield return new WaitForSeconds(0.000001f);
        allowTouch = false;
        gameOverAnimation();
    }

    /// <summary>
    /// The game-over window is spawned only if no object named "gameOver_Ios" exists. Its
    /// sibling index 0 puts it first among its siblings.
    /// </summary>
    public void gameOverAnimation()
    {
        if (GameObject.Find("gameOver_Ios") == null)
        {
            GameObject gameOverWindow = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
            GameController.instance.PushWindow(gameOverWindow);
            gameOverWindow.GetComponent<RectTransform>().SetSiblingIndex(0);
            // Shows only the coins earned in this run, not the stored total.
            gameOverWindow.GetComponent<gameOver>().txtCoins.text = animationCoins.ToString();
        }
    }

    /// <summary>
    /// Sends the blade back to bladeYPosition over 0.5 s and waits 0.6 s, until that move is done,
    /// before judging the fall.
    /// </summary>
    IEnumerator bladeReverseAnimation()
    {
        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioBladeReverse);
        }
        iTween.MoveTo(blade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.6f);
        // No hit was recorded during this fall, so the run ends: the timer stops, pause is barred
        // and the countdown is re-armed for the next touch.
        if (fingerNotCut)
        {
            reward.SetActive(false);
            StopCoroutine("Timer");
            allowTouch = false;
            allowPauseScreen = false;
            StartCoroutine("bloodAnimation");
            bladeYPosition = originalBladePosition;
            allowBladeFall = false;
            checkAnimationStarted = true;
            allowMoveFingoo = false;
        }
        else
        {
            // successCount is at least 1 here, so this triggers on the 3rd, 6th and 9th falls and
            // so on. Those falls lower the return height by 0.1 while it is still at or above
            // bladeStopDown, then go through the get-ready slide.
            if (successCount % 3 == 0 && successCount != 0)
            {
                if (bladeYPosition >= bladeStopDown)
                {
                    bladeYPosition -= .1f;
                }
                getReadyAnimation();
            }
            else
            {
                allowGetReady = true;
                // Every other success waits survival_dealy seconds in beforeBladefall before the
                // next fall.
                StartCoroutine("beforeBladefall");
            }
            StartCoroutine("scoreUpdate");
            // Cycles 1, 2, 3, 1 and so on; fingooSound is not read elsewhere in this class.
            fingooSound++;
            if (fingooSound > 3)
            {
                fingooSound = 1;
            }
        }
    }

    /// <summary>
    /// Picks the fall duration for the current tier. In super star mode it draws directly;
    /// otherwise it sets the Constants range strings, parses them with the invariant culture and
    /// draws between them. For example, with R_No1 = 3, R_No2 = 7 and successCount = 4, the second
    /// tier gives a range of 0.35 to 0.5.
    /// </summary>
    void bladeSpeedFun() {

        if (successCount < R_No1) {
            if (isSuperStarMode)
            {
                bladeSpeed = Random.Range(0.6f, 0.8f);
            }
            else
            {
                Constants.BAKBSpeedMin = "0.45";
                Constants.BAKBSpeedMax = "0.55";
            }
            
        }
        else if (successCount < R_No2) {
            if (isSuperStarMode)
            {
                bladeSpeed = Random.Range(0.4f, 0.6f);
            }
            else {
                Constants.BAKBSpeedMin = "0.35";
                Constants.BAKBSpeedMax = "0.5";
            }
        }
        else if (successCount < R_No3) {
            if (isSuperStarMode)
            {
                bladeSpeed = Random.Range(0.2f, 0.4f);
            }
            else {
                Constants.BAKBSpeedMin = "0.30";
                Constants.BAKBSpeedMax = "0.45";
            }
        }
        else if (successCount < R_No4) {
            if (isSuperStarMode)
            {
                bladeSpeed = Random.Range(0.2f, 0.4f);
            }
            else {
                Constants.BAKBSpeedMin = "0.30";
                Constants.BAKBSpeedMax = "0.50";
            }
        }
        else {
            if (isSuperStarMode)
            {
                bladeSpeed = Random.Range(0.15f, 0.18f);
            }
            else {
                Constants.BAKBSpeedMin = "0.25";
                Constants.BAKBSpeedMax = "0.4";
            }
            
        }

        // Outside super star mode, bladeSpeed is drawn from the Constants range the branch above set.
        if (!isSuperStarMode)
            bladeSpeed = Random.Range(float.Parse(Constants.BAKBSpeedMin, CultureInfo.InvariantCulture), (float.Parse(Constants.BAKBSpeedMax, CultureInfo.InvariantCulture)));

    }

    /// <summary>
    /// Places the coin sprite at a random x inside the drag bounds, keeping it at least 1 unit away
    /// from the character. The coin swings ±30 degrees and is removed after 1 s by rewardEnd.
    /// </summary>
    void generateReward()
    {
        coinsType = Random.Range(1, 4);

        switch (coinsType)
        {
            case 1:
                spriteRendererReward.sprite = spriteGold;
                break;
            case 2:
                spriteRendererReward.sprite = spriteGold;
                break;
            case 3:
                spriteRendererReward.sprite = spriteGold;
                break;
        }
        float pos = 0;
        pos = Random.Range(minPos, maxPos);

        // Example: character at x = 2.0 and draw 1.5 give a gap of 0.5. Adding 1.5 gives 3.5,
        // which is past maxPos, so the coin goes to 0.5 instead.
        if (Mathf.Abs(mCharacter.transform.position.x - pos) < 1)
        {
            pos = mCharacter.transform.position.x + 1.5f;
            if (maxPos < pos)
            {
                pos = mCharacter.transform.position.x - 1.5f;
            }
        }

        reward.transform.position = new Vector3(pos, reward.gameObject.transform.position.y, reward.gameObject.transform.position.z);
        reward.SetActive(true);
        // Stops any swing left from the previous reward before starting a new one.
        iTween.Stop(reward);
        iTween.RotateTo(reward, iTween.Hash("z", 30, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
        StartCoroutine("rewardEnd");
    }

    /// <summary>
    /// Gives the player 1 s to reach the coin before it disappears.
    /// </summary>
    IEnumerator rewardEnd()
    {
        yield return new WaitForSeconds(1f);
        reward.SetActive(false);
        iTween.Stop(reward);
    }

    /// <summary>
    /// Adds this fall's score from calculateScore(bladeSpeed), saves a new best if it beats the
    /// stored value and counts the display up in 0.1 s ticks. The final assignment fixes the shown
    /// score at the exact total.
    /// </summary>
    IEnumerator scoreUpdate()
    {
        int totalScore = score + GamePlayController.instance.calculateScore(bladeSpeed);
        // Step size is a thirtieth of the total, at least 1; for a total of 60 it is 2. Since the
        // loop adds count, which grows by that step each tick, the shown values run 0, 2, 6, 12
        // and so on.
        int incrementalValue = System.Math.Max(totalScore / 30, 1);

        if (PlayerPrefs.GetInt("BeaKillerBestScore", 0) < totalScore)
        {
            // Ribbons fall only when an earlier best exists; a first-ever best of 0 just clears
            // the flag, so the first run does not celebrate.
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
            PlayerPrefs.SetInt("BeaKillerBestScore", bestScore);
            // The best is written both to PlayerPrefs and to level-data field 7, which
            // DisplayStart reads back.
            GameDataManager.instance.setlevelDataField("bestScore", 7, bestScore);
        }

        int count = 0;
        while (score < totalScore)
        {
            score += count;
            txtScore.text = score.ToString();
            yield return new WaitForSeconds(0.1f);
            count += incrementalValue;
        }
        score = totalScore;
        txtScore.text = score.ToString();
    }

    IEnumerator beforeBladefall()
    {
        yield return new WaitForSeconds(GamePlayController.instance.survival_dealy );
        bladeFallAnimation();
    }

    /// <summary>
    /// Slides the Get Ready sprite in from x = 7 to 0 over 0.25 s; getReadyEndAnimation then plays
    /// the sound and, after 0.25 s, slides it to -7 before calling bladeFallAnimation.
    /// </summary>
    void getReadyAnimation()
    {
        spriteRendererCountDown.sprite = SpriteCountGetReady;
        countDown.SetActive(true);
        countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
        countDown.transform.localScale = new Vector3(1f, 1f, countDown.transform.localScale.z);

        iTween.MoveBy(countDown, iTween.Hash("x", -7, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", gameObject));
    }

    void getReadyEndAnimation()
    {
        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGetReady);
        }
        iTween.MoveBy(countDown, iTween.Hash("x", -7, "time", 0.25f, "easeType", iTween.EaseType.linear, "delay", 0.25f,
            "onComplete", "bladeFallAnimation", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Adds one to seconds each second until the game-over branch stops it.
    /// </summary>
    IEnumerator Timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            seconds++;
            
        }
    }

    /// <summary>
    /// Entry point for collecting the shown reward; the award runs as a coroutine so the sound can
    /// lead the update by 0.1 s.
    /// </summary>
    public void giveReward()
    {
        StartCoroutine("rewardGiven");
    }

    IEnumerator rewardGiven()
    {
        coinCollectCount++;
        int animationCoins_update = 0;
        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGetCoins);
        }
        yield return new WaitForSeconds(0.1f);
        // The amount depends on the collection count: multiples of 3 give 7 and other multiples of
        // 5 give 10, with 3 checked first, so 15 gives 7. Example run: 1 gives 5, 3 gives 7, 5
        // gives 10 and 6 gives 7.
        if (coinCollectCount % 3 == 0)
        {
            animationCoins_update = 7;
        }
        else if (coinCollectCount % 5 == 0)
        {
            animationCoins_update = 10;
        }
        else
        {
            animationCoins_update = 5;
        }
        reward.SetActive(false);
        // Adds to the global total and to this run's count, then refreshes the currency display.
        GameController.Coins += animationCoins_update;
        animationCoins += animationCoins_update;
        txtCoins.text = animationCoins.ToString();
        GameController.instance.UpdateGameCurrencyFromConstans(0);
        heartHeal.SetActive(false);
        coinCollect.SetActive(false);
        if (coinsType == 4)
        {
            heartHeal.transform.position = new Vector3(reward.transform.position.x, reward.transform.position.y, heartHeal.transform.position.z);
            heartHeal.SetActive(true);
        }
        else
        {
            // The burst plays where the reward was, and the "+amount" text follows 0.25 s later.
            coinCollect.transform.position = new Vector3(reward.transform.position.x, reward.transform.position.y, coinCollect.transform.position.z);
            coinCollect.SetActive(true);
            yield return new WaitForSeconds(0.25f);
            showAmountAnimation(animationCoins_update);
        }
    }

    /// <summary>
    /// Shows "N+" at the reward's x and local y -2.07, grows it to 1.5 over 0.25 s, then
    /// endRewardAmountAnimation shrinks it to 0.5 and deactivateText hides it.
    /// </summary>
    void showAmountAnimation(int coincount)
    {
        if (txtRewardAnimation == null)
        {
            txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh>();
        }
        txtRewardAnimation.text = coincount.ToString() + "+";
        textRewardAnimation.transform.localPosition = new Vector3(reward.transform.localPosition.x, -2.07f, textRewardAnimation.transform.localPosition.z);
        textRewardAnimation.SetActive(true);
        iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 1.5f, "y", 1.5f, "time", .25f, "easeType", iTween.EaseType.linear,
            "onComplete", "endRewardAmountAnimation", "oncompletetarget", gameObject));
    }

    void endRewardAmountAnimation()
    {
        iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 0.5f, "y", 0.5f, "time", .25f, "easeType", iTween.EaseType.linear,
            "onComplete", "deactivateText", "oncompletetarget", gameObject));
    }

    void deactivateText()
    {
        textRewardAnimation.SetActive(false);
    }

    /// <summary>
    /// Shows the sprite for the current health, then advances it, stopping at 3. Health 0 shows
    /// damage sprite 0 and becomes 1; from 3 onward sprite 3 is reloaded each hit. A missing sprite
    /// leaves the current one in place.
    /// </summary>
    void changeDamageCharacter()
    {
        Sprite spriteDamageCharacter = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + character + "-" + characterHealth);
        if (characterHealth < 3)
        {
            characterHealth++;
        }
        if (spriteDamageCharacter != null)
        {
            spriteRendererCharacter.sprite = spriteDamageCharacter;
        }
        spriteDamageCharacter = null;
    }

    /// <summary>
    /// Unlocks touch input after the pause window is closed by its caller.
    /// </summary>
    public void resumeGamePlay()
    {
        allowTouch = true;
    }

    /// <summary>
    /// When the app goes to the background during play, this follows the same path as the pause
    /// button, but only if neither a Pause nor a gameOver_Ios object exists yet.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (allowTouch && !GameController.instance.isGamePaused && GameObject.Find("Pause") == null && GameObject.Find("gameOver_Ios") == null && allowTouch)
            {
                allowTouch = false;
                GameController.instance.isTouchAvailable = true;
                StartCoroutine("enableClick");
                GameController.instance.DisableTouchForDelay(1.5f, true);
                Invoke("showPauseDialog", 0.5f);
            }
        }
    }
}
