/*
 * Runs one play mode of a touch game in which the player drags a character sideways while pairs of
 * blades drop onto it, with a countdown, rewards, helmet and health bars, scoring and a game-over
 * or second-chance flow. Touches arrive through Gesture events, and the first touch on the
 * character starts the countdown chain startCountDown, endCountDown, nextAnimation, which ends in
 * goAnimation and startBladeFall. From there the blade loop repeats: bladeFallAnimation drops two
 * of three blades, then a reverse method lifts them and schedules the next fall, with a get-ready
 * slide first after every third fall. Hits come in through the public reduceCharacterHealth, which
 * takes helmet or health points. The loop runs on iTween onComplete callbacks and coroutines named
 * by string, so those method names must not change. State is shared through the flags below and
 * static fields of Constants.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

 public class TransformerMode : MonoBehaviour
{
        /// <summary>
        /// Clips assigned in the Inspector; the private clips further down are loaded from
        /// Resources at run time instead.
        /// </summary>
        public AudioClip audioThree;
    public AudioClip audioTwo;
    public AudioClip audioOne;
    public AudioClip audioGo;
    public AudioClip audioGetReady;
    public AudioClip audioBladeReverse;
    public AudioClip audioBladeFall;
    
    public AudioClip audioGetCoins;
    
    /// <summary>
    /// Loaded on the first unprotected hit, with a path built from Constants.character, so it
    /// follows the selected character.
    /// </summary>
    private AudioClip audioFingooCut;
    private AudioClip audioFingooHappy;
    /// <summary>
    /// Both game-over clips are loaded in Start only when sound is on, and they play together when
    /// health reaches zero.
    /// </summary>
    private AudioClip audioGameOver_1;
    private AudioClip audioGameOver_2;
    private AudioClip audioHelmetCollide;
    
    /// <summary>
    /// True means the next touch on the character starts a new countdown. It is cleared on that
    /// touch and set again only when the character dies, so touches during play don't restart the
    /// countdown.
    /// </summary>
    private bool checkAnimationStarted = true;
    /// <summary>
    /// Gate for character, pause and banner touches. It is turned off while the pause dialog opens
    /// or after death, and turned back on by resumeGamePlay or a restart.
    /// </summary>
    private bool allowTouch = true;
    /// <summary>
    /// True only between a touch-down on the character and a touch-up over it; onDraggingE moves
    /// the character only while it is set.
    /// </summary>
    private bool allowMoveFingoo = false;
    /// <summary>
    /// Lets bladeFallAnimation place a new reward. It is cleared when a reward is generated and set
    /// again by a reverse that does not land on a multiple of three.
    /// </summary>
    private bool allowRewardGeneration = true;
    /// <summary>
    /// Set once the countdown ends; while true, an ordinary reverse schedules the next fall through
    /// beforeBladefall. Death clears it, which stops the loop after the blades lift.
    /// </summary>
    private bool allowBladeFall = false;
    /// <summary>
    /// Stays true for a fall the character survives untouched; the reverse methods then play a
    /// laugh and count a successful attempt.
    /// </summary>
    private bool fingerNotCut = true;
        /// <summary>
        /// Armed by each blade fall and consumed by the first reduceCharacterHealth call, so one
        /// fall can cost at most one point of helmet or health.
        /// </summary>
        private bool FingerCutDone = false;
    /// <summary>
    /// When false, the next reverse on a multiple of three skips the get-ready slide and does not
    /// start another fall; that reverse sets it back to true.
    /// </summary>
    private bool allowGetReady = true;

    [HideInInspector]
    public bool allowPauseScreen = true;

    /// <summary>
    /// Reward kind: 1, 2 and 3 are coin rewards worth 500, 2000 and 5000; 4 is a health reward.
    /// </summary>
    private int coinsType;
    /// <summary>
    /// Remaining helmet hits, copied from Constants.helmetHealth in Start; zero means hits go
    /// straight to characterHealth.
    /// </summary>
    private int helmetHealth;
    /// <summary>
    /// Current health. Start overwrites the initial 2 with Constants.characterHealth plus any power
    /// bonus, so it can exceed that maximum.
    /// </summary>
    private int characterHealth = 2;
    [HideInInspector]
    public int score = 0;
    [HideInInspector]
    public int bestScore;
    [HideInInspector]
    public int successCount = 0;
    /// <summary>
    /// Index of the next laugh clip, cycling 1, 2, 3, 1.
    /// </summary>
    private int fingooSound = 1;
    [HideInInspector]
    public int onceShown = 0;
    /// <summary>
    /// Counted up by the Timer coroutine once per second after the countdown starts.
    /// </summary>
    [HideInInspector] public int seconds = 1;
    
    private float dimensionY;
    private float reducePercent;
    /// <summary>
    /// Exclusive world-space X limits for dragging the character; generateReward uses them as the
    /// ends of its random ranges.
    /// </summary>
    private float minPos = -2.35f;
    private float maxPos = 1.97f;
    private float buttonEffectTime = 0.5f;

    /// <summary>
    /// Length of one countdown number's animation: half shrinking in startCountDown and half
    /// growing back in endCountDown, 0.25 s each.
    /// </summary>
    private float countDownTime = 0.5f;
    /// <summary>
    /// iTween time in seconds for a blade to fall, reset before every fall by bladeSpeedFun; lower
    /// values mean faster blades.
    /// </summary>
    private float bladeSpeed = 1;
    /// <summary>
    /// Y the blades start from and return to; bladeFallY is where a fall ends.
    /// </summary>
    private float originalBladePosition = 7.27f;
    /// <summary>
    /// Y the blades rise back to after a fall. It is lowered by 0.2 on every third reverse while it
    /// is at least bladeStopDown, so the blades start each fall a little closer.
    /// </summary>
    private float bladeYPosition;
    private float bladeFallY = 1.14f;
    private float bladeStopDown = 5.4f;
    /// <summary>
    /// Random pause of 0 to 1.8 s between the "one" step and the "go" sound, chosen when the
    /// countdown starts.
    /// </summary>
    private float playTime;
    
    
    private GameObject blade1;
    private GameObject blade2;
    private GameObject blade3;
    /// <summary>
    /// The two blades picked for the current fall. Only blade_Fall_1 carries the onComplete
    /// callback, so it decides when the reverse runs.
    /// </summary>
    private GameObject blade_Fall_1;
    private GameObject blade_Fall_2;
    private GameObject countDown;
    private GameObject reward;
    private GameObject rewardStars;
    private GameObject mCharacter;
    private GameObject bloodBg;
    private GameObject instructions;
    private GameObject textRewardAnimation;
    private GameObject mCharacterBlood;

    private tk2dSlicedSprite reduceHealth;
    private tk2dSlicedSprite reduceHelmetHelath;
    private tk2dSprite mHelmet;

    /// <summary>
    /// Full sizes of the health bars, captured before any damage; bar heights are scaled from these
    /// values.
    /// </summary>
    private Vector2 originalHealthBar;
    private Vector2 originalHelmetHealthBar;
    private TextMesh txtScore;
    private TextMesh txtCoins;
    private tk2dTextMesh txtRewardAnimation;

    private Ray ray;
    private RaycastHit hit;

    private SpriteRenderer spriteRendererCountDown;
    private SpriteRenderer spriteRendererReward;
    private SpriteRenderer spriteRendererCharacter;

    public Sprite spriteThree;
    public Sprite spriteTwo;
    public Sprite spriteOne;
    public Sprite spriteGo;
    public Sprite spriteGetReady;

    public Sprite spriteGold;
    public Sprite spriteSilver;
    public Sprite spriteRuby;
    public Sprite spriteHealth;
    
    private string helmetName;

    
    private GameObject baseObject;
    private GameObject helmetLeftHalf;
    private GameObject helmetRightHalf;
    
    /// <summary>
    /// Countdown step: 0, 1 and 2 show three, two and one, and 3 shows go. Every call to
    /// startCountDown increments it, and startBladeFall resets it to 0.
    /// </summary>
    private int countCountDown;

    /// <summary>
    /// Subscribes the touch and drag handlers; OnDisable removes the same handlers, so a disabled
    /// mode gets no input.
    /// </summary>
    private void OnEnable()
    {

        Gesture.onTouchDownE += onTouchDownE;
        Gesture.onMouse1DownE += onTouchDownE;
        Gesture.onTouchUpE += touchUp;
        Gesture.onMouse1UpE += touchUp;
        Gesture.onDraggingE += onDraggingE;
        
        // The banner is moved only in depth: to z -0.1 while this mode is enabled and to 8.9 when
        // it is disabled. It is looked up by name, and a missing banner is skipped.
        GameObject banner = GameObject.Find("BannerAd");
        
        if (banner != null)
        {
            banner.transform.position = new Vector3(banner.transform.position.x,banner.transform.position.y, -0.1f);
        }
    }

    private void OnDisable()
    {

        Gesture.onTouchDownE -= onTouchDownE;
        Gesture.onMouse1DownE -= onTouchDownE;
        Gesture.onTouchUpE -= touchUp;
        Gesture.onMouse1UpE -= touchUp;
        Gesture.onDraggingE -= onDraggingE;
        
        GameObject banner = GameObject.Find("BannerAd");
        
        if (banner != null)
        {
            banner.transform.position = new Vector3(banner.transform.position.x,banner.transform.position.y, 8.9f);
        }
    }

    /// <summary>
    /// Moves the character along X only, to the drag point converted to world space. A point at or
    /// past minPos or maxPos is ignored, so the character stays at its last position inside the
    /// range.
    /// </summary>
    private void onDraggingE(DragInfo dragInfo)
    {
        if (allowMoveFingoo && allowTouch && !Constants.isGamePaused)
        {
            Vector3 mDraggingPos = Camera.main.ScreenToWorldPoint(dragInfo.pos);

            if (mDraggingPos.x > minPos && mDraggingPos.x < maxPos)
            {
                mCharacter.transform.position = new Vector3(mDraggingPos.x, mCharacter.transform.position.y,
                    mCharacter.transform.position.z);
            }
        }


    }
    /// <summary>
    /// Starts rewardGiven by name, so it runs as a coroutine and can be stopped by the same string.
    /// </summary>
    public void giveReward()
    {
        StartCoroutine("rewardGiven");
    }

    /// <summary>
    /// Pays out the reward that generateReward chose for this fall: coins go into Constants.coins
    /// and the coin text, and health goes into characterHealth, the bar and the damage sprite. It
    /// then plays a star burst over the reward's position.
    /// </summary>
    IEnumerator rewardGiven()
    {
        
        int animationCoins = 0;
        
        if (Constants.SOUND_STATUS == 0)
        {
            transform.audio.PlayOneShot(audioGetCoins);
        }
        
        // The coin sound starts about 0.1 s before the payout and the star animation.
        yield return new WaitForSeconds(0.1f);
        
        if (coinsType == 1)
        {
            animationCoins = 500;
        }

        else if (coinsType == 2)
        {
            animationCoins = 2000;
        }

        else if (coinsType == 3)
        {
            animationCoins = 5000;
        }
        else if (coinsType == 4)
        {
            // The health reward adds 2, and the bar and sprite are capped at full. For instance,
            // with a maximum of 4 and health 1, health becomes 3, reducePercent is 3*100/4 = 75,
            // and the bar is 75% of its full height.
            characterHealth = characterHealth + 2;

            if (characterHealth <= Constants.characterHealth)
            {
                // The division is done in integers before reducePercent is assigned, so fractions
                // are dropped: 2*100/3 gives 66, not 66.67.
                reducePercent = characterHealth * 100 / Constants.characterHealth;
                reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x,
                    originalHealthBar.y * (reducePercent / 100f));
                changeDamageCharacter(characterHealth);
            }

            else
            {
                reduceHealth.dimensions = originalHealthBar;
                changeDamageCharacter(Constants.characterHealth);
            }

        }

        reward.SetActive(false);
        // The stars are reused each time, so alpha, scale and position are reset before the new
        // scale-up; otherwise the previous fade and scale would carry over.
        rewardStars.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
        rewardStars.transform.localScale = new Vector3(1f, 1f, rewardStars.transform.localScale.z);
        rewardStars.transform.position = new Vector3(reward.transform.position.x, reward.transform.position.y,
            rewardStars.transform.position.z);
        rewardStars.SetActive(true);

        // Only coin rewards chain on to the floating amount text; the health reward shows just the
        // stars.
        if (coinsType != 4)
        {
            iTween.ScaleBy(rewardStars,
                iTween.Hash("x", 2f, "y", 2f, "time", 0.25f, "easeType", iTween.EaseType.linear, "OnComplete",
                    "showAmountAnimation", "onCompleteTarget", gameObject));
        }

        else
        {
            iTween.ScaleBy(rewardStars,
                iTween.Hash("x", 2f, "y", 2f, "time", 0.25f, "easeType", iTween.EaseType.linear));
        }

        iTween.FadeTo(rewardStars, 0f, 0.3f);
        // For a health reward animationCoins stays 0, so the coin total does not change but the
        // text is still rewritten.
        Constants.coins = Constants.coins + animationCoins;

        txtCoins.text = Constants.coins.ToString();
    }

    /// <summary>
    /// Called by iTween when the star burst finishes; hides the stars and pops up the text for the
    /// amount won, which then shrinks and hides through endRewardAmountAnimation and
    /// deactivateText.
    /// </summary>
    private void showAmountAnimation()
    {
        rewardStars.SetActive(false);

        if (txtRewardAnimation == null)
        {
            // The tk2d text mesh sits on child 14, the same object as textRewardAnimation. It is
            // fetched once and reused.
            txtRewardAnimation = transform.GetChild(14).gameObject.GetComponent<tk2dTextMesh>();
        }

        if (coinsType == 1)
        {
            // textureGradient picks a different gradient row for each coin kind, and Commit is
            // needed for tk2d to rebuild the mesh with the new text and gradient.
            txtRewardAnimation.textureGradient = 0;
            txtRewardAnimation.text = "500+";
            txtRewardAnimation.Commit();

        }

        else if (coinsType == 2)
        {
            txtRewardAnimation.textureGradient = 2;
            txtRewardAnimation.text = "2000+";
            txtRewardAnimation.Commit();
            ;
        }

        else if (coinsType == 3)
        {
            txtRewardAnimation.textureGradient = 4;
            txtRewardAnimation.text = "5000+";
            txtRewardAnimation.Commit();
        }

        // The text is placed under the reward's X, with a fixed Y scaled by the camera aspect
        // multiplier so it sits at the same place on screen at different aspect ratios.
        textRewardAnimation.transform.localPosition = new Vector3(reward.transform.localPosition.x, -2.07f * CameraAspectSetter.CurrentCameraAspectMultiplier,
            textRewardAnimation.transform.localPosition.z);
        textRewardAnimation.SetActive(true);
        
        // Grows to 1.5 over 0.25 s, then endRewardAmountAnimation shrinks it to 0.5 over 0.25 s
        // and deactivateText hides it.
        iTween.ScaleTo(textRewardAnimation,
            iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete",
                "endRewardAmountAnimation", "oncompletetarget", gameObject));
    }

    void endRewardAmountAnimation()
    {
        iTween.ScaleTo(textRewardAnimation,
            iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete",
                "deactivateText", "oncompletetarget", gameObject));
    }
    
    void deactivateText()
    {
        textRewardAnimation.SetActive(false);
    }

    /// <summary>
    /// Shows the blood overlay at the character's local X and Y, fades it out over 0.5 s, and hides
    /// it at 0.6 s, after the fade. Full alpha is restored after hiding so the next hit starts from
    /// an opaque overlay.
    /// </summary>
    IEnumerator characterBloodAnimation()
    {
        mCharacterBlood.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x,
            mCharacter.transform.localPosition.y,mCharacterBlood.transform.localPosition.z);
        mCharacterBlood.SetActive(true);
        
        iTween.FadeTo(mCharacterBlood,0f,0.5f);
        
        yield return new WaitForSeconds(0.6f);
        mCharacterBlood.SetActive(false);
        mCharacterBlood.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);;
    }

    /// <summary>
    /// Applies one blade hit for the current fall. FingerCutDone lets only the first call per fall
    /// through; later calls do nothing until bladeFallAnimation arms it again. A hit takes a helmet
    /// point while the helmet lasts and otherwise a health point. Each accepted hit then lifts the
    /// blades through bladeReverseAnimation_1 and vibrates. allowSound false makes the hit silent;
    /// resetGamePlayAfterSecondChance uses this.
    /// </summary>
    public void reduceCharacterHealth(bool allowSound)
    {
        if (FingerCutDone)
        {
            // Marks the fall as failed, so the reverse skips the laugh and the success count.
            fingerNotCut = false;
            FingerCutDone = false;
            if (helmetHealth == 0)
            {
                if (Constants.SOUND_STATUS == 0 && allowSound == true)
                {
                    if(audioFingooCut == null)
                    {
                        audioFingooCut = Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-" + Constants.character);    
                    }
                    transform.audio.PlayOneShot(audioFingooCut);
                }
                characterHealth = characterHealth - 1;

                // The bar shrinks only once health is below the base maximum, so bonus points from
                // a health power are used up with the bar still full.
                if (characterHealth < Constants.characterHealth)
                {
                    reducePercent = characterHealth * 100 / Constants.characterHealth;
                    reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x,
                        originalHealthBar.y * (reducePercent / 100f));
                }

                // At zero health, input, the timer, the pause screen and the reward stop. The
                // blade height and the countdown flag are reset for a later restart, and
                // bloodAnimation leads to the game-over or second-chance screen after one second.
                if (characterHealth == 0)
                {
                    if (Constants.SOUND_STATUS == 0 && allowSound == true)
                    {
                        transform.audio.PlayOneShot(audioGameOver_1);
                        transform.audio.PlayOneShot(audioGameOver_2);
                    }
                    allowTouch = false;
                    StopCoroutine("Timer");
                    allowPauseScreen = false;
                    bloodBg.SetActive(true);
                    reward.SetActive(false);
                    StartCoroutine("bloodAnimation");
                    bladeYPosition = originalBladePosition;
                    allowBladeFall = false;
                    // allowBladeFall false makes the reverse that follows only lift the blades,
                    // ending the fall loop.
                    checkAnimationStarted = true;
                    allowMoveFingoo = false;

                }

                else
                {
                    StartCoroutine("characterBloodAnimation");
                    changeDamageCharacter(characterHealth);
                }
            }

            else
            {
                helmetHealth = helmetHealth - 1;

                if (helmetHealth != 0)
                {

                    // Helmet sprites are named helmetName, an underscore and the remaining hits,
                    // and exist only for counts below 4. A gold helmet with 5 hits going to 4
                    // keeps its sprite and shows 4*100/5 = 80% on the bar; at 3 it switches to
                    // "Gold_3".
                    if (helmetHealth < 4)
                    {
                        mHelmet.spriteId = mHelmet.GetSpriteIdByName(helmetName + "_" + helmetHealth);
                    }

                    reducePercent = helmetHealth * 100 / Constants.helmetHealth;
                    reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x,
                        originalHelmetHealthBar.y * (reducePercent / 100f));

                }

                else
                {
                    // On the last helmet hit, a Base prefab is spawned as a floor at y -4.06 and
                    // the helmet is swapped for two physics halves pushed apart with ±50 force.
                    // deactivateHelmet then cleans them up.
                    baseObject = (GameObject) Instantiate(Resources.Load("Prefabs/Helmets/Base"));

                    // This depends on the helmet being the second child of 06_character, with its
                    // two halves as that helmet's first two children.
                    helmetLeftHalf = transform.FindChild("06_character").GetChild(1).GetChild(0).gameObject;
                    helmetRightHalf = transform.FindChild("06_character").GetChild(1).GetChild(1).gameObject;

                    baseObject.transform.position = new Vector3(baseObject.transform.position.x, -4.06f,
                        transform.FindChild("06_character").GetChild(1).position.z);

                    transform.FindChild("06_character").GetChild(1).renderer.enabled = false;
                    helmetLeftHalf.SetActive(true);
                    helmetRightHalf.SetActive(true);

                    helmetLeftHalf.GetComponent<Rigidbody>().useGravity = true;
                    helmetRightHalf.GetComponent<Rigidbody>().useGravity = true;

                    helmetLeftHalf.GetComponent<Rigidbody>().isKinematic = false;
                    helmetRightHalf.GetComponent<Rigidbody>().isKinematic = false;

                    helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50f, 0f, 0f));
                    helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50f, 0f, 0f));

                    StartCoroutine("deactivateHelmet");
                }

                if (Constants.SOUND_STATUS == 0 && allowSound == true)
                {
                    transform.audio.PlayOneShot(audioHelmetCollide);
                }
            }

            bladeReverseAnimation_1(allowSound);
            Constants.vibrate(); 
        }
    }

    /// <summary>
    /// Waits one second after the death sequence starts, so the blood background shows before the
    /// game-over or second-chance screen.
    /// </summary>
    IEnumerator bloodAnimation()
    {
        yield return new WaitForSeconds(1f);
        gameOverAnimation();
    }

    /// <summary>
    /// Offers a second chance only when the score is above Constants.TransformerVideoScore, none
    /// has been shown yet, and the Vungle checks report an ad available and cached. Otherwise the
    /// classic game-over window is spawned.
    /// </summary>
    private void gameOverAnimation()
    {
        if (score > Constants.TransformerVideoScore && onceShown == 0 && Vungle.isAdvertAvailable() &&
            Constants.isVungleAdCached)
        {
            Invoke("setSecondChanceScreen", 0.5f);
        }

        else
        {
            // The name lookup keeps a second game-over window from being spawned while one is
            // open.
            if (GameObject.Find("ClassicGameOver") == null)
            {
                GameObject mGameOver = GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
                mGameOver.AddComponent<ClassicGameOver>();
                GameController.instance.PushWindow(mGameOver);
            }
        }
    }

    /// <summary>
    /// Setting onceShown before the window opens limits each run to one second-chance offer.
    /// </summary>
    public void setSecondChanceScreen()
    {
        onceShown = 1;
        GameObject secondChance = GameController.instance.SpawnUIWindowFromResources("Prefabs/secondChance");
        GameController.instance.PushWindow(secondChance);
    }

    /// <summary>
    /// Called with the player's choice: true resumes play where it stopped, and false falls back to
    /// the classic game-over window.
    /// </summary>
    public void secondChanceResult(bool result)
    {
        if (result)
        {
            Constants.isGamePlayMode = true;
            GameController.instance.OnCloseButtonPressed();
            resetGamePlayAfterSecondChance();
        }

        else
        {
            if (GameObject.Find("ClassicGameOver") == null)
            {
                GameObject mGameOver = GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
                mGameOver.AddComponent<ClassicGameOver>();
                GameController.instance.PushWindow(mGameOver);
            }
        }
    }

    /// <summary>
    /// Revives the character with 1 health. Health is set to 2 and one silent hit is applied
    /// through reduceCharacterHealth, which lifts the blades without a sound. When successCount is
    /// a multiple of three, allowGetReady is cleared first so that reverse neither shows get-ready
    /// nor starts a fall. checkAnimationStarted is still true from the death, so the next touch on
    /// the character runs the countdown again.
    /// </summary>
    public void resetGamePlayAfterSecondChance()
    {
        allowTouch = true;
        reward.SetActive(false);
        iTween.Stop(reward);
        allowMoveFingoo = false;
        if (successCount % 3 == 0)
        {
            allowGetReady = false;
        }
        
        FingerCutDone = true;
        
        characterHealth = 2;
        reduceCharacterHealth(false);
        // Runs after the hit, so it replaces the damage sprite set by changeDamageCharacter with
        // the undamaged "-0" sprite.
        spriteRendererCharacter.sprite =
            Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character + "-0");
        
        if (bloodBg != null)
        {
            bloodBg.SetActive(false);
            bloodBg.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
            iTween.FadeTo(bloodBg, 1f, 0.1f);
        }
    }

    /// <summary>
    /// Picks the damage sprite from how many points are missing: with a maximum of 4 and health 1
    /// it loads "-3". If Resources has nothing under that name, the current sprite stays. The
    /// sprite is also stored in Constants.damageCharacter.
    /// </summary>
    void changeDamageCharacter(int characterHealth)
    {
        Sprite damageCharacter =
            Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character + "-" + (Constants.characterHealth-characterHealth));
        if (damageCharacter != null)
        {
            spriteRendererCharacter.sprite = damageCharacter;
            Constants.damageCharacter = spriteRendererCharacter.sprite;
        }

        damageCharacter = null;
    }

    /// <summary>
    /// Resets the run to its starting state: score, counters, reward, health bar, sprite, all three
    /// blades at originalBladePosition, and the character at scale 0.5 and local y -3.05. The next
    /// touch on the character starts the countdown again.
    /// </summary>
    public void restartGamePlay()
    {
        score = 0;
        successCount = 0;
        reward.SetActive(false);
        txtScore.text = score.ToString();
        iTween.Stop(reward);
        allowMoveFingoo = false;
        reduceHealth.dimensions = originalHealthBar;
        characterHealth = Constants.characterHealth;
        spriteRendererCharacter.sprite =
            Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character + "-0");

        blade1.transform.position = new Vector3(blade1.transform.position.x, originalBladePosition,
            blade1.transform.position.z);
        blade2.transform.position = new Vector3(blade2.transform.position.x, originalBladePosition,
            blade2.transform.position.z);
        blade3.transform.position = new Vector3(blade3.transform.position.x, originalBladePosition,
            blade3.transform.position.z);

        mCharacter.transform.localScale = new Vector3(0.5f, 0.5f, 0f);
        mCharacter.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, -3.05f,
            mCharacter.transform.localPosition.z);
        allowTouch = true;

        if (bloodBg != null)
        {
            bloodBg.SetActive(false);
            bloodBg.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
            iTween.FadeTo(bloodBg, 1f, 0.1f);
        }


    }

    /// <summary>
    /// Lets the helmet halves fall for 0.8 s, then clears the floor's physics material and pushes
    /// them apart again. After 0.5 s more it hides them, destroys the floor, and hides the helmet
    /// and its bar for the rest of the run.
    /// </summary>
    IEnumerator deactivateHelmet()
    {
        yield return new WaitForSeconds(0.8f);
        baseObject.GetComponent<BoxCollider>().material = null;
        helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50f, 0f, 0f));
        helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50f, 0f, 0f));

        yield return new WaitForSeconds(0.5f);
        helmetLeftHalf.SetActive(false);
        helmetRightHalf.SetActive(false);

        Destroy(baseObject);

        transform.FindChild("06_character").GetChild(1).gameObject.SetActive(false);
        // The bar is found by the name Start gave it when spawning the helmet.
        transform.FindChild("HelmetProgressBar").gameObject.SetActive(false);
    }


        /// <summary>
        /// Handles touch-down and left mouse down. Every touch hides the instructions unless the
        /// game is paused. A ray of length 20 then decides the action: touching the character
        /// allows dragging and, on the first touch, starts the countdown; the pause button opens
        /// the dialog after 0.5 s; and the banner is handed to Constants.onButtonClick.
        /// </summary>
        private void onTouchDownE(Vector2 pos)
        {
            ray = Camera.main.ScreenPointToRay(pos);
            if (Physics.Raycast(ray, out hit, 20))
            {
                if (instructions.activeSelf && !Constants.isGamePaused)
                {
                    instructions.SetActive(false);
                }
                // Matched with Contains on the name Start gives the spawned character, so renaming
                // that object would break touching and dragging.
                if (hit.transform.name.Contains("00_character") && allowTouch)
                {
                    if (checkAnimationStarted)
                    {
                        checkAnimationStarted = false;
                        playTime = UnityEngine.Random.Range(0f, 1.8f);
                        
                        startCountDown();
                    }

                    allowMoveFingoo = true;
                }

                else if (hit.transform.name.Contains("00_pauseButton"))
                {
                    if (allowTouch)
                    {
                        // Touch stays off while the pause dialog is open, until resumeGamePlay
                        // turns it back on; the 0.5 s delay lets the button effect play first.
                        allowTouch = false;

                        if (Constants.SOUND_STATUS == 0)
                        {
                            GameController.instance.OnBtnClickSound();
                        }

                        GameController.instance.AddButtonTouchEffect(hit.transform.gameObject, buttonEffectTime);
                        Invoke("showPauseDialog", 0.5f);
                    }
                }

                else if (hit.transform.name.Contains("BannerAd"))
                {
                    if (allowTouch)
                    {
                        Constants.onButtonClick(hit);
                    }
                }


            }

            else
            {
                if (instructions.activeSelf && !Constants.isGamePaused)
                {
                    instructions.SetActive(false);
                }
            }
        }

    /// <summary>
    /// Shows one countdown step per call and then increments countCountDown. Steps 0 to 2 shrink
    /// the number from full size to 0.9 and hand over to endCountDown; step 0 also starts the
    /// Timer. Step 3 hides the number and starts goAnimation.
    /// </summary>
    void startCountDown()
    {
        bladeYPosition = originalBladePosition;
        // The object is re-centred each time because getReadyAnimation leaves it offset along X.
        countDown.transform.position = new Vector3(0f, 0f, countDown.transform.position.z);

        if (countCountDown != 3)
        {
            countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
            countDown.SetActive(true);
        }

        if (countCountDown == 0)
        {
            seconds = 1;
            StartCoroutine("Timer");
            spriteRendererCountDown.sprite = spriteThree;
            countDown.transform.localScale = new Vector3(3.36f, 3.06f, countDown.transform.localScale.z);
            if (Constants.SOUND_STATUS == 0)
            {
                transform.gameObject.audio.PlayOneShot(audioThree);
            }

            iTween.ScaleTo(countDown,
                iTween.Hash("x", 0.9f, "y", 0.9f, "time", countDownTime / 2, "easeType", iTween.EaseType.linear,
                    "onComplete", "endCountDown", "oncompletetarget", gameObject));
        }
        else if (countCountDown == 1)
        {
            if (Constants.SOUND_STATUS == 0)
            {
                transform.gameObject.audio.PlayOneShot(audioTwo);
            }

            spriteRendererCountDown.sprite = spriteTwo;
            iTween.ScaleTo(countDown,
                iTween.Hash("x", 0.9f, "y", 0.9f, "time", countDownTime / 2, "easeType", iTween.EaseType.linear,
                    "onComplete", "endCountDown", "oncompletetarget", gameObject));
        }
        else if (countCountDown == 2)
        {

            if (Constants.SOUND_STATUS == 0)
            {
                transform.gameObject.audio.PlayOneShot(audioOne);
            }

            spriteRendererCountDown.sprite = spriteOne;
            iTween.ScaleTo(countDown,
                iTween.Hash("x", 0.9f, "y", 0.9f, "time", countDownTime / 2, "easeType", iTween.EaseType.linear,
                    "onComplete", "endCountDown", "oncompletetarget", gameObject));

        }
        else if (countCountDown == 3)
        {
            countDown.SetActive(false);

            spriteRendererCountDown.sprite = spriteGo;
            StartCoroutine("goAnimation");
            
        }

        countCountDown = countCountDown + 1;
    }

    /// <summary>
    /// Grows the number back to full size while fading it out over the second 0.25 s, then calls
    /// nextAnimation.
    /// </summary>
    void endCountDown()
    {
        iTween.ScaleTo(countDown,
            iTween.Hash("x", 3.36f, "y", 3.06f, "time", countDownTime / 2, "easeType", iTween.EaseType.linear,
                "onComplete", "nextAnimation", "oncompletetarget", gameObject));
        iTween.FadeTo(countDown, 0f, countDownTime / 2);
    }

    /// <summary>
    /// Waits 0.3 s between numbers but only 0.01 s before the go step, then calls startCountDown
    /// for the next step.
    /// </summary>
    IEnumerator nextAnimation()
    {
        if (countCountDown == 3)
        {
            yield return new WaitForSeconds(0.01f);
        }

        else
        {
            yield return new WaitForSeconds(0.3f);
        }


        startCountDown();
    }

    /// <summary>
    /// Restores the object's alpha and scale, waits the random playTime, plays the go sound, and
    /// 0.1 s later shows go shrinking to 1 over 0.3 s. startBladeFall runs when that finishes.
    /// </summary>
    IEnumerator goAnimation()
    {
        iTween.FadeTo(countDown, 1f, 0.01f);
        countDown.transform.localScale = new Vector3(2.36f, 2.06f, countDown.transform.localScale.z);
        yield return new WaitForSeconds(playTime);
        if (Constants.SOUND_STATUS == 0)
        {
            transform.gameObject.audio.PlayOneShot(audioGo);
        }

        yield return new WaitForSeconds(0.1f);
        countDown.SetActive(true);
        iTween.ScaleTo(countDown,
            iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "easeType", iTween.EaseType.linear,
                "onComplete", "startBladeFall", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Ends the countdown and starts the first fall. Any helmet or health power chosen for this run
    /// is marked as used through Gamedata_Manager and cleared in Constants and PlayerPrefs, so it
    /// lasts one run only.
    /// </summary>
    void startBladeFall()
    {
        countDown.SetActive(false);
        bladeFallAnimation();

        allowBladeFall = true;

        // Resetting the step lets a countdown after death or restart begin again at three.
        countCountDown = 0;

        if (Constants.current_health_power != 0)
        {
            Gamedata_Manager.setCurrentPowerStatus(1, 0, Constants.current_health_power);
            Gamedata_Manager.setCurrentWeapon_usedStatus(1, Constants.current_health_power);
            Constants.current_health_power = 0;
            PlayerPrefs.SetInt("current_health", 0);
        }

        if (Constants.current_helmet_weapon != 0)
        {
            Gamedata_Manager.setCurrentPowerStatus(0, 0, Constants.current_helmet_weapon);
            Gamedata_Manager.setCurrentWeapon_usedStatus(1, Constants.current_helmet_weapon);
            Constants.current_helmet_weapon = 0;
            PlayerPrefs.SetInt("current_helmet", 0);
        }
    }

    void showPauseDialog()
    {
        GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/PauseDialog/PauseScreen"));
    }

    public void resumeGamePlay()
    {
        allowPauseScreen = true;
        allowTouch = true;
    }

    /// <summary>
    /// Stops dragging only when the release ray hits the character.
    /// </summary>
    private void touchUp(Vector2 pos)
    {
        ray = Camera.main.ScreenPointToRay(pos);
        if (Physics.Raycast(ray, out hit, 20f) && hit.transform.name.Contains("00_character"))
        {
            allowMoveFingoo = false;
        }
    }

    // Use this for initialization
    void Start()
    {

        // Start loads the best score and sound clips, spawns the character and any selected helmet
        // with its bar, applies the health power, and caches scene children by index. These child
        // indexes, and the names it assigns, are what the rest of the class looks up.
        bestScore = PlayerPrefs.GetInt("TransformerBestScore", 0);

        if ( Constants.SOUND_STATUS == 0)
        {
            transform.root.gameObject.audio.Play();
            audioGameOver_1 = Resources.Load<AudioClip>("Sounds/fcfinger_cut_scream");
            audioGameOver_2 = Resources.Load<AudioClip>("Sounds/soundfcfingercut");
        }

        mCharacter = transform.GetChild(6).gameObject;
        GameObject FingooCharacter =
            (GameObject) Instantiate(Resources.Load("Prefabs/Characters/00_character_0"));
        FingooCharacter.transform.parent = mCharacter.transform;
        // Renamed so the Contains("00_character") checks in the touch handlers find it.
        FingooCharacter.transform.name = "00_character";
        FingooCharacter.transform.localPosition = new Vector3(0f, 0.1f, 0f);
        spriteRendererCharacter = FingooCharacter.transform.GetComponent<SpriteRenderer>();
        spriteRendererCharacter.sprite =
            Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character + "-0");
        Constants.damageCharacter = spriteRendererCharacter.sprite;
        mCharacter.transform.localScale = new Vector3(0.5f, 0.5f, mCharacter.transform.localScale.z);
        mCharacter.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, -3.05f,
            mCharacter.transform.localPosition.z);
        
        if (Constants.SOUND_STATUS == 0 && Constants.current_helmet_weapon > 0)
        {
            audioHelmetCollide = Resources.Load<AudioClip>("Sounds/FSS-newmode-Collide-Helmet");    
        }

        // The helmet kind sets how many hits it takes: 0 for none, then 3, 4, 5 and 6. The helmet
        // goes under 06_character and its bar under this object, and the bar's sliced sprite is
        // read from this object's last child, which is the bar just added.
        switch (Constants.current_helmet_weapon)
        {
            case 0:
                Constants.helmetHealth = 0;
                break;

            case 1:
                Constants.helmetHealth = 3;
                GameObject bronzeHelmet = GameController.instance.SpawnUIWindowFromResources(
                    "Prefabs/Helmets/Bronze/BronzeHelmet");
                bronzeHelmet.transform.parent = transform.FindChild("06_character");
                bronzeHelmet.transform.localScale = new Vector3(1f, 1f,bronzeHelmet.transform.localScale.z);
                bronzeHelmet.transform.localPosition = new Vector3(0.03f,0.62f,-0.6f);
                bronzeHelmet = GameController.instance.SpawnUIWindowFromResources(
                    "Prefabs/Helmets/Bronze/BronzeHelmetHealth");
                bronzeHelmet.transform.parent = transform;
                bronzeHelmet.transform.localPosition = new Vector3(bronzeHelmet.transform.localPosition.x,
                    bronzeHelmet.transform.localPosition.y, 0f);
                // This name is what deactivateHelmet later uses to hide the bar.
                bronzeHelmet.transform.name = "HelmetProgressBar";
                reduceHelmetHelath = transform.GetChild(transform.childCount - 1).GetChild(0).gameObject
                    .GetComponent<tk2dSlicedSprite>();
                mHelmet = transform.FindChild("06_character").FindChild("BronzeHelmet").gameObject
                    .GetComponent<tk2dSprite>();
                helmetName = "bronze";
                break;

            case 2:
                Constants.helmetHealth = 4;

                GameObject silverHelmet = GameController.instance.SpawnUIWindowFromResources(
                    "Prefabs/Helmets/Silver/SilverHelmet");
                silverHelmet.transform.parent = transform.FindChild("06_character");
                silverHelmet.transform.localScale = new Vector3(1f, 1f,silverHelmet.transform.localScale.z);
                silverHelmet.transform.localPosition = new Vector3(0.03f, 0.62f, -0.6f);
                silverHelmet = GameController.instance.SpawnUIWindowFromResources(
                    "Prefabs/Helmets/Silver/SilverHelmetHealth");
                silverHelmet.transform.parent = transform;
                silverHelmet.transform.localPosition = new Vector3(silverHelmet.transform.localPosition.x,
                    silverHelmet.transform.localPosition.y, 0f);
                silverHelmet.transform.name = "HelmetProgressBar";
                reduceHelmetHelath = transform.GetChild(transform.childCount - 1).GetChild(0).gameObject
                    .GetComponent<tk2dSlicedSprite>();
                mHelmet = transform.FindChild("06_character").FindChild("SilverHelmet").gameObject
                    .GetComponent<tk2dSprite>();
                helmetName = "Silver";
                break;

            case 3:
                Constants.helmetHealth = 5;


                GameObject goldHelmet = GameController.instance.SpawnUIWindowFromResources(
                    "Prefabs/Helmets/Gold/GoldHelmet");
                goldHelmet.transform.parent = transform.FindChild("06_character");
                goldHelmet.transform.localScale = new Vector3(1f, 1f,goldHelmet.transform.localScale.z);
                goldHelmet.transform.localPosition = new Vector3(0.03f, 0.62f, -0.6f);
                goldHelmet = GameController.instance.SpawnUIWindowFromResources(
                    "Prefabs/Helmets/Gold/GoldHelmetHealth");
                goldHelmet.transform.parent = transform;
                goldHelmet.transform.localPosition = new Vector3(goldHelmet.transform.localPosition.x,
                    goldHelmet.transform.localPosition.y, 0f);
                goldHelmet.transform.name = "HelmetProgressBar";
                reduceHelmetHelath = transform.GetChild(transform.childCount - 1).GetChild(0).gameObject
                    .GetComponent<tk2dSlicedSprite>();
                mHelmet = transform.FindChild("06_character").FindChild("GoldHelmet").gameObject
                    .GetComponent<tk2dSprite>();
                helmetName = "Gold";
                break;

            case 4:
                Constants.helmetHealth = 6;


                GameObject ironHelmet = GameController.instance.SpawnUIWindowFromResources(
                    "Prefabs/Helmets/Iron/IronHelmet");
                ironHelmet.transform.parent = transform.FindChild("06_character");
                ironHelmet.transform.localScale = new Vector3(1f, 1f,ironHelmet.transform.localScale.z);
                ironHelmet.transform.localPosition = new Vector3(0.03f, 0.62f, -0.6f);
                ironHelmet = GameController.instance.SpawnUIWindowFromResources(
                    "Prefabs/Helmets/Iron/IronHelmetHealth");
                ironHelmet.transform.parent = transform;
                ironHelmet.transform.localPosition = new Vector3(ironHelmet.transform.localPosition.x,
                    ironHelmet.transform.localPosition.y, 0f);
                ironHelmet.transform.name = "HelmetProgressBar";
                reduceHelmetHelath = transform.GetChild(transform.childCount - 1).GetChild(0).gameObject
                    .GetComponent<tk2dSlicedSprite>();
                mHelmet = transform.FindChild("06_character").FindChild("IronHelmet").gameObject
                    .GetComponent<tk2dSprite>();
                helmetName = "Iron";
                break;
        }

        // With no helmet, reduceHelmetHelath stays null, so there is no bar size to record.
        if (reduceHelmetHelath != null)
        {
            originalHelmetHealthBar = reduceHelmetHelath.dimensions;
        }

        characterHealth = Constants.characterHealth;

        // The health power adds 2, 3, 6 or 8 points above the base maximum. The bar stays at full
        // height until health falls below the base value.
        switch (Constants.current_health_power)
        {
            case 1:
                characterHealth = characterHealth + 2;
                break;

            case 2:
                characterHealth = characterHealth + 3;
                break;

            case 3:
                characterHealth = characterHealth + 6;
                break;

            case 4:
                characterHealth = characterHealth + 8;
                break;

        }

        blade1 = transform.GetChild(3).gameObject;
        blade2 = transform.GetChild(4).gameObject;
        blade3 = transform.GetChild(5).gameObject;

        // Recorded before any damage, so later percentages are always taken against the full bar.
        reduceHealth = transform.GetChild(7).GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
        originalHealthBar = reduceHealth.dimensions;

        reward = transform.GetChild(10).gameObject;
        rewardStars = transform.GetChild(11).gameObject;


        spriteRendererReward = reward.GetComponent<SpriteRenderer>();

        txtScore = transform.GetChild(8).GetChild(2).gameObject.GetComponent<TextMesh>();

        txtCoins = transform.GetChild(8).GetChild(4).gameObject.GetComponent<TextMesh>();

        countDown = transform.GetChild(9).gameObject;
        spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();

        txtCoins.text = Constants.coins.ToString();
        dimensionY = reduceHealth.dimensions.y;

        // Read after the switch above, which has already set Constants.helmetHealth for the chosen
        // helmet.
        helmetHealth = Constants.helmetHealth;
        bloodBg = transform.GetChild(12).gameObject;
        instructions = transform.GetChild(13).gameObject;
        iTween.RotateTo(instructions.transform.GetChild(5).gameObject,
            iTween.Hash("z", 30, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
        iTween.MoveBy(instructions.transform.GetChild(6).gameObject,
            iTween.Hash("x", -0.2f, "y", 0.2f, "easeType", iTween.EaseType.linear, "loopType",
                iTween.LoopType.pingPong));

        textRewardAnimation = transform.GetChild(14).gameObject;

        mCharacterBlood = transform.GetChild(15).gameObject;


    }

    /// <summary>
    /// Starts one fall. It arms FingerCutDone and fingerNotCut, counts an attempt, sets the speed,
    /// picks which two blades drop, and places or hides the reward. When blade_Fall_1 lands,
    /// bladeReverseAnimation runs.
    /// </summary>
    void bladeFallAnimation()
    {
        FingerCutDone = true;
        fingerNotCut = true;
        // Attempts and successes for this mode are kept in entry 5 of
        // Gamedata_Manager.mlist_modeDetails.
        Gamedata_Manager.mlist_modeDetails[5].total_attempt++;
        if (Constants.SOUND_STATUS == 0)
        {
            transform.audio.PlayOneShot(audioBladeFall);
        }

        bladeSpeedFun();

        // Random.Range with int bounds excludes the upper bound, so randomBlade is 1, 2 or 3. Each
        // case leaves a different blade up: blade1 for 1, blade2 for 2, blade3 for 3.
        int randomBlade = UnityEngine.Random.Range(1, 4);

        switch (randomBlade)
        {
            case 1:
                blade_Fall_1 = blade2;
                blade_Fall_2 = blade3;
                break;

            case 2:
                blade_Fall_1 = blade1;
                blade_Fall_2 = blade3;
                break;

            case 3:
                blade_Fall_1 = blade2;
                blade_Fall_2 = blade1;
                break;
        }

        iTween.MoveTo(blade_Fall_1,
            iTween.Hash("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear, "onComplete",
                "bladeReverseAnimation", "oncompletetarget", gameObject));
        // The second blade starts 0.1 s later and has no callback.
        iTween.MoveTo(blade_Fall_2,
            iTween.Hash("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear, "delay",
                0.1f));


        successCount = successCount + 1;

        // Rewards appear on every fall except the one right after a reverse on a multiple of
        // three. Fall 3 gets a reward, its reverse leaves the flag cleared, fall 4 hides the
        // reward, and fall 4's reverse sets the flag again for fall 5.
        if (allowRewardGeneration)
        {
            allowRewardGeneration = false;
            generateReward();
        }

        else
        {
            reward.SetActive(false);
            iTween.Stop(reward);
        }
    }

    /// <summary>
    /// Chooses the fall time from successCount: under 4 gives 0.8 to 0.9 s, under 8 gives 0.7 to
    /// 0.8, under 12 gives 0.6 to 0.7, under 15 gives 0.5 to 0.6, and 15 or more gives 0.25 to 0.4.
    /// For example, successCount 10 gives a fall of 0.6 to 0.7 s.
    /// </summary>
    void bladeSpeedFun()
    {
        if (successCount < 4)
        {
            bladeSpeed = UnityEngine.Random.Range(0.8f, 0.9f);
        }

        else if (successCount < 8)
        {
            bladeSpeed = UnityEngine.Random.Range(0.7f, 0.8f);
        }

        else if (successCount < 12)
        {
            bladeSpeed = UnityEngine.Random.Range(0.6f, 0.7f);
        }

        else if (successCount < 15)
        {
            bladeSpeed = UnityEngine.Random.Range(0.5f, 0.6f);
        }

        else
        {
            bladeSpeed = UnityEngine.Random.Range(0.25f, 0.4f);
        }

    }

    /// <summary>
    /// Chooses the reward for this fall and places it away from the character.
    /// </summary>
    void generateReward()
    {
        // A health reward replaces coins on every twelfth fall, but only when health is below the
        // base maximum. At successCount 24 with full health, a random coin kind is chosen instead.
        if (successCount % 12 == 0 && characterHealth < Constants.characterHealth)
        {
            coinsType = 4;
            spriteRendererReward.sprite = spriteHealth;
        }

        else
        {
            // With int bounds the upper value is excluded, so this gives 1, 2 or 3: silver, gold
            // or ruby.
            coinsType = UnityEngine.Random.Range(1, 4);
            switch (coinsType)
            {
                case 1:
                    spriteRendererReward.sprite = spriteSilver;
                    break;

                case 2:
                    spriteRendererReward.sprite = spriteGold;
                    break;

                case 3:
                    spriteRendererReward.sprite = spriteRuby;
                    break;

            }
        }

        float randomXPosition = 0f;

        // The reward goes to the side away from the character. Near the centre it lands between
        // -0.8 and minPos; on the left, between 0 and maxPos; on the right, between 0 and minPos.
        // At X from -0.8 to -0.7, from 0.5 to 0.6, or at the edges, no branch matches and the
        // reward stays at X 0.
        if (mCharacter.transform.position.x > -0.7f && mCharacter.transform.position.x < 0.5f)
        {
            randomXPosition = UnityEngine.Random.Range(-0.8f, minPos);
        }

        else if (mCharacter.transform.position.x > minPos && mCharacter.transform.position.x < -0.8)
        {
            randomXPosition = UnityEngine.Random.Range(0f, maxPos);
        }

        else if (mCharacter.transform.position.x < maxPos && mCharacter.transform.position.x > 0.6f)
        {
            randomXPosition = UnityEngine.Random.Range(0f, minPos);
        }

        reward.transform.position = new Vector3(randomXPosition, reward.gameObject.transform.position.y,
            reward.gameObject.transform.position.z);
        reward.SetActive(true);

        // Stops the previous pendulum tween before starting a new one, so tweens do not stack on
        // the reward.
        iTween.Stop(reward);
        iTween.RotateTo(reward,
            iTween.Hash("z", 30, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType",
                iTween.LoopType.pingPong));

    }

    /// <summary>
    /// Counts the shown score up to score plus Constants.calculateScore(bladeSpeed), adding a
    /// growing step every 0.1 s. From 0 to 90 the step is 3 and the text shows 0, 3, 9, 18, 30, 45,
    /// 63, 84 and then 108, which ends the loop and is clamped back to 90. The best score is saved
    /// to PlayerPrefs when beaten.
    /// </summary>
    IEnumerator scoreUpdate()
    {
        int totalScore = score + Constants.calculateScore(bladeSpeed);
        // Integer division, at least 1 so that a totalScore below 30 still ends the loop.
        int incrementalValue = System.Math.Max(totalScore / 30, 1);
        int i = 0;

        while (score < totalScore)
        {
            score = score + i;
            txtScore.text = score.ToString();
       
            yield return new WaitForSeconds(0.1f);
            i = i + incrementalValue;
        }

        score = totalScore;
        txtScore.text = score.ToString();

        if (PlayerPrefs.GetInt("TransformerBestScore", 0) < score)
        {
            bestScore = score;
            PlayerPrefs.SetInt("TransformerBestScore", score);
        }
    }

    /// <summary>
    /// Runs when blade_Fall_1 lands without a hit. On falls that are a multiple of three, it lowers
    /// the rest height and lifts the blades into the get-ready slide. On other falls, it lifts them
    /// and waits in beforeBladefall before the next fall. A surviving character also grows, scores,
    /// laughs and counts a success.
    /// </summary>
    void bladeReverseAnimation()
    {

        if (Constants.SOUND_STATUS == 0)
        {
            transform.audio.PlayOneShot(audioBladeReverse);
        }
        // successCount != 0 keeps the every-third branch from running before any fall. From 7.27
        // the height steps down 0.2 each time while it is at least 5.4, so it goes 7.07, 6.87 and
        // so on, ending at about 5.27.
        if (successCount % 3 == 0 && successCount != 0)
        {
            if (bladeYPosition >= bladeStopDown)
            {
                bladeYPosition = bladeYPosition - 0.2f;
            }

            if (characterHealth > 0 && allowGetReady)
            {
                iTween.MoveTo(blade_Fall_1,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete",
                        "getReadyAnimation", "oncompletetarget", gameObject));
                iTween.MoveTo(blade_Fall_2,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
            }
            else
            {
                allowGetReady = true;
                iTween.MoveTo(blade_Fall_1,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
                iTween.MoveTo(blade_Fall_2,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
            }

            
        }

        else
        {
            if (allowBladeFall)
            {
                iTween.MoveTo(blade_Fall_1,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete",
                        "beforeBladefall", "oncompletetarget", gameObject));
                iTween.MoveTo(blade_Fall_2,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));

            }

            else
            {
                iTween.MoveTo(blade_Fall_1,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
                iTween.MoveTo(blade_Fall_2,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));

            }



            // Set only on ordinary reverses, which is what makes the fall after a get-ready skip
            // the reward.
            allowRewardGeneration = true;

        }


        if (characterHealth > 0)
        {

            // The character grows by 0.1 per survived fall until its scale reaches 1, five steps
            // from the starting 0.5, and moves up 0.1 each time. After that it is held at local y
            // -2.59.
            if (mCharacter.transform.localScale.x < 1f)
            {
                iTween.ScaleTo(mCharacter, iTween.Hash("x", mCharacter.transform.localScale.x + 0.1f, "y",
                    mCharacter.transform.localScale.y + 0.1f, "time", 0.2f, "easeType", iTween.EaseType.linear));

                iTween.MoveTo(mCharacter,
                    iTween.Hash("y", mCharacter.transform.position.y + 0.1f, "time", 0.2f, "easeType",
                        iTween.EaseType.linear));
            }

            else
            {
                mCharacter.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, -2.59f,
                    mCharacter.transform.localPosition.z);
            }

            StartCoroutine("scoreUpdate");
        }

        if (fingerNotCut)
        {
            if (Constants.SOUND_STATUS == 0)
            {
                audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh" + fingooSound);
                transform.audio.PlayOneShot(audioFingooHappy);
            }


            fingooSound = fingooSound + 1;

            // Cycles the laugh clip through pumpkinlaugh1 to 3.
            if (fingooSound > 3)
            {
                fingooSound = 1;
            }
            Gamedata_Manager.mlist_modeDetails[5].success_attempt++;
        }
    }

    /// <summary>
    /// Matches bladeReverseAnimation but is called from reduceCharacterHealth after a hit.
    /// allowSound silences its sounds, and because fingerNotCut is already false no laugh or
    /// success is counted. At zero health it also skips growth and scoring.
    /// </summary>
    void bladeReverseAnimation_1(bool allowSound)
    {
        if (Constants.SOUND_STATUS == 0 && allowSound == true)
        {
            transform.audio.PlayOneShot(audioBladeReverse);
        }
        if (successCount % 3 == 0 && successCount != 0)
        {
            if (bladeYPosition >= bladeStopDown)
            {
                bladeYPosition = bladeYPosition - 0.2f;
            }

            if (characterHealth > 0 && allowGetReady)
            {
                iTween.MoveTo(blade_Fall_1,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete",
                        "getReadyAnimation", "oncompletetarget", gameObject));
                iTween.MoveTo(blade_Fall_2,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
            }
            else
            {
                allowGetReady = true;
                iTween.MoveTo(blade_Fall_1,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
                iTween.MoveTo(blade_Fall_2,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
            }

            
        }

        else
        {
            if (allowBladeFall)
            {
                iTween.MoveTo(blade_Fall_1,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete",
                        "beforeBladefall", "oncompletetarget", gameObject));
                iTween.MoveTo(blade_Fall_2,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));

            }

            else
            {
                iTween.MoveTo(blade_Fall_1,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
                iTween.MoveTo(blade_Fall_2,
                    iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));

            }

            allowRewardGeneration = true;

        }

        if (characterHealth > 0)
        {

            if (mCharacter.transform.localScale.x < 1f)
            {
                iTween.ScaleTo(mCharacter, iTween.Hash("x", mCharacter.transform.localScale.x + 0.1f, "y",
                    mCharacter.transform.localScale.y + 0.1f, "time", 0.2f, "easeType", iTween.EaseType.linear));

                iTween.MoveTo(mCharacter,
                    iTween.Hash("y", mCharacter.transform.position.y + 0.1f, "time", 0.2f, "easeType",
                        iTween.EaseType.linear));
            }

            else
            {
                mCharacter.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, -2.59f,
                    mCharacter.transform.localPosition.z);
            }

            StartCoroutine("scoreUpdate");
        }

        if (fingerNotCut)
        {
            if (Constants.SOUND_STATUS == 0 && allowSound == true)
            {
                audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh" + fingooSound);
                transform.audio.PlayOneShot(audioFingooHappy);
            }


            fingooSound = fingooSound + 1;

            if (fingooSound > 3)
            {
                fingooSound = 1;
            }
            Gamedata_Manager.mlist_modeDetails[5].success_attempt++;
        }
    }

    /// <summary>
    /// Waits Constants.transformerDealy between ordinary falls, then starts the next fall.
    /// </summary>
    IEnumerator beforeBladefall()
    {
        yield return new WaitForSeconds(Constants.transformerDealy);
        bladeFallAnimation();
    }

    /// <summary>
    /// Reuses the countdown object for the get-ready sprite, placing it at local X 7 and sliding it
    /// left by 7 over 0.25 s.
    /// </summary>
    void getReadyAnimation()
    {
        spriteRendererCountDown.sprite = spriteGetReady;
        countDown.SetActive(true);
        countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y,
            countDown.transform.localPosition.z);
        iTween.MoveBy(countDown,
            iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete",
                "getReadyEndAnimation", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Plays the get-ready sound, waits 0.25 s, slides the sprite another 7 to the left, and then
    /// starts the next fall.
    /// </summary>
    void getReadyEndAnimation()
    {
        if (Constants.SOUND_STATUS == 0)
        {
            transform.audio.PlayOneShot(audioGetReady);
        }

        iTween.MoveBy(countDown,
            iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "delay", 0.25f, "onComplete",
                "bladeFallAnimation", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Runs until stopped by name at death. Because it is started on each countdown, a restarted
    /// run counts seconds from 1 again.
    /// </summary>
    IEnumerator Timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            seconds = seconds + 1;
        }
    }
}
