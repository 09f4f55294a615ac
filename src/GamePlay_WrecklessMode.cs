/*
 * Runs one game mode in which a blade slides along a rail on spinning wheels and drops at random
 * moments while the player drags a character sideways to dodge it. OnEnable subscribes the touch
 * handlers and spawns the character, and DisplayStart then loads the best score, voice clips, any
 * helmet and the starting health. The first touch on the character starts a 3-2-1-Go countdown,
 * after which a chain of iTween onComplete callbacks, named by string, cycles through blade fall,
 * scoring and reward, raise, optional message, slide and the next fall. Hits arrive through
 * reduceCharacterHealth, which spends helmet health first and opens the game-over window when
 * character health falls to zero or below. The flags allowTouch, checkAnimationStarted and
 * fingerCutOnce and the counters successCount, consecutiveSuccessCount and countCountDown are
 * shared across these steps, so renaming a callback method or resetting a counter out of order
 * breaks the chain.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class GamePlay_WrecklessMode : MonoBehaviour {

	/// <summary>
	/// Singleton handle: Awake keeps the first instance, and any later copy destroys its own
	/// GameObject, so static callers reach the component that was created first.
	/// </summary>
	public static GamePlay_WrecklessMode instance;

	/// <summary>
	/// Pickup effects placed at the reward's position in rewardGiven: heartHeal for a health pickup
	/// (coinsType 4) and coinCollect for coins.
	/// </summary>
	public GameObject coinCollect,heartHeal;

	/// <summary>
	/// wieldingHelmet is shown at the character's x when the helmet absorbs a hit and is hidden
	/// again at the start of every drop; the six mountains are moved only by Animation.
	/// </summary>
	public GameObject wieldingHelmet,mountain1,mountain2,mountain3,mountain4,mountain5,mountain6;
	/// <summary>
	/// Three ribbons switched on together the first time in a run that the score passes an earlier
	/// best above zero; Start and retryGame switch them off.
	/// </summary>
	public GameObject highScoreRibbonFall,highScoreRibbonFall2,highScoreRibbonFall3;

	/// <summary>
	/// True until the high-score ribbon has played in this run; it is also cleared without a ribbon
	/// when bestScore is zero, so a first-ever score never shows it.
	/// </summary>
	private bool highScoreRibbonFallFlag = true;

	[HideInInspector]
	public int seconds=1;
	
	/// <summary>
	/// World x bounds shared by dragging and reward placement; a drag point must lie strictly
	/// between them to move the character.
	/// </summary>
	private float minPos = -2.35f;
	private float maxPos = 2.35f;
	
	/// <summary>
	/// Seconds that moveBladeAndFall waits before the next drop, rolled there between 1 and 4.
	/// </summary>
	private float playTime = 0.5f;
	/// <summary>
	/// Delay before enableClick gives touch back after the pause button or an application pause.
	/// </summary>
	private float buttonEffectTime = 0.5f;
	/// <summary>
	/// endCountDown spends half of this, 0.25 s, on the final grow-and-fade of each countdown
	/// digit.
	/// </summary>
	private float countDownTime = 0.5f;
	/// <summary>
	/// Duration in seconds of the downward blade tween, chosen by getBladeSpeed before each drop,
	/// so a smaller value means a faster fall; scoreUpdate also passes it to
	/// calculateWrecklessScore.
	/// </summary>
	private float bladeSpeed = 0.5f;

	/// <summary>
	/// Indexed by countCountDown: entries 0 to 2 are the three countdown digits, and entry 3 is set
	/// at step 3 and shown by goAnimation, so at least four entries are required.
	/// </summary>
	public Sprite[] sprites321Go;
	
	/// <summary>
	/// Shown on countDown by getReadyAnimation before the Get Ready voice line.
	/// </summary>
	public Sprite SpriteCountGetReady;
	/// <summary>
	/// Driven through its Animator by Start321goAnimation and Animate321.
	/// </summary>
	public SpriteRenderer img321Go;

	/// <summary>
	/// When true, getBladeSpeed rolls from its own fixed ranges instead of the Constants.WBSpeed
	/// strings.
	/// </summary>
	public bool isSuperStarMode;

	public Sprite spriteGold,spriteSilver,spriteRuby,spriteHealth;
	
	/// <summary>
	/// Bounds in seconds of the random pause before Go, used by goAnimation and Animate321, so the
	/// drop moment cannot be timed from the countdown.
	/// </summary>
	private float GoAnimRandomDelay_Min = 0f;
	private float GoAnimRandomDelay_Max = 3f;
	
	/// <summary>
	/// countDown is one sprite object reused for the digits, Go, Get Ready and the success
	/// messages; bladeFall moves vertically for drops while blade slides horizontally between them;
	/// reward is the pickup placed by generateReward.
	/// </summary>
	public GameObject bladeFall,blade,wheel_1,wheel_2,wheel_3,wheel_4,mCharacter, countDown,bloodBg,reward, rewardStars,textRewardAnimation,mCharacterBlood;
	public GameObject coins1, coins2, coins3, coins4, newHighScore;
	/// <summary>
	/// Set when the helmet breaks and used by deactivateHelmet to push the two halves apart and
	/// clean up afterwards.
	/// </summary>
	private GameObject baseObject, helmetLeftHalf, helmetRightHalf;

	private GameObject instructions;

	/// <summary>
	/// Clips assigned in the Inspector; audioThree, audioTwo and audioOne play on countdown steps
	/// 0, 1 and 2.
	/// </summary>
	public AudioClip audioThree, audioTwo, audioOne, audioGo, audioGetReady;
	public AudioClip audioFingooCut, audioFingooHappy, audioBladeFall, audioBladeReverse, audioGetCoins;
	/// <summary>
	/// Loaded from Resources in DisplayStart only when sound is enabled, and audioCollideHelmet
	/// only when a helmet is equipped; every play of these clips is itself behind isSoundEnabled.
	/// </summary>
	private AudioClip audioComeOn, audioIgotIt, audioNice,audioHighScore, audioCollideHelmet;
	/// <summary>
	/// Wheel sound started when the blade slides and stopped at each drop.
	/// </summary>
	public AudioSource audioWheelRotation;

	/// <summary>
	/// Cached in DisplayStart after its 0.5 s wait; startCountDown, getReadyAnimation and
	/// nonStopSuccessCount set sprites through the countdown renderer.
	/// </summary>
	private SpriteRenderer spriteRendererCountDown, spriteRendererReward;
	[HideInInspector]
	public SpriteRenderer spriteRendererCharacter;

	/// <summary>
	/// Full-size dimensions of the health bar; DisplayStart overwrites the default with the bar's
	/// scene dimensions, and every health change scales the bar's height from this.
	/// </summary>
	private Vector2 originalHealthBar = new Vector2(21f,140f);
	/// <summary>
	/// Current countdown step, 0 to 3; startCountDown acts on it and increments it afterwards, and
	/// startBladeFall sets it back to 0.
	/// </summary>
	private int countCountDown = 0;
		
	/// <summary>
	/// Gate for dragging, touching the character and the pause button; cleared during the pause
	/// delay and on death.
	/// </summary>
	private bool allowTouch = true;
	/// <summary>
	/// True until the first touch on the character starts the countdown; set true again on death so
	/// a later touch can start another.
	/// </summary>
	private bool checkAnimationStarted = true;
	[HideInInspector]
	public bool allowPauseScreen = true;
	
	/// <summary>
	/// Wheel z rotation targets: the wheels first turn to startDegree over 0.5 s, then ping-pong
	/// towards degree while the blade slides.
	/// </summary>
	private float degree = 1000f;
	private float startDegree = 500f;

	/// <summary>
	/// Health in units: each unshielded cut removes 1 or 2, a health pickup adds 2, and a value of
	/// 0 or below ends the run; a health power or pickup can push it above the character's base
	/// health.
	/// </summary>
	private int characterHealth = 0;
	/// <summary>
	/// Hits the helmet can still absorb in this run; while it is above zero, cuts lower it instead
	/// of characterHealth.
	/// </summary>
	private int helmetHealth = 0;
	/// <summary>
	/// Kind of the reward last placed by generateReward and read by rewardGiven: 4 means health,
	/// and 1 to 3 mean coins.
	/// </summary>
	private int coinsType = 0;

	/// <summary>
	/// Drops survived since the last cut; every fifth one shows a success message unless
	/// successCount is also a multiple of 3.
	/// </summary>
	private int consecutiveSuccessCount = 0;

	/// <summary>
	/// Set true at each drop and cleared by the first hit; if it is still true when the blade comes
	/// back up, the drop was dodged and a laugh plays.
	/// </summary>
	private bool fingeNotCut = true;

	/// <summary>
	/// Lets reduceCharacterHealth count only the first hit in each drop; bladeFallAnimation sets it
	/// true again.
	/// </summary>
	private bool fingerCutOnce = true;
	
	/// <summary>
	/// Suffix of the laugh clip: 0 for the first dodge, then 1, 2, 3, 1, 2, 3 and so on, because
	/// after 3 it wraps to 1.
	/// </summary>
	private int fingooSound = 0;
	/// <summary>
	/// Coins earned in this run, shown in txtCoins and handed to the game-over window.
	/// </summary>
	int animationCoins = 0;

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so R_No1 is 3 or 4, R_No2 7 or 8,
	/// R_No3 11 or 12. R_No4 is never read. retryGame rolls these again for each
	/// run.
	/// </summary>
	private int R_No1;
	private int R_No2;
	private int R_No3;
	private int R_No4;

	[HideInInspector]
	public int score=0, bestScore, successCount=0,onceShown=0, coinCollectCount=0;

	/// <summary>
	/// Health as a whole percent: integer division runs before the value is stored, so 3 of 4 gives
	/// 75 and 5 of 6 gives 83.
	/// </summary>
	private float reducePercent=0f;
	private float dimensionY;

	/// <summary>
	/// True while a finger that pressed on the character is held; onDraggingE moves the character
	/// only then.
	/// </summary>
	private bool allowMoveFingoo =false;

	private float bladeYPosition;

	/// <summary>
	/// originalBladePosition is the resting y that bladeFall returns to, and bladeFallY is the y it
	/// drops to.
	/// </summary>
	public float originalBladePosition, bladeFallY;

	private bool showHighScoreAnimation = false;

	/// <summary>
	/// Sliced sprite whose height shrinks in proportion to characterHealth.
	/// </summary>
	public tk2dSlicedSprite reduceHealth;
	/// <summary>
	/// Helmet bar found by path after the helmet bar prefab is spawned; it stays unset when no
	/// helmet is equipped.
	/// </summary>
	private tk2dSlicedSprite reduceHelmetHelath;

	//For helmets
	private tk2dSprite mHelmet;
	/// <summary>
	/// Prefix joined with an underscore and the remaining hits to name the worn helmet sprite, so
	/// it must match the sprite names in the helmet's collection, case included.
	/// </summary>
	private string helmetName;
	
	/// <summary>
	/// txtAttempts shows successCount, txtScore the score and txtCoins the coins of this run.
	/// </summary>
	public TextMesh txtAttempts;
	public EasyFontTextMesh txtScore;
	public EasyFontTextMesh txtCoins;

	private TextMesh txtRewardAnimation;
	
	/// <summary>
	/// The spawned character; OnEnable spawns it and sets up the run only while this is null, so
	/// re-enabling the component does not spawn a second one.
	/// </summary>
	private GameObject game;
	/// <summary>
	/// 0 for Get Ready, or 1 to 3 for the success message image; getReadyEndAnimation uses it to
	/// pick the voice line.
	/// </summary>
	private int getReadyMsg;

	/// <summary>
	/// Banner removed by destroyBanner or, if it is still present, on disable.
	/// </summary>
	private GameObject unlockBanner;

	/// <summary>
	/// Marks the current mode, rolls the difficulty thresholds and claims the singleton; a
	/// duplicate still runs the first lines before destroying its GameObject.
	/// </summary>
	void Awake()
	{
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.WRECKLESS_MODE;
		R_No1 = UnityEngine.Random.Range(3,5);
		R_No2 = UnityEngine.Random.Range(7,9);
		R_No3 = UnityEngine.Random.Range(11,13);
		R_No4 = UnityEngine.Random.Range(12,14);

		if(instance == null)
		{
			instance = this;
		}
		else
			Destroy(gameObject);
	}

	/// <summary>
	/// Resets the ribbons and the speed strings, starts music on this object's AudioSource if music
	/// is enabled, and starts the mountain movement.
	/// </summary>
	void Start()
	{
		highScoreRibbonFallFlag = true;
		
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
		// The speed range is kept as strings that getBladeSpeed parses with the invariant culture,
		// so they must use a dot as the decimal separator.
		Constants.WBSpeedMin = "0.55";
		Constants.WBSpeedMax = "0.65";
		if(GameController.instance.isMusicEnabled)
			GetComponent<AudioSource>().Play();
		
		StartCoroutine(Animation());
	}
	
	/// <summary>
	/// Starts each mountain's ping-pong bob 0.5 s after the previous one so they move out of phase,
	/// alternating up and down; the loops keep running after the coroutine ends.
	/// </summary>
	IEnumerator Animation()
	{
		iTween.MoveBy(mountain1,iTween.Hash("islocal",true,"y",0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain2,iTween.Hash("islocal",true,"y",-0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain3,iTween.Hash("islocal",true,"y",0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain4,iTween.Hash("islocal",true,"y",-0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain5,iTween.Hash("islocal",true,"y",0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain6,iTween.Hash("islocal",true,"y",-0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.linear));
	}
	
	void OnEnable()
	{
		// Subscribes to the static gesture events, with mouse events routed to the same handlers;
		// OnDisable removes each one, since a handler left on a static event would still be called
		// after this object is gone.
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
        Gesture.onTouchUpE += touchUp;
        Gesture.onMouse1UpE += touchUp;
		Gesture.onDraggingE += onDraggingE;

		BannerController.onBannerLoadResponse += onBannerLoadResponse;

		GameController.instance.isGamePlay = true;
		if(game == null)
		{
			// The character prefab is parented under mCharacter and renamed 00_character, the name
			// both touch handlers look for in the raycast hit, so touches on it depend on this
			// rename.
			game = (GameObject)Instantiate(Resources.Load("Prefabs/Characters/00_character_0"));
			game.transform.parent = mCharacter.transform;
			game.transform.name = "00_character";
			// Per-character vertical offset: character 5 sits at 0.2, character 1 at 0.1 and all
			// others at 0.15.
			if(GamePlayController.instance.currentcharacter == 5){
				game.transform.localPosition = new Vector3(0,0.2f,0);
			}else if(GamePlayController.instance.currentcharacter == 1){
				game.transform.localPosition = new Vector3(0,0.1f,0);
			}else{
				game.transform.localPosition = new Vector3(0,0.15f,0);
			}
			spriteRendererCharacter = game.transform.GetComponent<SpriteRenderer>();
			// Character sprites are named by character and damage level; level 0 is the unhurt
			// sprite, the same scheme changeDamageCharacter uses.
			spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
			// With ads not removed, a banner session starts and the first available banner source
			// in a fixed order is shown, with GameController's own banner as the last resort.
			if(GameController.RemoveAds == 0)
			{
				BannerController.instance.Start_Session(0);
				if(FBAdNetworkManager.instance.isBannerAvaiable)
				{
					FBAdNetworkManager.instance.ShowBanner();
				}
				else if(MoPubAdManager.instance.isBannerAvaiable)
				{
					MoPubAdManager.instance.ShowBanner();
				}
				else
				{
					GameController.instance.BannerAdShow(0.1f);
				}
			}
			// DisplayStart is started by name, and the help window opens after 0.35 s, before
			// DisplayStart finishes its 0.5 s wait.
			StartCoroutine("DisplayStart");
			Invoke("instructionShow",0.35f);
		}
	}
	
	/// <summary>
	/// Mirrors OnEnable: removes every handler, ends the banner session and clears isGamePlay.
	/// </summary>
	void OnDisable()
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
        Gesture.onTouchUpE -= touchUp;
        Gesture.onMouse1UpE -= touchUp;
		Gesture.onDraggingE -= onDraggingE;
		BannerController.instance.HideBanner();
		BannerController.instance.Stop_Session();
		BannerController.onBannerLoadResponse -= onBannerLoadResponse;

		if(unlockBanner != null)
			Destroy(unlockBanner);

		GameController.instance.isGamePlay = false;
	}

	/// <summary>
	/// Called when a banner loads: clears the shown banners, then shows the first available source
	/// in a fixed order; it does nothing once ads are removed.
	/// </summary>
	void onBannerLoadResponse()
	{		
		if(GameController.RemoveAds == 0)
		{		
			GameController.instance.BannerAdRemove();
			MoPubAdManager.instance.HideBanner();
			if(FBAdNetworkManager.instance.isBannerAvaiable)
			{
				FBAdNetworkManager.instance.ShowBanner();
			}
			else if(MoPubAdManager.instance.isBannerAvaiable)
			{
				MoPubAdManager.instance.ShowBanner();
			}
			else if(AmazonAdController.instance.isBannerAvaiable)
            {
                AmazonAdController.instance.ShowBanner();
			}
			else
			{
				GameController.instance.BannerAdShow(0.1f);
			}
		}
	}

	public void HideBlood(){
		bloodBg.SetActive(false);
	}

	/// <summary>
	/// A revive (Rescue): the round starts again as on retry, keeping the score reached.
	/// </summary>
	public void RescueGame(){
		// retryGame sets score to 0, so the score is captured first and written back, with its
		// text, afterwards.
		int rescuedScore = score;
		retryGame();
		score = rescuedScore;
		txtScore.text = score.ToString();
	}

	/// <summary>
	/// Resets the run for a new attempt: rerolls the thresholds, zeroes score, successes and coins,
	/// refills health to the character's base value without any health power bonus, clears the
	/// blood overlay and recentres the character; countCountDown, checkAnimationStarted and the
	/// helmet are left as they are.
	/// </summary>
	public void retryGame()
	{		
		Constants.WBSpeedMin = "0.55";
		Constants.WBSpeedMax = "0.65";
		
		highScoreRibbonFallFlag = true;
		
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
		
		R_No1 = UnityEngine.Random.Range(3,5);
		R_No2 = UnityEngine.Random.Range(7,9);
		R_No3 = UnityEngine.Random.Range(11,13);
		R_No4 = UnityEngine.Random.Range(12,14);
		
		allowTouch = true;
		score = 0;
		successCount = 0;
		coinCollectCount = 0;

		reward.SetActive(false);
		
		txtScore.text = score.ToString();
		txtAttempts.text = successCount.ToString();

		animationCoins = 0;
		txtCoins.text = animationCoins.ToString();
		iTween.Stop(reward);
		allowMoveFingoo = false;
		// Health bar back to the full size captured in DisplayStart.
		reduceHealth.dimensions = originalHealthBar;
		characterHealth = GamePlayController.instance.currenrCharacterHealth;
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
		if(bloodBg != null)
		{
			bloodBg.SetActive(false);
			// The overlay's material colour is reset to opaque white and then faded to full alpha,
			// undoing any fade left from the last death.
			bloodBg.transform.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,1f);
			iTween.FadeTo(bloodBg,1f, 0.1f);
		}
		// Only x is reset to the centre; y and z are kept.
		mCharacter.transform.localPosition = new Vector3(0,mCharacter.transform.localPosition.y,mCharacter.transform.localPosition.z);
	}

	/// <summary>
	/// Set-up that runs 0.5 s after enabling: loads the best score and voice clips, caches
	/// renderers and bar sizes, spawns the equipped helmet and computes starting health from base
	/// health plus any health power.
	/// </summary>
	IEnumerator DisplayStart()
	{
		yield return new WaitForSeconds(0.5f);
		// The PlayerPrefs value is replaced at once by the level field, but scoreUpdate compares
		// new totals with the PlayerPrefs value; int.Parse throws on a non-numeric field, which
		// ends this coroutine before the rest of the set-up runs.
		bestScore = PlayerPrefs.GetInt("WrecklessBestScore",0);

		bestScore = int.Parse(GameDataManager.instance.getlevelDataField(3,"bestScore"));
		if(bestScore > 0)
		{
			showHighScoreAnimation = true;
		}


		if(GameController.instance.isSoundEnabled)
		{
			audioHighScore = Resources.Load<AudioClip>("Sounds/FSS-Newmode-Highscore");
			audioIgotIt = Resources.Load<AudioClip>("Sounds/FSS-sound-IGotIt");
			audioComeOn = Resources.Load<AudioClip>("Sounds/FSS-sound-Comeon");
			audioNice = Resources.Load<AudioClip>("Sounds/FSS-sound-Nice");
		}
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		
		originalHealthBar = reduceHealth.dimensions;
		dimensionY = reduceHealth.dimensions.y;

		GameObject object_temp = null;
		
		if(GameController.instance.isSoundEnabled)
		{
			if(GamePlayController.instance.current_helmet_weapon > 0)
			{
				audioCollideHelmet = Resources.Load<AudioClip>("Sounds/FSS-newmode-Collide-Helmet");
			}
		}

		// Helmet ids 1 to 4 each read the helmet's health from the Weapon data, spawn the helmet
		// under the character and its bar under GamePlayArea, renamed HelmetProgressBar, the name
		// the path lookup and deactivateHelmet rely on; id 0 sets helmet health to 0, and any
		// other id leaves it unchanged.
		switch(GamePlayController.instance.current_helmet_weapon)
		{
		case 0:
			GamePlayController.instance.helmetHealth = 0;
			break;
			
		case 1:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon, "health");
			object_temp = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmet");
			object_temp.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			// Only the bronze helmet shifts its height per character, keeping the same 0.52 gap
			// above the character offsets set in OnEnable.
			if(GamePlayController.instance.currentcharacter == 5){
				object_temp.transform.localPosition = new Vector3(0.03f,0.72f,-0.3f);	
			}else if(GamePlayController.instance.currentcharacter == 1){
				object_temp.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);	
			}else{
				object_temp.transform.localPosition = new Vector3(0.03f,0.67f,-0.3f);	
			}
			object_temp = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmetHealth");
			object_temp.transform.parent = transform.FindChild("GamePlayArea");
			// Only z is changed, to -0.01; x and y keep the prefab's values.
			object_temp.transform.localPosition = new Vector3(object_temp.transform.localPosition.x,object_temp.transform.localPosition.y,-0.01f);
			object_temp.transform.name = "HelmetProgressBar";
			
			reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("BronzeHelmet").gameObject.GetComponent<tk2dSprite>();
			
			helmetName = "bronze";
			break;
			
		case 2:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon, "health");
			object_temp = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmet");
			object_temp.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			object_temp.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);
			
			object_temp = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmetHealth");
			object_temp.transform.parent = transform.FindChild("GamePlayArea");
			object_temp.transform.localPosition = new Vector3(object_temp.transform.localPosition.x,object_temp.transform.localPosition.y,-0.01f);
			object_temp.transform.name = "HelmetProgressBar";
			
			reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("SilverHelmet").gameObject.GetComponent<tk2dSprite>();

			helmetName = "Silver";
			break;
			
		case 3:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon, "health");
			object_temp = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmet");
			object_temp.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			object_temp.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);
			
			object_temp = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmetHealth");
			object_temp.transform.parent = transform.FindChild("GamePlayArea");
			object_temp.transform.localPosition = new Vector3(object_temp.transform.localPosition.x,object_temp.transform.localPosition.y,-0.01f);
			object_temp.transform.name = "HelmetProgressBar";
			
			reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("GoldHelmet").gameObject.GetComponent<tk2dSprite>();

			helmetName = "Gold";
			break;
			
		case 4:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon, "health");
			object_temp = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmet");
			object_temp.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			object_temp.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);
			
			object_temp = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmetHealth");
			object_temp.transform.parent = transform.FindChild("GamePlayArea");
			object_temp.transform.localPosition = new Vector3(object_temp.transform.localPosition.x,object_temp.transform.localPosition.y,-0.01f);
			object_temp.transform.name = "HelmetProgressBar";
			
			reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("IronHelmet").gameObject.GetComponent<tk2dSprite>();

			helmetName = "Iron";
			break;	
		}
	
		originalHealthBar = reduceHealth.dimensions; 
		
		spriteRendererReward = reward.GetComponent<SpriteRenderer>();
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		
		txtCoins.text = "0";

		dimensionY = reduceHealth.dimensions.y;

		bloodBg.SetActive(false);
		countDown.SetActive(false);
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		rewardStars.SetActive(false);
		reward.SetActive(false);
		textRewardAnimation.SetActive(false);
		if(txtRewardAnimation == null)
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh>();
		

		// Starting health: helmet health from the helmet data, and character health from the base
		// value plus the Health data bonus for power levels 1 to 4. Example: base 4 with a bonus
		// of 2 starts at 6.
		helmetHealth = GamePlayController.instance.helmetHealth;
		characterHealth = GamePlayController.instance.currenrCharacterHealth;

		switch(GamePlayController.instance.current_health_power)
		{
			case 1: 
				characterHealth += GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
				break;
			
			case 2: 
				characterHealth += GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
				break;
			
			case 3: 
				characterHealth += GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
				break;
			
			case 4: 
				characterHealth += GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
				break;
		}

		mCharacterBlood.SetActive(false);
	}

	/// <summary>
	/// Moves the character to the drag point's world x while the finger that touched it is held.
	/// Points outside the open range between minPos and maxPos are ignored rather than clamped, so
	/// the character stays at the last accepted x.
	/// </summary>
	void onDraggingE(DragInfo dragInfo)
	{
		if(allowMoveFingoo && allowTouch && !GameController.instance.isGamePaused)  
		{		
			Vector3 pos=Camera.main.ScreenToWorldPoint(dragInfo.pos);
			if(pos.x>minPos && pos.x<maxPos)
			{
				mCharacter.transform.position= new Vector3(pos.x,mCharacter.transform.position.y,mCharacter.transform.position.z);
			}
		}
	}

	void touchUp(Vector2 pos)
	{
		// Only a release whose raycast hits the character stops movement; a release elsewhere
		// leaves allowMoveFingoo set.
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 10f);
		if (hit2D.collider != null)
		{
			if(hit2D.transform.name.Contains("00_character"))
			{
				allowMoveFingoo = false;
			}
		}
	}

	/// <summary>
	/// The first touch on the character starts the countdown, the wheel sound and the blade slide,
	/// and every touch on it enables dragging; a touch on the pause button opens the pause window
	/// after 0.5 s.
	/// </summary>
	void onTouchDownE(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 10f);
		if (hit2D.collider != null)
		{
			if(hit2D.transform.name.Contains("00_character"))
			{
				if(allowTouch && !GameController.instance.isGamePaused)
				{						
					// checkAnimationStarted lets the countdown start once per run; it is set true
					// again only on death.
					if(checkAnimationStarted)
					{
						checkAnimationStarted = false;
						playTime = UnityEngine.Random.Range(0.0f,1.8f);
						startCountDown();
						
						if(GameController.instance.isSoundEnabled)
							audioWheelRotation.Play();
						StartCoroutine("moveBlade");
					}
						
					allowMoveFingoo = true;
				}
			}
			else if(hit2D.transform.name.Contains("btn_pause"))
			{		
				if(allowTouch && !GameController.instance.isGamePaused)
				{	
					// Touch stays off for buttonEffectTime here, and GameController disables touch
					// for 1.5 s, so the pause button cannot be pressed twice while the window is
					// on its way.
					allowTouch = false;
					GameController.instance.isTouchAvailable = true;
					StartCoroutine("enableClick");
					
					GameController.instance.DisableTouchForDelay(1.5f,true);
					GameController.instance.AddButtonTouchEffect(hit2D.transform);
					Invoke("showPauseDialog",0.5f);
				}
			}
		}
	}

	IEnumerator enableClick()
	{
		yield return new WaitForSeconds(buttonEffectTime);
		allowTouch = true;
	}

	void instructionShow()
	{
		GameObject instructionLayout = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help_Wreckless");
		GameController.instance.PushWindow(instructionLayout);
	}

	void showPauseDialog()
	{
		// Skipped while the blood overlay is active, so no pause window opens over a death.
		if(!bloodBg.activeInHierarchy)
		{
			GameObject pauseLayout = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Pause");
			GameController.instance.PushWindow(pauseLayout);
		}
	}

	/// <summary>
	/// One countdown step, chosen by countCountDown. Steps 0 to 2 show a digit with its sound, and
	/// the last tween's onComplete runs endCountDown, which leads through nextAnimation back here;
	/// step 3 starts goAnimation instead. Trace: the first touch runs step 0 and count becomes 1,
	/// steps 1 and 2 follow with count 2 and 3, then step 3 sets count 4, and goAnimation ends in
	/// startBladeFall, which resets it to 0.
	/// </summary>
	void startCountDown()
	{
		bladeYPosition = originalBladePosition;	 
		countDown.transform.position = new Vector3(0,0,countDown.transform.position.z);

		// Step 3 keeps countDown hidden; goAnimation shows it after its random delay.
		if(countCountDown != 3)
		{
			countDown.transform.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,1f);
			countDown.SetActive(true);
		}

		if(countCountDown == 0)
		{	
			seconds = 1;
			// The seconds timer starts with the first digit.
			StartCoroutine("Timer");

			
			if(GameController.instance.isSoundEnabled)
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioThree);
			countDown.transform.localPosition = new Vector3(0f,0.57f,countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(1f,1f,countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			// The digit shrinks to half size over 0.3 s, then grows to double while fading out
			// over the next 0.3 s; the onComplete continues the chain.
			iTween.ScaleTo(countDown, iTween.Hash("x",0.5f,"y",0.5f,"time",0.3f,"easeType",iTween.EaseType.linear));
			iTween.ScaleTo(countDown, iTween.Hash("x",2f,"y",2f,"time",0.3f,"delay",0.3f,"easeType",iTween.EaseType.linear, "onComplete","endCountDown", "oncompletetarget",gameObject));
			iTween.FadeTo(countDown,iTween.Hash("alpha",0f, "time",0.3f,"delay",0.3f));
		}
		else if(countCountDown == 1)
		{
			if(GameController.instance.isSoundEnabled)
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioTwo);
			countDown.transform.localPosition = new Vector3(0f,0.57f,countDown.transform.localPosition.z);
			// Steps 1 and 2 start transparent and fade in over 0.2 s while scaling to full size,
			// before the same shrink-and-grow ending.
			countDown.transform.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,0f);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x",1f,"y",1f,"time",0.2f,"easeType",iTween.EaseType.linear));
			iTween.FadeTo(countDown,iTween.Hash("alpha",1f, "time",0.2f));
			iTween.ScaleTo(countDown, iTween.Hash("x",0.5f,"y",0.5f,"time",0.3f,"delay",0.2f,"easeType",iTween.EaseType.linear));
			iTween.ScaleTo(countDown, iTween.Hash("x",2f,"y",2f,"time",0.3f,"delay",0.5f,"easeType",iTween.EaseType.linear, "onComplete","endCountDown", "oncompletetarget",gameObject));
			iTween.FadeTo(countDown,iTween.Hash("alpha",0f, "time",0.3f,"delay",0.5f));
		}
		else if(countCountDown == 2)
		{
			if(GameController.instance.isSoundEnabled)
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioOne);
			countDown.transform.localPosition = new Vector3(0f,0.57f,countDown.transform.localPosition.z);
			countDown.transform.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,0f);
			countDown.transform.localScale = new Vector3(0f,0f,countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x",1f,"y",1f,"time",0.2f,"easeType",iTween.EaseType.linear));
			iTween.FadeTo(countDown,iTween.Hash("alpha",1f, "time",0.2f));
			iTween.ScaleTo(countDown, iTween.Hash("x",2f,"y",2f,"time",0.3f,"delay",0.3f,"easeType",iTween.EaseType.linear, "onComplete","endCountDown", "oncompletetarget",gameObject));
			iTween.FadeTo(countDown,iTween.Hash("alpha",0f, "time",0.3f,"delay",0.3f));
		}
		else if(countCountDown == 3)
		{
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			StartCoroutine("goAnimation");
		}
		countCountDown++;
	}

	

	/// <summary>
	/// Waits a random 0 to 3 s, then flashes the Go sprite in from double size; the shrink tween's
	/// onComplete calls startBladeFall, which drops the first blade.
	/// </summary>
	IEnumerator goAnimation()
	{
		float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);
		yield return new WaitForSeconds(randomDelay);
		countDown.SetActive(true);
		if(GameController.instance.isSoundEnabled)
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGo);
		countDown.transform.localPosition = new Vector3(0f,0.57f,countDown.transform.localPosition.z);
		countDown.transform.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,0f);
		countDown.transform.localScale = new Vector3(2f,2f,countDown.transform.localScale.z);
		iTween.ScaleTo(countDown,iTween.Hash("x",1f,"y",1f,"time",0.1f,"easeType",iTween.EaseType.linear));
		iTween.FadeTo(countDown,iTween.Hash("alpha",1f, "time",0.1f));
		iTween.ScaleTo(countDown,iTween.Hash("x",0.5f,"y",0.5f,"time",0.15f,"delay",0.1f,"easeType",iTween.EaseType.linear, "onComplete","startBladeFall", "oncompletetarget",gameObject));
	}


	
	/// <summary>
	/// Alternative countdown on img321Go driven by Animator triggers; it sets the blade y copy and
	/// starts Animate321 by name one frame later.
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
	/// Shows the three digits with the ScaleAnim trigger, waiting after each by a value read from
	/// the current clip info of Animator layer 0, then after the random pre-Go delay shows sprite 3
	/// with the CallGoAnim trigger.
	/// </summary>
	IEnumerator Animate321()
	{
		img321Go.GetComponent<Animator>().SetBool("StopAll",false);
		img321Go.GetComponent<Animator>().ResetTrigger("Stop");

		for(int count=0; count < 3; count ++)
		{  
			img321Go.sprite = sprites321Go[count];
			img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");
			yield return new WaitForSeconds(img321Go.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
			img321Go.GetComponent<Animator>().SetTrigger("Stop");
			if(count == 2)
			{
				float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);
				yield return new WaitForSeconds(randomDelay);
				img321Go.sprite = sprites321Go[count+1];
				img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");
				yield return new WaitForSeconds(0.2f);
				StartCoroutine("startBladeFall");
			}
		}
	}

	/// <summary>
	/// Runs when Go finishes: hides countDown, starts the first drop and resets the countdown step.
	/// An equipped health power and helmet are each used up here through setPowerCount and by
	/// clearing the selection in GamePlayController and PlayerPrefs; their values were already
	/// applied in DisplayStart, so the current run keeps them.
	/// </summary>
	void startBladeFall()
	{
		countDown.SetActive(false);	
		bladeFallAnimation();
		countCountDown = 0;
		
		if(GamePlayController.instance.current_health_power != 0)
		{
			GameDataManager.instance.setPowerCount("Health",GamePlayController.instance.current_health_power,1,0);
			GamePlayController.instance.current_health_power = 0;
			PlayerPrefs.SetInt("current_health",0);
		}
		
		if(GamePlayController.instance.current_helmet_weapon != 0)
		{
			GameDataManager.instance.setPowerCount("Weapon",GamePlayController.instance.current_helmet_weapon,1,0);
			GamePlayController.instance.current_helmet_weapon = 0;
			PlayerPrefs.SetInt("current_helmet",0);
		}
	}
	
	/// <summary>
	/// Final grow to 3.36 by 3.06 and fade over half of countDownTime, after which nextAnimation
	/// runs the next step.
	/// </summary>
	void endCountDown()
	{
		iTween.ScaleTo(countDown, iTween.Hash("x",3.36f,"y",3.06f,"time",countDownTime/2f,"easeType",iTween.EaseType.linear,"onComplete","nextAnimation", "oncompletetarget",gameObject));
		iTween.FadeTo(countDown,0,countDownTime/2f);
	}
	
	/// <summary>
	/// Waits 0.01 s before step 3 and 0.2 s before the other steps.
	/// </summary>
	IEnumerator nextAnimation()
	{
		if(countCountDown == 3)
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
	/// First slide after the countdown starts: stops the wheel tweens including children, spins the
	/// wheels to startDegree over 0.5 s and moves the blade towards x 2.47 over 1 s; after 0.5 s
	/// the wheels and blade switch to ping-pong loops, the blade towards x -2.41, which run until
	/// bladeFallAnimation stops them.
	/// </summary>
	IEnumerator moveBlade()
	{
		if(GameController.instance.isSoundEnabled)
			audioWheelRotation.Play();
		iTween.Stop(wheel_1,true);
		iTween.Stop(wheel_2,true);
		iTween.Stop(wheel_3,true);
		iTween.Stop(wheel_4,true);
		iTween.RotateTo(wheel_1, iTween.Hash("z",startDegree,"time",0.5f,"easeType",iTween.EaseType.linear));
		iTween.RotateTo(wheel_2, iTween.Hash("z",startDegree,"time",0.5f,"easeType",iTween.EaseType.linear));
		iTween.RotateTo(wheel_3, iTween.Hash("z",startDegree,"time",0.5f,"easeType",iTween.EaseType.linear));
		iTween.RotateTo(wheel_4, iTween.Hash("z",startDegree,"time",0.5f,"easeType",iTween.EaseType.linear));
		iTween.MoveTo(blade, iTween.Hash("x",2.47f,"time",1f,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.RotateTo(wheel_1, iTween.Hash("z",degree,"time",1f,"easeType",iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_2, iTween.Hash("z",degree,"time",1f,"easeType",iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_3, iTween.Hash("z",degree,"time",1f,"easeType",iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_4, iTween.Hash("z",degree,"time",1f,"easeType",iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.MoveTo(blade, iTween.Hash("x",-2.41,"time",1f,"easeType",iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
	}
	
	/// <summary>
	/// The same slide as moveBlade, but the first move lasts 0.5 s, and after a random 1 to 4 s of
	/// looping it calls bladeFallAnimation, closing the drop cycle; getReadyEndAnimation and
	/// bladeReverseAnimation reach it by name through iTween onComplete.
	/// </summary>
	IEnumerator moveBladeAndFall()
	{
		if(GameController.instance.isSoundEnabled)
			audioWheelRotation.Play();
		iTween.Stop(wheel_1,true);
		iTween.Stop(wheel_2,true);
		iTween.Stop(wheel_3,true);
		iTween.Stop(wheel_4,true);
		iTween.RotateTo(wheel_1, iTween.Hash("z",startDegree,"time",0.5f,"easeType",iTween.EaseType.linear));
		iTween.RotateTo(wheel_2, iTween.Hash("z",startDegree,"time",0.5f,"easeType",iTween.EaseType.linear));
		iTween.RotateTo(wheel_3, iTween.Hash("z",startDegree,"time",0.5f,"easeType",iTween.EaseType.linear));
		iTween.RotateTo(wheel_4, iTween.Hash("z",startDegree,"time",0.5f,"easeType",iTween.EaseType.linear));
		iTween.MoveTo(blade, iTween.Hash("x",2.47f,"time",0.5f,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.RotateTo(wheel_1, iTween.Hash("z",degree,"time",1f,"easeType",iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_2, iTween.Hash("z",degree,"time",1f,"easeType",iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_3, iTween.Hash("z",degree,"time",1f,"easeType",iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_4, iTween.Hash("z",degree,"time",1f,"easeType",iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.MoveTo(blade, iTween.Hash("x",-2.41,"time",1f,"easeType",iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		playTime = UnityEngine.Random.Range(1f,4f);
		yield return new WaitForSeconds(playTime);
		bladeFallAnimation();
	}

	/// <summary>
	/// Starts a drop: re-arms the hit flags, picks bladeSpeed, stops the wheels, wheel sound and
	/// sliding blade, then moves bladeFall down to bladeFallY in bladeSpeed seconds, with
	/// bladeReverseAnimation as the onComplete.
	/// </summary>
	void bladeFallAnimation()
	{
		wieldingHelmet.SetActive(false);
		// Re-arming here lets the next hit count once for this drop and marks the drop dodged
		// until a hit clears fingeNotCut.
		fingerCutOnce = true;
		fingeNotCut = true;
		if(GameController.instance.isSoundEnabled)
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioBladeFall);
		getBladeSpeed();
		if(GameController.instance.isSoundEnabled)
			audioWheelRotation.Stop();
		iTween.Stop(wheel_1,true);
		iTween.Stop(wheel_2,true);
		iTween.Stop(wheel_3,true);
		iTween.Stop(wheel_4,true);
		iTween.Stop(blade,true);
		iTween.MoveTo(bladeFall, iTween.Hash("y",bladeFallY,"time",bladeSpeed,"easeType",iTween.EaseType.linear,"onComplete","bladeReverseAnimation","onCompleteTarget",gameObject));
	}
	
	/// <summary>
	/// Picks the drop duration by the tier of successCount against the thresholds, each boundary
	/// inclusive. Example: with R_No1 4 and R_No2 8, successCount 5 falls in the second tier, so
	/// outside superstar mode the strings become 0.45 and 0.60 and bladeSpeed is rolled between
	/// them. Later tiers give equal or shorter durations, so drops speed up as the run goes on;
	/// Start and retryGame set the shared strings back to the first tier.
	/// </summary>
	private void getBladeSpeed()
	{
		if(successCount <= R_No1)
		{
			if(isSuperStarMode)
			{
				bladeSpeed = UnityEngine.Random.Range(0.5f,0.6f);
			}
			else
			{
				Constants.WBSpeedMin = "0.55";
				Constants.WBSpeedMax = "0.65";
			}
		}
		else if(successCount <= R_No2)
		{
			if(isSuperStarMode)
			{
				bladeSpeed = UnityEngine.Random.Range(0.3f,0.5f);
			}
			else
			{
				Constants.WBSpeedMin = "0.45";
				Constants.WBSpeedMax = "0.60";
			}
		}
		else if(successCount <= R_No3)
		{
			if(isSuperStarMode)
			{
				bladeSpeed = UnityEngine.Random.Range(0.15f,0.25f);
			}
			else
			{
				Constants.WBSpeedMin = "0.35";
				Constants.WBSpeedMax = "0.55";
			}
		}
		else
		{
			if(isSuperStarMode)
			{
				bladeSpeed = UnityEngine.Random.Range(0.15f,0.25f);
			}
			else
			{
				Constants.WBSpeedMin = "0.25";
				Constants.WBSpeedMax = "0.40";
			}
		}
		// Outside superstar mode the duration comes from the WBSpeed strings, parsed as floats;
		// superstar mode keeps the value set above.
		if(!isSuperStarMode)
			bladeSpeed = UnityEngine.Random.Range(float.Parse(Constants.WBSpeedMin, CultureInfo.InvariantCulture),float.Parse(Constants.WBSpeedMax, CultureInfo.InvariantCulture));
	}
	
	/// <summary>
	/// Runs when a drop lands. While health is above zero, the drop counts as survived, even after
	/// a non-fatal cut, and the score count-up starts. The blade then rises over 0.5 s, and the
	/// rise's onComplete decides the next step.
	/// </summary>
	void bladeReverseAnimation()
	{
		if(GameController.instance.isSoundEnabled)
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioBladeReverse);
		if(characterHealth > 0)
		{
			consecutiveSuccessCount++;
			successCount++;
			StartCoroutine("scoreUpdate");
		}
		// Even success counts place a reward; odd counts remove any reward left over.
		if(successCount % 2 == 0)
		{
			generateReward();
		}
		else
		{
			reward.SetActive(false);
		}
		// Order matters: a multiple of 3 shows Get Ready first, otherwise every fifth uncut drop
		// in a row shows a success message, otherwise the next slide starts at once; all three
		// paths end in moveBladeAndFall. Example: successCount 15 with consecutiveSuccessCount 5
		// shows Get Ready, not the message.
		if(successCount % 3 == 0)
		{
			iTween.MoveTo(bladeFall, iTween.Hash("y",originalBladePosition,"time",0.5f,"easeType",iTween.EaseType.linear,"onComplete","getReadyAnimation","onCompleteTarget",gameObject));
		}
		else if(consecutiveSuccessCount != 0 && consecutiveSuccessCount % 5 == 0)
		{
			iTween.MoveTo(bladeFall, iTween.Hash("y",originalBladePosition,"time",0.5f,"easeType",iTween.EaseType.linear,"onComplete","nonStopSuccessCount","onCompleteTarget",gameObject));
		}
		else
		{
			iTween.MoveTo(bladeFall, iTween.Hash("y",originalBladePosition,"time",0.5f,"easeType",iTween.EaseType.linear,"onComplete","moveBladeAndFall","onCompleteTarget",gameObject));
		}
		
		
		// A dodged drop plays the next laugh clip, which is loaded each time it plays.
		if(fingeNotCut)
		{
			if(GameController.instance.isSoundEnabled)
			{
				audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh"+fingooSound);
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingooHappy);
			}

			fingooSound++;
			if(fingooSound > 3)
				fingooSound = 1;
		}
	}
		
	/// <summary>
	/// Slides a random success message, image 1 to 3, in from x 7 to the centre over 0.25 s;
	/// getReadyEndAnimation then plays its voice line and slides it on.
	/// </summary>
	void nonStopSuccessCount ()
	{
		countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		countDown.SetActive(true);
		
		getReadyMsg = UnityEngine.Random.Range(1,4);
		spriteRendererCountDown.sprite = Resources.Load<Sprite>("OtherMsgImg/successmsg-"+getReadyMsg);
		
		iTween.MoveBy(countDown, iTween.Hash("x",-7f,"time",0.25f,"easeType",iTween.EaseType.linear, "onComplete","getReadyEndAnimation", "oncompletetarget",gameObject));
	}
	
	/// <summary>
	/// The same slide-in with the Get Ready sprite; getReadyMsg 0 selects the Get Ready voice.
	/// </summary>
	void getReadyAnimation()
	{
		getReadyMsg = 0;
		spriteRendererCountDown.sprite = SpriteCountGetReady;
		countDown.SetActive(true);
		countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		countDown.transform.localScale = new Vector3(1f,1f,countDown.transform.localScale.z);
		
		iTween.MoveBy(countDown, iTween.Hash("x",-7f,"time",0.25f,"easeType",iTween.EaseType.linear, "onComplete","getReadyEndAnimation", "oncompletetarget",gameObject));
	}
	
	/// <summary>
	/// Plays the voice for getReadyMsg, then after 0.25 s plus a 0.25 s tween delay slides the
	/// banner another 7 units left and continues with moveBladeAndFall.
	/// </summary>
	IEnumerator getReadyEndAnimation()
	{
		if(GameController.instance.isSoundEnabled)
		{
			switch(getReadyMsg)
			{
			case 0:
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGetReady);
				break;
			case 1:
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioComeOn);
				break;
			case 2:
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioIgotIt);
				break;
			case 3:
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioNice);
				break;
			}
		}
		yield return new WaitForSeconds(0.25f);
		iTween.MoveBy(countDown, iTween.Hash("x",-7f,"time",0.25f,"easeType",iTween.EaseType.linear,"delay",0.25f, "onComplete","moveBladeAndFall", "oncompletetarget",gameObject));
	}

	/// <summary>
	/// Counts seconds until the death branch stops it; it is started by name in startCountDown so
	/// that StopCoroutine with the same string can end it.
	/// </summary>
	IEnumerator Timer()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
		 	seconds = seconds + 1;
		 }
	}
	
	public void resumeGamePlay()
	{
		allowTouch = true;
	}
	
	/// <summary>
	/// Every twelfth success places a health pickup if the character is below base health;
	/// otherwise a coin pickup of kind 1 to 3, each shown with the gold sprite. The pickup swings
	/// for 1 s and is then hidden by rewardEnd.
	/// </summary>
	void generateReward()
	{		
		if(successCount % 12 == 0 && characterHealth < GamePlayController.instance.currenrCharacterHealth)
		{
			coinsType = 4;
			spriteRendererReward.sprite = spriteHealth;
		}
		else
		{
			coinsType = UnityEngine.Random.Range(1,4);
			switch(coinsType)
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
		}
		
		float randomPosition = 0f;
        // A position within 1 unit of the character moves 1.5 to its right, or 1.5 to its left
        // when that passes maxPos. Example: a character at 2.0 and a roll of 1.6 differ by 0.4, so
        // 3.5 is tried, which exceeds 2.35, and 0.5 is used.
        randomPosition = UnityEngine.Random.Range(minPos,maxPos);
		if(Mathf.Abs(mCharacter.transform.position.x  -  randomPosition) < 1f)
		{
			randomPosition = mCharacter.transform.position.x + 1.5f;
			if(maxPos < randomPosition)
				randomPosition = mCharacter.transform.position.x - 1.5f;
		}
		reward.transform.position = new Vector3(randomPosition,reward.gameObject.transform.position.y,reward.gameObject.transform.position.z);
		reward.SetActive(true);
		iTween.Stop(reward);
		iTween.RotateTo(reward ,iTween.Hash("z",30,"time",0.5f,"easeType",iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		StartCoroutine("rewardEnd");
	}
	
	IEnumerator rewardEnd()
	{
		yield return new WaitForSeconds(1f);
		reward.SetActive(false);
		iTween.Stop(reward);
	}
	
	/// <summary>
	/// After 0.2 s, while the character is alive, adds the score for this drop's bladeSpeed to the
	/// current score, records a new best and counts the shown score up to the total.
	/// </summary>
	IEnumerator scoreUpdate()
	{		
		yield return new WaitForSeconds(0.2f);
		
		if(characterHealth > 0)
		{
			int totalScore = score+GamePlayController.instance.calculateWrecklessScore(bladeSpeed);
			// Integer division: totals below 30 would give a step of 0, so the step is at least 1.
			int incrementalValue = System.Math.Max(totalScore/30, 1);
			// The new total is compared with the PlayerPrefs best; a new best is saved both there
			// and in the level data, and the ribbons play once per run, only when an earlier best
			// above zero existed.
			if(PlayerPrefs.GetInt("WrecklessBestScore",0) < totalScore)
			{
				if(highScoreRibbonFallFlag && bestScore != 0)
				{
					if(GameController.instance.isSoundEnabled)
						GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioHighScore);
					highScoreRibbonFallFlag = false;
					highScoreRibbonFall.SetActive(true);
					highScoreRibbonFall2.SetActive(true);
					highScoreRibbonFall3.SetActive(true);

				}
				else if(bestScore == 0)
				{
					highScoreRibbonFallFlag = false;
				}
				bestScore = totalScore;
				PlayerPrefs.SetInt("WrecklessBestScore",bestScore);
				GameDataManager.instance.setlevelDataField("bestScore",3,bestScore);
			}
			// The step grows each pass, so the count-up accelerates. Example: totalScore 300 gives
			// incrementalValue 10, so score goes +0, +10, +20, ... The final value is set only
			// after the loop ends.
			for(int i=0;score < totalScore;i += incrementalValue)
			{
				score += i;
				txtScore.text = score.ToString();
				yield return new WaitForSeconds(0.1f);
				
			}
			// The loop can overshoot: from 0 towards 300 the score runs 0, 10, 30, 60, 100, 150,
			// 210, 280, 360, so it is set back to the exact total here.
			score = totalScore;
			txtScore.text = score.ToString();
			txtAttempts.text = successCount.ToString();
		}
	}
	
	void unlockMode()
	{
	}
	
	/// <summary>
	/// Lifts the unlock banner by 0.62 scaled by the aspect multiplier after 0.5 s, then
	/// destroyBanner removes it.
	/// </summary>
	void completeUnlockAnimation()
	{
		iTween.MoveBy(unlockBanner, iTween.Hash("y",0.62f*UIAspectManager.instance.AspectMultiplier_Y,"time",0.5f,"delay",0.5f,"easeType",iTween.EaseType.linear, "onComplete", "destroyBanner", "onCompleteTarget",gameObject));
	}
	
	void destroyBanner()
	{
		Destroy(unlockBanner);
		// Clearing the field keeps OnDisable from destroying it again.
		unlockBanner = null;
	}
	
	/// <summary>
	/// High-score burst: places the label and four coins at local y 0, spins the coins and drops
	/// them towards y -2.92 in loops, drops the label after 0.5 s, and 0.25 s later hides the label
	/// and stops all five tweens; the coins stay active where they stopped.
	/// </summary>
	IEnumerator highScoreAnimation()
	{
		newHighScore.SetActive(true);
		newHighScore.transform.localPosition = new Vector3(newHighScore.transform.localPosition.x,0f,newHighScore.transform.localPosition.z);
		coins1.transform.localPosition = new Vector3(coins1.transform.localPosition.x,0f,coins1.transform.localPosition.z);
		coins2.transform.localPosition = new Vector3(coins2.transform.localPosition.x,0f,coins2.transform.localPosition.z);
		coins3.transform.localPosition = new Vector3(coins3.transform.localPosition.x,0f,coins3.transform.localPosition.z);
		coins4.transform.localPosition = new Vector3(coins4.transform.localPosition.x,0f,coins4.transform.localPosition.z);
		
		coins1.SetActive(true);
		coins2.SetActive(true);
		coins3.SetActive(true);
		coins4.SetActive(true);
		
		iTween.RotateTo(coins1,iTween.Hash("z",180f,"time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		iTween.RotateTo(coins2,iTween.Hash("z",180f,"time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		iTween.RotateTo(coins3,iTween.Hash("z",180f,"time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		iTween.RotateTo(coins4,iTween.Hash("z",180f,"time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		
		iTween.MoveTo(coins1, iTween.Hash("y",-2.92f,"time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		iTween.MoveTo(coins2, iTween.Hash("y",-2.92f,"time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		iTween.MoveTo(coins3, iTween.Hash("y",-2.92f,"time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		iTween.MoveTo(coins4, iTween.Hash("y",-2.92f,"time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		
		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo(newHighScore,iTween.Hash("y",-2.92f,"time",0.5f,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds(0.25f);
		newHighScore.SetActive(false);
		iTween.Stop(newHighScore);
		iTween.Stop(coins1);
		iTween.Stop(coins2);
		iTween.Stop(coins3);
		iTween.Stop(coins4);
	}
	
	/// <summary>
	/// Applies one hit; fingerCutOnce lets only the first call per drop count. Without helmet
	/// health, the character loses 1 for a half hit or 2 otherwise; with helmet health, the helmet
	/// loses 1 instead. Each counted hit resets the dodge streak.
	/// </summary>
	public void reduceCharacterHealth(bool reduceHalfHealth)
	{
		if(fingerCutOnce)
		{
			fingerCutOnce = false;
			fingeNotCut = false;
			consecutiveSuccessCount = 0;
			if(helmetHealth == 0)
			{
				if(GameController.instance.isSoundEnabled)
				{
	                if (audioFingooCut == null)
					    audioFingooCut = Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-"+GamePlayController.instance.currentcharacter);
					GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingooCut);
				}
				
				if(reduceHalfHealth)
				{
					characterHealth-=1;
				}
				else
					characterHealth-=2;
				
				// Bar height follows health only from 0 up to base health; above base, from bonus
				// health, the bar stays as it was. Example: base 4 with bonus 2 starts at 6, a
				// full hit leaves 4, and 400/4 gives 100 percent.
				if(characterHealth < GamePlayController.instance.currenrCharacterHealth+1 && characterHealth >= 0)
				{	
					reducePercent = (characterHealth*100)/GamePlayController.instance.currenrCharacterHealth;
					reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x,(originalHealthBar.y)*(reducePercent/100));
				}
				else if(characterHealth < 0)
				{
					 // Health below zero, such as 1 minus a full hit, leaves a sliver of 0.01
					 // rather than a zero-height bar.
					 reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x,0.01f);
				}
				
                // Death: damage sprite, timer stopped, touch and dragging off, countdown re-armed,
                // blade tweens and the pending fall coroutine stopped, bladeFall raised back, then
                // the blood overlay and the game-over window.
                if (characterHealth <= 0)
				{
					changeDamageCharacter(characterHealth);
					StopCoroutine("Timer");
					allowPauseScreen = false;
					
					allowTouch = false;
					checkAnimationStarted = true;
					allowMoveFingoo = false;
					iTween.Stop(blade,true);
					iTween.Stop(bladeFall,true);
					
					StopCoroutine("moveBladeAndFall");
					iTween.MoveTo(bladeFall, iTween.Hash("y",originalBladePosition,"time",0.5f,"easeType",iTween.EaseType.linear));
					bloodBg.SetActive(true);
					StartCoroutine("bloodAnimation");	
				}
				else
				{
					// A hit the character survives flashes blood and shows the matching damage
					// sprite.
					StartCoroutine("characterBloodAnimation");
					changeDamageCharacter(characterHealth);
				}
			}
			else
			{
				
				// Helmet hit: the weld effect appears at the character's x, and the helmet sprite
				// changes only below 4 remaining hits, to helmetName, an underscore and the count.
				// Example: a helmet of 5 hit once keeps its sprite, and 400/5 sets the bar to 80
				// percent of 125.
				helmetHealth --;
				wieldingHelmet.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, wieldingHelmet.transform.localPosition.y, wieldingHelmet.transform.localPosition.z);
				wieldingHelmet.SetActive(true);
			
				if(helmetHealth != 0)
				{
					if(helmetHealth < 4)
					{	
						mHelmet.spriteId = mHelmet.GetSpriteIdByName(helmetName+"_"+helmetHealth);
					}
					reducePercent = ((helmetHealth*100)/GamePlayController.instance.helmetHealth);
					reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x,(125f)*(reducePercent/100));
				}
				else
				{
					// Broken helmet: bar height 0, a Base prefab is spawned at y -4.06 at the
					// helmet's z, the helmet renderer is hidden, and its two halves, taken as the
					// first two children of mCharacter's child 1, get gravity and opposite pushes
					// of 50; this relies on that child order.
					reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x,helmetHealth);
					baseObject = (GameObject) Instantiate(Resources.Load("Prefabs/Helmets/Base"));
					helmetLeftHalf = mCharacter.transform.GetChild(1).GetChild(0).gameObject;
					helmetRightHalf = mCharacter.transform.GetChild(1).GetChild(1).gameObject;
					
					baseObject.transform.position = new Vector3(baseObject.transform.position.x,-4.06f,GameObject.Find("img-Character").transform.GetChild(1).position.z);
					mCharacter.transform.GetChild(1).GetComponent<Renderer>().enabled = false;
					
					helmetLeftHalf.SetActive(true);
					helmetRightHalf.SetActive(true);
					helmetLeftHalf.GetComponent<Rigidbody>().useGravity = true;
					helmetRightHalf.GetComponent<Rigidbody>().useGravity = true;
					
					helmetLeftHalf.GetComponent<Rigidbody>().isKinematic = false;
					helmetRightHalf.GetComponent<Rigidbody>().isKinematic = false;
					
					helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50,0,0));
					helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50,0,0));
					
					StartCoroutine("deactivateHelmet");
				}
				if(GameController.instance.isSoundEnabled)
					GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioCollideHelmet);
			}
			// Every counted hit vibrates, whether the helmet or the character took it.
			GamePlayController.instance.vibrate();
		}
	}
	
	/// <summary>
	/// Blood flash at the character's x, faded out over 0.5 s; after 0.6 s it is hidden and set
	/// back to opaque for the next hit.
	/// </summary>
	IEnumerator characterBloodAnimation()
	{
		mCharacterBlood.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x,mCharacterBlood.transform.localPosition.y,mCharacterBlood.transform.localPosition.z);
		mCharacterBlood.SetActive(true);
		iTween.FadeTo(mCharacterBlood, 0f, 0.5f);
		yield return new WaitForSeconds(0.6f);
		mCharacterBlood.SetActive(false);
		mCharacterBlood.transform.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,1f);
	}
	
	/// <summary>
	/// Defers the game-over window by a minimal wait, so it opens on a later frame than the fatal
	/// hit.
	/// </summary>
	IEnumerator bloodAnimation()
	{
		yield return new WaitForSeconds(0.000001f);
		gameOverAnimation();
	}
	
	/// <summary>
	/// Opens the game-over window with this run's coins unless an object named gameOver_Ios already
	/// exists, which keeps repeated calls from stacking windows.
	/// </summary>
	public void gameOverAnimation()
	{						
		if(GameObject.Find("gameOver_Ios") == null)
		{
			GameObject gameOverLayout =  GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
			GameController.instance.PushWindow(gameOverLayout);
			gameOverLayout.GetComponent<gameOver>().txtCoins.text = animationCoins.ToString();
		}
	}

	public void setSecondChanceScreen()
	{
	}

	public void secondChanceResult(bool result)
	{
	}

	/// <summary>
	/// Continues after a second chance with health set to 2, whatever the base health, and the bar
	/// scaled to match. Example: base 4 gives 200/4, a half-height bar.
	/// </summary>
	void resetGamePlayAfterSecondChance()
	{	
		showHighScoreAnimation = true;
		allowTouch = true;
		reward.SetActive(false);
		iTween.Stop(reward);
		allowMoveFingoo = false;
		characterHealth = 2;
		reducePercent = ((characterHealth*100)/GamePlayController.instance.currenrCharacterHealth);
		reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x,(originalHealthBar.y)*(reducePercent/100));
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
		if(bloodBg != null)
		{
			bloodBg.SetActive(false);
			iTween.FadeTo(bloodBg,1f, 0.1f);
		}
	}
	/// <summary>
	/// Picks the damage sprite by levels lost, base health minus health. Above base health the
	/// level would be negative, so level 0 is used; if no sprite loads for the level, the level
	/// below is tried, and if that also fails the current sprite is kept. Example: base 4 and
	/// health -1 give level 5, then level 4. The parameter hides the field of the same name.
	/// </summary>
	void changeDamageCharacter(int characterHealth)
	{
		Sprite damageCharacter = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-"+ (GamePlayController.instance.currenrCharacterHealth-characterHealth));
		if(GamePlayController.instance.currenrCharacterHealth-characterHealth < 0)
		{
			damageCharacter = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
		}
		if(damageCharacter != null)
		{
			spriteRendererCharacter.sprite = damageCharacter;
		}
		else
		{
			damageCharacter = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-"+ (GamePlayController.instance.currenrCharacterHealth-characterHealth-1));
			if(damageCharacter != null)
			spriteRendererCharacter.sprite = damageCharacter;
		}
		damageCharacter = null;
	}
	
	/// <summary>
	/// Finishes the helmet break: after 0.8 s it removes the base's physics material and pushes the
	/// halves again; after 0.5 s more it hides them, destroys the base, and hides the helmet and
	/// its bar, found by the name HelmetProgressBar.
	/// </summary>
	IEnumerator deactivateHelmet()
	{
		yield return new WaitForSeconds(0.8f);
		baseObject.GetComponent<BoxCollider>().material = null;
		helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50,0,0));
		helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50,0,0));
		yield return new WaitForSeconds(0.5f);
		helmetLeftHalf.SetActive(false);
		helmetRightHalf.SetActive(false);
		Destroy(baseObject);
		mCharacter.transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("HelmetProgressBar").transform.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Resets score, successes, touch, reward and health for another try, like retryGame but
	/// keeping the thresholds, coin counts, ribbons and the character's position.
	/// </summary>
	public void restartGamePlay()
	{
		showHighScoreAnimation = true;
		score = 0;
		successCount = 0;
		allowTouch = true;
		reward.SetActive(false);
		iTween.Stop(reward);
		allowMoveFingoo = false;
		reduceHealth.dimensions = originalHealthBar;
		characterHealth = GamePlayController.instance.currenrCharacterHealth;
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
		txtAttempts.text = "0";
		txtScore.text = score.ToString();
		if(bloodBg != null)
		{
			bloodBg.SetActive(false);
            iTween.FadeTo(bloodBg,1f, 0.1f);
		}
	}

	/// <summary>
	/// Collects the pickup last placed by generateReward; coinsType decides what it gives.
	/// </summary>
	public void giveReward()
	{
		StartCoroutine("rewardGiven");
	}

	/// <summary>
	/// Counts the pickup, plays the coin sound and after 0.1 s applies it: a health pickup adds 2
	/// health, and a coin pickup adds 7 on every third collection, 10 on every fifth that is not a
	/// third, and 5 otherwise. Example: collections 1 to 6 give 5, 5, 7, 5, 10, 7. Health pickups
	/// also advance coinCollectCount.
	/// </summary>
	IEnumerator rewardGiven()
	{
		coinCollectCount++;
		int animationCoins_update = 0;
		if(GameController.instance.isSoundEnabled)
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGetCoins);
		yield return new WaitForSeconds(0.1f);

		if(coinsType == 4)
		{
			characterHealth += 2;
			// Health is not capped at base; above it, the bar is shown full.
			if(characterHealth <= GamePlayController.instance.currenrCharacterHealth)
			{
				reducePercent = ((characterHealth*100)/GamePlayController.instance.currenrCharacterHealth);
				reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x,(originalHealthBar.y)*(reducePercent/100));
				changeDamageCharacter(characterHealth);
			}
			else
			{
				reduceHealth.dimensions = originalHealthBar;
				changeDamageCharacter(characterHealth);
			}
		}
		else
		{
			if(coinCollectCount % 3 == 0)
			{
				animationCoins_update = 7;
			}
			else if(coinCollectCount % 5 == 0)
			{
				animationCoins_update = 10;
			}
			else{
				animationCoins_update = 5;
			}
		}
		
		reward.SetActive(false);
		// The amount goes to the global coin total and to this run's count; a health pickup adds
		// 0.
		GameController.Coins = GameController.Coins + animationCoins_update;
		animationCoins = animationCoins + animationCoins_update;
		txtCoins.text = animationCoins.ToString();

		GameController.instance.UpdateGameCurrencyFromConstans(0);
		
		// Both effects go off first so that only the one for this pickup is shown, re-enabled at
		// the pickup's position.
		heartHeal.SetActive(false);
		coinCollect.SetActive(false);
		
		if(coinsType == 4)
		{
			heartHeal.transform.position = new Vector3(reward.transform.position.x,reward.transform.position.y,heartHeal.transform.position.z);
			heartHeal.SetActive(true);
		}
		else
		{
			coinCollect.transform.position = new Vector3(reward.transform.position.x,reward.transform.position.y,coinCollect.transform.position.z);
			coinCollect.SetActive(true);
			
			// Coin pickups also show the amount popup 0.25 s later.
			yield return new WaitForSeconds(0.25f);
			showAmountAnimation(animationCoins_update);
		}
	}
	
	/// <summary>
	/// Shows the amount as text such as 5+ at the pickup's x and y -2.07, grows it to 1.5 over 0.25
	/// s, then endRewardAmountAnimation shrinks it and deactivateText hides it; if the text object
	/// is missing, it falls back to child 10 of this object.
	/// </summary>
	void showAmountAnimation(int coincount)
	{	
		rewardStars.SetActive(false);
		if(textRewardAnimation == null)
		{
			textRewardAnimation = transform.GetChild(10).gameObject;
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh>();
		}
			
		txtRewardAnimation.text = coincount+"+";
		textRewardAnimation.transform.localPosition = new Vector3(reward.transform.localPosition.x,-2.07f,textRewardAnimation.transform.localPosition.z);
		textRewardAnimation.SetActive(true);
		iTween.ScaleTo(textRewardAnimation,iTween.Hash("x",1.5f,"y",1.5f,"time",0.25f,"easeType",iTween.EaseType.linear, "onComplete","endRewardAmountAnimation", "oncompletetarget",gameObject));
	}
	
	void endRewardAmountAnimation()
	{
		iTween.ScaleTo(textRewardAnimation,iTween.Hash("x",0.5f,"y",0.5f,"time",0.25f,"easeType",iTween.EaseType.linear, "onComplete","deactivateText", "oncompletetarget",gameObject));
	}
	
	void deactivateText()
	{
		textRewardAnimation.SetActive(false);
	}
	
	/// <summary>
	/// When the app goes to the background during play, opens the pause window the same way the
	/// pause button does, unless the game is paused, touch is blocked, or a Pause or gameOver_Ios
	/// object exists.
	/// </summary>
	void OnApplicationPause(bool pause){
		
		if (pause && allowTouch && !GameController.instance.isGamePaused && GameObject.Find("Pause") == null && GameObject.Find("gameOver_Ios") == null && allowTouch) 
		{
			allowTouch = false;
			GameController.instance.isTouchAvailable = true;
			StartCoroutine("enableClick");
			
			GameController.instance.DisableTouchForDelay(1.5f,true);
			Invoke("showPauseDialog",0.5f);
		}	
	}
}
