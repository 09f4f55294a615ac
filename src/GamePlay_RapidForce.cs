/*
 * Runs one round of a blade-dodging mode. After a tap on the character, a 3-2-1-Go countdown
 * plays, and then two of three blades repeatedly drop onto a character that the player drags
 * sideways. The flow is chained through iTween onComplete callbacks, which name methods of this
 * component as strings: countdown, Go, fall, retract, then either the next fall or a get-ready
 * banner. Shared fields carry the state between these steps: countCountDown, successCount,
 * bladeYPosition, fingerCutDone and allowTouch. Other scripts report hits through
 * reduceCharacterHealth and pickups through giveReward, and those calls change health, coins and
 * the bars. Score and best score are updated after each retract.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class GamePlay_RapidForce : MonoBehaviour {	

	/// <summary>
	/// Awake sets this to the first instance. Any later copy destroys its own GameObject, so this
	/// field points at the running mode.
	/// </summary>
	public static GamePlay_RapidForce instance;
	public GameObject coinCollect,heartHeal,wieldingHelmet;
	public GameObject mountain1,mountain2,mountain3,mountain4,mountain5,mountain6;
	public GameObject highScoreRibbonFall,highScoreRibbonFall2,highScoreRibbonFall3;
	public AudioClip audioHighScore,audioThree,audioTwo,audioOne,audioGo,audioGetReady,audioBladeReverse,audioBladeFall,audioGetCoins;
	AudioClip audioFingooCut,audioFingooHappy,audioGameOver_1,audioGameOver_2,audioHelmetCollide;
	bool allowMoveFingoo;
	/// <summary>
	/// characterHealth is overwritten from GamePlayController in DisplayStart and retryGame.
	/// fingooSound cycles 1, 2, 3 and picks which laugh clip is loaded.
	/// </summary>
	int characterHealth=2,fingooSound=1;
	int coinsType,helmetHealth;

	[HideInInspector]
	public int score,bestScore,seconds=1,successCount,onceShown,coinCollectCount;
	[HideInInspector]
	public bool allowPauseScreen=true;
	/// <summary>
	/// World-space x limits used both for dragging and for placing rewards. A drag point outside
	/// the open interval is ignored, so the character stays where it was.
	/// </summary>
	float minPos=-2.25f,maxPos=2.25f;
	float countDownTime=0.5f;
	float dimensionY;
	float reducePercent;
	float playTime;
	float bladeYPosition;
	float animationCoins;
	/// <summary>
	/// Bounds in seconds for the random pause before Go. Min is not assigned in this class, so the
	/// pause falls between 0 and 3 seconds.
	/// </summary>
	float GoAnimRandomDelay_Min,GoAnimRandomDelay_Max=3f;
	/// <summary>
	/// checkAnimationStarted lets the next tap on the character start a countdown. fingerCutDone
	/// allows at most one hit per fall and is re-armed by bladeFallAnimation. fingerNotCut chooses
	/// the laugh on retract. allowBladeFall lets a retract chain into the next fall.
	/// </summary>
	bool checkAnimationStarted=true,onTriggerFlag=true,allowTouch=true,fingerNotCut=true,allowGetReady=true,fingerCutDone=true,allowBladeFall=false;
	bool highScoreRibbonFallFlag=true;
	int countCountDown;
	/// <summary>
	/// Tier thresholds for bladeSpeedFun. The integer Random.Range excludes its upper bound, so
	/// R_No1 is 2–3, R_No2 is 6–7, R_No3 is 10–12 and R_No4 is 15–16. They are drawn again on every
	/// retry.
	/// </summary>
	int R_No1;
	int R_No2;
	int R_No3;
	int R_No4;

	public bool isSuperStarMode ;
	public GameObject mCharacter,mCharacterBlood,blade1,blade2,blade3,reward,rewardStars,countDown,bloodBg,textRewardAnimation;

	public tk2dSlicedSprite reduceHealth ;
	tk2dSlicedSprite reduceHelmetHelath ;

	tk2dSprite mHelmet;
	GameObject blade_Fall_1,blade_Fall_2;
	GameObject baseObject,helmetLeftHalf,helmetRightHalf;
	float bladeSpeed=1;
	/// <summary>
	/// Default bar size, used only until DisplayStart copies the sprite's real dimensions.
	/// retryGame restores the bar to whichever value is stored then.
	/// </summary>
	Vector2 originalHealthBar = new Vector2 (21f, 140f);
	/// <summary>
	/// originalBladePosition is the resting y of the blades, bladeFallY is the y they drop to, and
	/// bladeStopDown is the floor that limits how far the resting y is lowered.
	/// </summary>
	public float originalBladePosition,bladeFallY,bladeStopDown;
	public EasyFontTextMesh txtScore,txtCoins;
	TextMesh txtRewardAnimation;
	Ray ray;
	RaycastHit hit;
	SpriteRenderer spriteRendererCountDown;
	SpriteRenderer spriteRendererReward;
	[HideInInspector]
	public SpriteRenderer spriteRendererCharacter;
	public Sprite[] sprites321Go;
	public Sprite SpriteCountGetReady;
	public SpriteRenderer img321Go;
	public Sprite spriteGold,spriteSilver,spriteRuby,spriteHealth;
	string helmetName;

	GameObject game;

	/// <summary>
	/// Also draws the tier thresholds before the first fall, because bladeSpeedFun reads them from
	/// the first fall onward.
	/// </summary>
	void Awake(){
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.RAPIDFORECE_MODE;
		R_No1 = Random.Range (2, 4);
		R_No2 = Random.Range (6, 8);
		R_No3 = Random.Range (10, 13);
		R_No4 = Random.Range (15, 17);
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
		}
	}
	void Start () {		
		
	
	highScoreRibbonFallFlag = true;
	highScoreRibbonFall.SetActive (false);
	highScoreRibbonFall2.SetActive (false);
	highScoreRibbonFall3.SetActive (false);
	// Resets the speed range to the first tier. These strings are parsed later by bladeSpeedFun.
	Constants.RapidBSpeedMin ="0.65";
	Constants.RapidBSpeedMax = "0.8";
		if(GameController.instance.isMusicEnabled){
			transform.GetComponent<AudioSource>().Play();
		}
		StartCoroutine (Animation());
	}

	/// <summary>
	/// Starts endless ping-pong bobbing on the six mountains, each 0.5 s after the previous one.
	/// The direction alternates up and down so they never move in step.
	/// </summary>
	IEnumerator Animation(){
		iTween.MoveBy (mountain1, iTween.Hash ("islocal", true,"y",0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong,"easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy (mountain2, iTween.Hash ("islocal", true,"y",-0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong,"easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy (mountain3, iTween.Hash ("islocal", true,"y",0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong,"easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy (mountain4, iTween.Hash ("islocal", true,"y",-0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong,"easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy (mountain5, iTween.Hash ("islocal", true,"y",0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong,"easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy (mountain6, iTween.Hash ("islocal", true,"y",-0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong,"easeType", iTween.EaseType.linear));
	}

	public void HideBlood(){
		bloodBg.SetActive(false);
	}

	/// <summary>
	/// A revive (Rescue): the round starts again as on retry, keeping the score reached.
	/// </summary>
	public void RescueGame(){
		// retryGame zeroes score and writes "0" to the label, so the score is saved first, then
		// restored and redrawn.
		int rescuedScore = score;
		retryGame();
		score = rescuedScore;
		txtScore.text = score.ToString();
	}

	/// <summary>
	/// Resets the round's state but starts nothing. A new countdown begins on the next tap of the
	/// character, because game over has already set checkAnimationStarted back to true.
	/// </summary>
	public void retryGame () {

		Constants.RapidBSpeedMin = "0.65";
		Constants.RapidBSpeedMax = "0.8";

		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive (false);
		highScoreRibbonFall2.SetActive (false);
		highScoreRibbonFall3.SetActive (false);
		R_No1 = Random.Range (2, 4);
		R_No2 = Random.Range (6, 8);
		R_No3 = Random.Range (10, 13);
		R_No4 = Random.Range (15, 17);
		allowTouch = true;
		score = 0;
		successCount = 0;
		animationCoins = 0;
		coinCollectCount = 0;
		reward.SetActive (false);
		txtScore.text = score.ToString();
		txtCoins.text = animationCoins.ToString ();
		iTween.Stop (reward);
		allowMoveFingoo = false;
		reduceHealth.dimensions = originalHealthBar;
		// Back to the base health only. The health-power bonus that DisplayStart adds is not
		// reapplied here.
		characterHealth = GamePlayController.instance.currenrCharacterHealth;
		// Suffix 0 is the undamaged sprite. changeDamageCharacter picks higher suffixes as health
		// is lost.
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
		blade1.transform.position = new Vector3 (blade1.transform.position.x, originalBladePosition, blade1.transform.position.z);
		blade2.transform.position = new Vector3 (blade2.transform.position.x, originalBladePosition, blade2.transform.position.z);
		blade3.transform.position = new Vector3 (blade3.transform.position.x, originalBladePosition, blade3.transform.position.z);
		// Undoes the fade on the blood overlay: full opacity is restored and a short FadeTo to 1
		// stops it staying transparent.
		if (bloodBg != null) {
			bloodBg.SetActive (false);
			bloodBg.GetComponent<Renderer>().material.color = new Color (1, 1, 1, 1);
			iTween.FadeTo (bloodBg, 1f, 0.1f);
		}
		// Centres the character horizontally and keeps its y and z.
		mCharacter.transform.localPosition = new Vector3 (0,mCharacter.transform.localPosition.y,mCharacter.transform.localPosition.z);
	}

	/// <summary>
	/// Every handler subscribed here is removed in OnDisable. Both must change together, or
	/// handlers will stay attached to a disabled component.
	/// </summary>
	void OnEnable() {	

		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		Gesture.onTouchUpE += touchUp;
		Gesture.onMouse1UpE += touchUp;
		Gesture.onDraggingE += onDraggingE;
		BannerController.onBannerLoadResponse += onBannerLoadResponse;
		s_fingerPutArea.OnTriggerEnterE += onTriggerEvent;
		GameController.instance.isGamePlay = true;
		// Guarded by game being null, so the character, banners, DisplayStart and the help window
		// are set up only once per component lifetime, even if it is enabled again.
		if (game == null) {
			game = (GameObject)Instantiate (Resources.Load ("Prefabs/Characters/00_character_0"));
			game.transform.parent = mCharacter.transform;
		
			// Renamed so that the touch raycasts, which look for "00_character" in the hit name,
			// recognise the character.
			game.gameObject.name = "00_character";
			game.transform.localPosition = new Vector3 (0,0.1f,0);

			// The vertical offset depends on the character index: 5 sits higher, 1 sits lowest,
			// and all others sit between.
			if (GamePlayController.instance.currentcharacter == 5) {
				game.transform.localPosition = new Vector3 (0,0.2f,0);
			}else if (GamePlayController.instance.currentcharacter == 1) {
				game.transform.localPosition = new Vector3 (0,0.1f,0);
			}else{
				game.transform.localPosition = new Vector3 (0,0.15f,0);
			}


			spriteRendererCharacter = game.transform.GetComponent<SpriteRenderer> ();
			spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
			// RemoveAds equal to 0 means ads are shown. The first available banner is used, FB
			// before MoPub, and the GameController banner is the fallback.
			if (GameController.RemoveAds == 0) {
				BannerController.instance.Start_Session (0);
				if(FBAdNetworkManager.instance.isBannerAvaiable){
					FBAdNetworkManager.instance.ShowBanner();
				}else if(MoPubAdManager.instance.isBannerAvaiable){
					MoPubAdManager.instance.ShowBanner();
				}else{
					GameController.instance.BannerAdShow (0.1f);
				}
			}
			// Started by name, so it can also be stopped by name.
			StartCoroutine ("DisplayStart");
			// The help window opens 0.35 s after enabling, on top of the play area.
			Invoke ("instructionShow", 0.35f);
		}
	}

	void instructionShow(){
		GameObject dialogInstruction = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help_RapidForce");
		GameController.instance.PushWindow(dialogInstruction);
	}

	IEnumerator DisplayStart() {// checking for gameController.cs script and awake func
		if (GameController.instance == null)
			yield return new WaitForSeconds(0.2f);
		yield return new WaitForSeconds (0.5f);
		// This read is replaced at once by the level data value for index 5. Int32.Parse throws if
		// that field is not numeric.
		bestScore = PlayerPrefs.GetInt ("RapidForceBestScore", 0);
		bestScore = System.Int32.Parse (GameDataManager.instance.getlevelDataField (5, "bestScore"));
		

		if (GameController.instance.isSoundEnabled) {
			audioGameOver_1 = Resources.Load<AudioClip>("Sounds/fcfinger_cut_scream");
			audioGameOver_2 = Resources.Load<AudioClip>("Sounds/soundfcfingercut");
		}
		// go is reused for two spawns: first the helmet, then its health bar.
		GameObject go = null;
		if(GameController.instance.isSoundEnabled && GamePlayController.instance.current_helmet_weapon > 0){
			audioHelmetCollide = Resources.Load<AudioClip>("Sounds/FSS-newmode-Collide-Helmet");
		}
		// Helmet 0 means no helmet: helmetHealth is 0, so every hit goes to the character. Cases
		// 1–4 parent a helmet to img-Character and a bar to GamePlayArea. The bar is renamed
		// HelmetProgressBar so that the FindChild path below and the Find in deactivateHelmet can
		// locate it.
		switch (GamePlayController.instance.current_helmet_weapon) {
		case 0:
			GamePlayController.instance.helmetHealth = 0;
			break;
		case 1:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField ("Weapon", GamePlayController.instance.current_helmet_weapon, "health");
			go = GameController.instance.SpawnPrefabFromResources ("Prefabs/Helmets/Bronze/BronzeHelmet");
			go.transform.parent = transform.FindChild("GamePlayArea/img-Character");

			// Only the bronze helmet shifts its height per character, mirroring the character
			// offsets in OnEnable. The other helmets use one fixed position.
			if (GamePlayController.instance.currentcharacter == 5)
			{
				go.transform.localPosition = new Vector3 (0.03f,0.72f,-0.3f);
			}else if (GamePlayController.instance.currentcharacter == 1) {
				go.transform.localPosition = new Vector3 (0.03f,0.62f,-0.3f);
			}else{
				go.transform.localPosition = new Vector3 (0.03f,0.67f,-0.3f);
			}

			go = GameController.instance.SpawnPrefabFromResources ("Prefabs/Helmets/Bronze/BronzeHelmetHealth");
			go.transform.parent = transform.FindChild ("GamePlayArea");
			go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y, -0.01f);
			go.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.FindChild ("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild ("GamePlayArea/img-Character").FindChild ("BronzeHelmet").gameObject.GetComponent<tk2dSprite>();
			// helmetName is the prefix for helmet sprite ids such as "Silver_2", so its
			// capitalisation must match the sprite collection.
			helmetName = "bronze";
			break;
		case 2:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField ("Weapon", GamePlayController.instance.current_helmet_weapon, "health");
			go = GameController.instance.SpawnPrefabFromResources ("Prefabs/Helmets/Silver/SilverHelmet");
			go.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			go.transform.localPosition = new Vector3 (0.03f,0.62f,-0.3f);
			go = GameController.instance.SpawnPrefabFromResources ("Prefabs/Helmets/Silver/SilverHelmetHealth");
			go.transform.parent = transform.FindChild ("GamePlayArea");
			go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y, -0.01f);
			go.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.FindChild ("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild ("GamePlayArea/img-Character").FindChild ("SilverHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Silver";
			break;
		case 3:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField ("Weapon", GamePlayController.instance.current_helmet_weapon, "health");
			go = GameController.instance.SpawnPrefabFromResources ("Prefabs/Helmets/Gold/GoldHelmet");
			go.transform.parent = transform.FindChild ("GamePlayArea/img-Character");
			go.transform.localPosition = new Vector3 (0.03f,0.62f,-0.3f);
			go = GameController.instance.SpawnPrefabFromResources ("Prefabs/Helmets/Gold/GoldHelmetHealth");
			go.transform.parent = transform.FindChild ("GamePlayArea");
			go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y, -0.01f);
			go.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.FindChild ("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild ("GamePlayArea/img-Character").FindChild ("GoldHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Gold";
			break;
		case 4:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField ("Weapon", GamePlayController.instance.current_helmet_weapon, "health");
			go = GameController.instance.SpawnPrefabFromResources ("Prefabs/Helmets/Iron/IronHelmet");
			go.transform.parent = transform.FindChild ("GamePlayArea/img-Character");
			go.transform.localPosition = new Vector3 (0.03f,0.62f,-0.3f);
			go = GameController.instance.SpawnPrefabFromResources ("Prefabs/Helmets/Iron/IronHelmetHealth");
			go.transform.parent = transform.FindChild ("GamePlayArea");
			go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y, -0.01f);
			go.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.FindChild ("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild ("GamePlayArea/img-Character").FindChild ("IronHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Iron";
			break;
		}

		// The real bar size is captured here and used as 100% by every later health calculation.
		originalHealthBar = reduceHealth.dimensions;
		spriteRendererReward = reward.GetComponent<SpriteRenderer> ();
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer> ();

		print ("Coins : "+GameController.Coins.ToString());
		txtCoins.text = "0";

		// dimensionY holds the full bar height as read at startup.
		dimensionY = reduceHealth.dimensions.y;
		bloodBg.SetActive(false);
		countDown.SetActive (false);
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer> ();
		rewardStars.SetActive (false);
		coinCollect.SetActive (false);
		heartHeal.SetActive (false);
		reward.SetActive (false);
		textRewardAnimation.SetActive(false);
		// The TextMesh is fetched lazily. showAmountAnimation repeats this check in case it runs
		// first.
		if (txtRewardAnimation == null) {
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh> ();
		}

		// The local helmetHealth counts down on hits. GamePlayController keeps the starting value,
		// which serves as 100% for the helmet bar.
		helmetHealth = GamePlayController.instance.helmetHealth;
		characterHealth = GamePlayController.instance.currenrCharacterHealth;

		// Health powers 1–4 each add that power's health value. 0 or any other value adds nothing.
		// For example, base 3 with a bonus of 2 gives 5, which is above the maximum, so the bar
		// stays full until health drops below 3.
		switch (GamePlayController.instance.current_health_power) {
		case 1:
			characterHealth = characterHealth + GameDataManager.instance.GetGameDataField ("Health", GamePlayController.instance.current_health_power, "health");
			break;
		case 2:
			characterHealth = characterHealth + GameDataManager.instance.GetGameDataField ("Health", GamePlayController.instance.current_health_power, "health");
			break;
		case 3:
			characterHealth = characterHealth + GameDataManager.instance.GetGameDataField ("Health", GamePlayController.instance.current_health_power, "health");
			break;
		case 4:
			characterHealth = characterHealth + GameDataManager.instance.GetGameDataField ("Health", GamePlayController.instance.current_health_power, "health");
			break;
		}

		mCharacterBlood.SetActive (false);		
	}

	void OnDisable(){
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		Gesture.onTouchUpE -= touchUp;
		Gesture.onMouse1UpE -= touchUp;
		Gesture.onDraggingE -= onDraggingE;
		s_fingerPutArea.OnTriggerEnterE -= onTriggerEvent;
		// Also closes the banner session that OnEnable opened.
		BannerController.instance.HideBanner ();
		BannerController.instance.Stop_Session ();
		BannerController.onBannerLoadResponse -= onBannerLoadResponse;
		GameController.instance.isGamePlay = false;
	}

	/// <summary>
	/// When a banner load is reported and ads are not removed, the current banners are removed and
	/// the first available network is shown: FB, then MoPub, then Amazon, else the GameController
	/// banner.
	/// </summary>
	void onBannerLoadResponse(){
		if (GameController.RemoveAds == 0) {
			GameController.instance.BannerAdRemove ();
			MoPubAdManager.instance.HideBanner();
			if(FBAdNetworkManager.instance.isBannerAvaiable){
				FBAdNetworkManager.instance.ShowBanner();
			}else if(MoPubAdManager.instance.isBannerAvaiable){
				MoPubAdManager.instance.ShowBanner();
			}else if(AmazonAdController.instance.isBannerAvaiable){
			    AmazonAdController.instance.ShowBanner();
			}else{
				GameController.instance.BannerAdShow (0.1f);
			}
		}
	}

	/// <summary>
	/// Only logs blades entering the finger area while onTriggerFlag is set. Damage arrives through
	/// reduceCharacterHealth instead.
	/// </summary>
	void onTriggerEvent(Collider2D collider){
		if (collider.transform.name.Contains ("img-Blade")) {
			if(onTriggerFlag){
				print("Trigger Detecteddddd : " + collider.transform.name);
			}
		}
	}

	/// <summary>
	/// Dragging works only after a touch-down on the character has set allowMoveFingoo, and only
	/// while touch is allowed and the game is not paused. Only x follows the finger.
	/// </summary>
	void onDraggingE(DragInfo dragInfo){
		if(allowMoveFingoo && allowTouch && !GameController.instance.isGamePaused){
			Vector3 positionInWorld = Camera.main.ScreenToWorldPoint (dragInfo.pos);
			if (positionInWorld.x > minPos && positionInWorld.x < maxPos) {
				mCharacter.transform.position = new Vector3 (positionInWorld.x, mCharacter.transform.position.y, mCharacter.transform.position.z);
			}
		}
	}

	/// <summary>
	/// The raycast uses the UI camera and reaches 10 units. A hit on the character starts play, and
	/// a hit on btn_pause opens the pause flow.
	/// </summary>
	void onTouchDownE(Vector2 pos) {
		ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D rayHitObject = Physics2D.Raycast(ray.origin, ray.direction, 10);
		if(rayHitObject.collider != null){
			if(rayHitObject.transform.name.Contains("00_character")){
				if (allowTouch && !GameController.instance.isGamePaused) {
					// Only the first tap of a round starts the countdown. Later taps just
					// re-enable dragging.
					if (checkAnimationStarted) {
						checkAnimationStarted = false;
						playTime = Random.Range (0.0f, 1.8f);
						startCountDown ();
					}
					allowMoveFingoo = true;
				}
			} else if (rayHitObject.collider.name == "btn_pause") {
				if(allowTouch && !GameController.instance.isGamePaused){
					// Touch is blocked at once and restored 0.5 s later by enableClick. The dialog
					// opens after the same delay, and the button gets its touch effect in between.
					allowTouch = false;
					GameController.instance.isTouchAvailable = true;
					StartCoroutine("enableClick");
					GameController.instance.DisableTouchForDelay (1.5f, true);
					GameController.instance.AddButtonTouchEffect(rayHitObject.transform);
					Invoke("showPauseDialog",0.5f);
				}
			}
			}
		}
	/// <summary>
	/// Skipped while the blood overlay is active, so a pause window cannot open over a game over in
	/// progress.
	/// </summary>
	void showPauseDialog(){
		if (!bloodBg.activeInHierarchy) {
			GameObject dialogPause = GameController.instance.SpawnUIWindowFromResources ("Prefabs/UI/Pause");
			GameController.instance.PushWindow (dialogPause);
		}
	}

	IEnumerator enableClick(){
		yield return new WaitForSeconds(0.5f);
		allowTouch=true;
	}
	/// <summary>
	/// Releasing over the character stops dragging. A release anywhere else leaves allowMoveFingoo
	/// set.
	/// </summary>
	void touchUp (Vector2 pos) {
		ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D rayHitObject = Physics2D.Raycast(ray.origin, ray.direction, 10);
		if (rayHitObject.collider != null) {
			if(rayHitObject.transform.name.Contains("00_character")){
				allowMoveFingoo=false;
			}
		}
	}

	/// <summary>
	/// A step machine driven by countCountDown. Steps 0, 1 and 2 show 3, 2 and 1. Each step's last
	/// scale tween calls endCountDown, which calls nextAnimation, which comes back here with the
	/// counter advanced. Step 3 hands over to goAnimation.
	/// </summary>
	void startCountDown(){
		bladeYPosition = originalBladePosition;
		countDown.transform.position = new Vector3(0,0,countDown.transform.position.z);
		// At step 3 the sprite stays hidden until goAnimation shows Go after its random pause.
		if(countCountDown!=3){
			countDown.GetComponent<Renderer>().material.color = new Color(1,1,1,1);
			countDown.SetActive(true);
		}
		if(countCountDown==0){
			// The round timer starts with the first digit, and seconds restarts at 1.
			seconds = 1;
			StartCoroutine ("Timer");
			if (GameController.instance.isSoundEnabled) {
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioThree);
			}
			countDown.transform.localPosition = new Vector3(0,0.57f,countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(1,1,countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown,iTween.Hash("x",0.5f,"y",0.5f,"time",0.3f,"easeType",iTween.EaseType.linear));
			// The sprite shrinks to 0.5 over 0.3 s, then grows to 2 while fading. The callback
			// fires when that growth finishes.
			iTween.ScaleTo(countDown,iTween.Hash("x",2f,"y",2f,"time",0.3f,"delay",0.3f,"easeType",iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo (countDown, iTween.Hash("alpha",0f,"time",0.3f,"delay",0.3f));
		}else if(countCountDown==1){
			if (GameController.instance.isSoundEnabled) {
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioTwo);
			}
			countDown.transform.localPosition = new Vector3(0,0.57f,countDown.transform.localPosition.z);
			countDown.GetComponent<Renderer>().material.color = new Color(1,1,1,0);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown,iTween.Hash("x",1f,"y",1f,"time",0.2f,"easeType",iTween.EaseType.linear));
			iTween.FadeTo (countDown, iTween.Hash("alpha",1f,"time",0.2f));
			iTween.ScaleTo(countDown,iTween.Hash("x",0.5f,"y",0.5f,"time",0.3f,"delay",0.2f,"easeType",iTween.EaseType.linear));
			iTween.ScaleTo(countDown,iTween.Hash("x",2f,"y",2f,"time",0.3f,"delay",0.5f,"easeType",iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo (countDown, iTween.Hash("alpha",0f,"time",0.3f,"delay",0.5f));
		}else if(countCountDown==2){
			if (GameController.instance.isSoundEnabled) {
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioOne);
			}
			countDown.transform.localPosition = new Vector3(0,0.57f,countDown.transform.localPosition.z);
			countDown.GetComponent<Renderer>().material.color = new Color(1,1,1,0);
			countDown.transform.localScale = new Vector3(0,0,countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown,iTween.Hash("x",1f,"y",1f,"time",0.2f,"easeType",iTween.EaseType.linear));
			iTween.FadeTo (countDown, iTween.Hash("alpha",1f,"time",0.2f));
			iTween.ScaleTo(countDown,iTween.Hash("x",2f,"y",2f,"time",0.3f,"delay",0.3f,"easeType",iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo (countDown, iTween.Hash("alpha",0f,"time",0.3f,"delay",0.3f));
		}else if(countCountDown==3){
			// After this step the counter becomes 4. startBladeFall puts it back to 0 for the next
			// round.
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			StartCoroutine("goAnimation");
		}
		countCountDown++;
	}

	IEnumerator goAnimation () {
		// The unpredictable wait before Go is what tests the player's reaction.
		float randomDelay = Random.Range (GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
		yield return new WaitForSeconds(randomDelay);
		countDown.SetActive(true);
		
		if (GameController.instance.isSoundEnabled) {
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGo);
		}
		countDown.transform.localPosition = new Vector3(0,0.57f,countDown.transform.localPosition.z);
		countDown.GetComponent<Renderer>().material.color = new Color(1,1,1,0);
		countDown.transform.localScale = new Vector3(2f,2f,countDown.transform.localScale.z);
		iTween.ScaleTo(countDown,iTween.Hash("x",1f,"y",1f,"time",0.1f,"easeType",iTween.EaseType.linear));
		iTween.FadeTo (countDown, iTween.Hash("alpha",1f,"time",0.1f));
		// Go grows in over 0.1 s, then shrinks for 0.15 s. When the shrink ends, startBladeFall
		// begins the falls.
		iTween.ScaleTo(countDown,iTween.Hash("x",0.5f,"y",0.5f,"time",0.15f,"delay",0.1f,"easeType",iTween.EaseType.linear ,"onComplete","startBladeFall","oncompletetarget",gameObject));
	}

	/// <summary>
	/// A second countdown path that drives img321Go through its Animator. It resets bladeYPosition
	/// the same way startCountDown does.
	/// </summary>
	IEnumerator Start321goAnimation(){
		bladeYPosition = originalBladePosition;
		yield return 0;
		iTween.Init (img321Go.gameObject);
		img321Go.gameObject.SetActive (true);
		StartCoroutine ("Animate321");
	}

	/// <summary>
	/// Each pass shows digit count, fires ScaleAnim, waits, then fires Stop. After the third digit
	/// it waits the same random pause as goAnimation, then shows sprite 3 (Go) before starting the
	/// falls.
	/// </summary>
	IEnumerator Animate321(){
		img321Go.GetComponent<Animator>().SetBool ("StopAll",false);
		img321Go.GetComponent<Animator>().ResetTrigger ("Stop");
		int count = 0;
		while (count < 3) {
			img321Go.sprite = sprites321Go[count];
			img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");
			yield return new WaitForSeconds(img321Go.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
			img321Go.GetComponent<Animator>().SetTrigger("Stop");
			if(count == 2){				
				float randomDelay = Random.Range (GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
				yield return new WaitForSeconds(randomDelay);
				img321Go.sprite = sprites321Go[count+1];
				img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");

				yield return new WaitForSeconds(0.2f);
				StartCoroutine("startBladeFall");
			}
			count++;
		}
	}

/// <summary>
/// Runs once per round, at the first fall. It resets the countdown counter and uses up the equipped
/// health and helmet powers: each is cleared in GamePlayController and PlayerPrefs so the next
/// round does not apply it again.
/// </summary>
void startBladeFall(){
		countDown.SetActive(false);
		bladeFallAnimation();
		allowBladeFall =true;
		countCountDown = 0;

		if (GamePlayController.instance.current_health_power != 0) {
			GameDataManager.instance.setPowerCount ("Health", GamePlayController.instance.current_health_power, 1, 0);
			GamePlayController.instance.current_health_power = 0;
			PlayerPrefs.SetInt ("current_health",0);
		}
		if (GamePlayController.instance.current_helmet_weapon != 0) {
			GameDataManager.instance.setPowerCount ("Weapon", GamePlayController.instance.current_helmet_weapon, 1, 0);
			GamePlayController.instance.current_helmet_weapon = 0;
			PlayerPrefs.SetInt ("current_helmet",0);
		}
	}

	/// <summary>
	/// Each fall re-arms hit detection, picks a speed for the current tier and drops two blades
	/// together.
	/// </summary>
	void bladeFallAnimation(){
		wieldingHelmet.SetActive (false);
		fingerCutDone = true;
		fingerNotCut = true;
		if (GameController.instance.isSoundEnabled) {
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioBladeFall);
		}
		bladeSpeedFun();
		// The integer range 1–3 selects which blade stays up: 1 stays up for case 1, 2 for case 2,
		// and 3 for case 3.
		int randomBlade = Random.Range(1,4);

		switch(randomBlade){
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

		// Only the first blade's tween calls back. This gives one retract per fall, and bladeSpeed
		// is its duration in seconds.
		iTween.MoveTo(blade_Fall_1,iTween.Hash("y",bladeFallY,"time",bladeSpeed,"easeType",iTween.EaseType.linear,"onComplete","bladeReverseAnimation","oncompletetarget",gameObject));
		iTween.MoveTo(blade_Fall_2,iTween.Hash("y",bladeFallY,"time",bladeSpeed,"easeType",iTween.EaseType.linear));
		// The count is raised before the parity test, so the first reward appears on the second
		// fall, then on the 4th, the 6th and so on. Odd falls hide any reward that is still
		// showing.
		successCount++;
		if (successCount % 2 == 0) {
			generateReward ();
		} else {
			reward.SetActive(false);
			iTween.Stop (reward);
		}
	}

	/// <summary>
	/// Grows the digit to about 3.4 × 3.1 while fading it over half of countDownTime (0.25 s), then
	/// moves to the next step.
	/// </summary>
	void endCountDown(){
		iTween.ScaleTo(countDown,iTween.Hash("x",3.36f,"y",3.06f,"time",countDownTime/2,"easeType",iTween.EaseType.linear,"onComplete","nextAnimation","oncompletetarget",gameObject));
		iTween.FadeTo (countDown, 0f, countDownTime/2);
	}

	/// <summary>
	/// The wait is 0.2 s between digits and only 0.01 s before step 3, which starts the Go pause.
	/// </summary>
	IEnumerator nextAnimation (){
		if(countCountDown == 3){
			yield return new WaitForSeconds (0.01f);
		}else{
			yield return new WaitForSeconds (0.2f);
		}
			startCountDown();
	}
	
	/// <summary>
	/// Called from outside on a hit. fingerCutDone limits damage to one per fall, and clearing
	/// fingerNotCut stops the laugh on this retract. Damage goes to the helmet while it has health,
	/// otherwise to the character.
	/// </summary>
	public void reduceCharacterHealth(bool allowSound){
		if (fingerCutDone) {
			fingerCutDone = false;
			fingerNotCut = false;
			if (helmetHealth == 0) {
				characterHealth--;
				// The cut sound is skipped on the fatal hit, where the game-over sounds play
				// instead.
				if (GameController.instance.isSoundEnabled && allowSound && characterHealth != 0) {
					if(audioFingooCut == null){
						audioFingooCut = Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-" + GamePlayController.instance.currentcharacter);
					}
					GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingooCut);
				}
				// Uses integer percent, so it rounds down. For example, health 1 of max 3 gives
				// 1*100/3 = 33, and a 140-high bar becomes 46.2. Health still above the maximum
				// because of a bonus leaves the bar untouched.
				if (characterHealth < GamePlayController.instance.currenrCharacterHealth) {
					reducePercent = characterHealth * 100 / GamePlayController.instance.currenrCharacterHealth;
					reduceHealth.dimensions = new Vector2 (reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent / 100));
				}

				// Game over: timer and input stop, and the blood overlay leads to the game-over
				// window. The resting y is reset, further falls are stopped, and the next tap is
				// armed to start a new countdown.
				if (characterHealth == 0) {
					if (GameController.instance.isSoundEnabled) {
						GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGameOver_1);
						GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGameOver_2);
					}
					reward.SetActive (false);
					StopCoroutine ("Timer");
					allowTouch = false;
					allowPauseScreen = false;
					StartCoroutine("bloodAnimation");
					bladeYPosition = originalBladePosition;
					allowBladeFall = false;
					checkAnimationStarted = true;
					allowMoveFingoo = false;
				} else {
					// The character survives: blood flashes and the sprite switches to the
					// matching damage level.
					StartCoroutine ("characterBloodAnimation");
					changeDamageCharacter (characterHealth);
				}
			} else {
				helmetHealth--;

				// The welding effect lines up with the character's current x.
				wieldingHelmet.transform.localPosition = new Vector3 (mCharacter.transform.localPosition.x, wieldingHelmet.transform.localPosition.y, wieldingHelmet.transform.localPosition.z);
				wieldingHelmet.SetActive (true);
				if (helmetHealth != 0) {
					// Helmet art exists for 1–3 remaining. Above that, the helmet keeps its
					// current sprite.
					if (helmetHealth < 4) {
						mHelmet.spriteId = mHelmet.GetSpriteIdByName (helmetName + "_" + helmetHealth);
					}
					// The bar is scaled against the starting helmet health, with 125 as the full
					// height. For example, 2 left of 4 gives 50%, so a height of 62.5.
					reducePercent = helmetHealth * 100 / GamePlayController.instance.helmetHealth;
					reduceHelmetHelath.dimensions = new Vector2 (reduceHelmetHelath.dimensions.x, 125 * (reducePercent / 100));
				} else {
					// At zero the bar height becomes 0 and the helmet breaks. Its sprite in child
					// 1 of mCharacter is hidden, the first two children of that object are
					// released as physics halves pushed apart, and a base object is spawned to
					// catch them.
					reduceHelmetHelath.dimensions = new Vector2 (reduceHelmetHelath.dimensions.x, helmetHealth);
					baseObject = (GameObject)Instantiate (Resources.Load ("Prefabs/Helmets/Base"));
					helmetLeftHalf = mCharacter.transform.GetChild (1).GetChild (0).gameObject;
					helmetRightHalf = mCharacter.transform.GetChild (1).GetChild (1).gameObject;
					baseObject.transform.position = new Vector3 (baseObject.transform.position.x, -4.06f, GameObject.Find ("img-Character").transform.GetChild (1).position.z);
					mCharacter.transform.GetChild (1).GetComponent<Renderer> ().enabled = false;
					helmetLeftHalf.SetActive (true);
					helmetRightHalf.SetActive (true);
					helmetLeftHalf.GetComponent<Rigidbody> ().useGravity = true;
					helmetRightHalf.GetComponent<Rigidbody> ().useGravity = true;
					helmetLeftHalf.GetComponent<Rigidbody> ().isKinematic = false;
					helmetRightHalf.GetComponent<Rigidbody> ().isKinematic = false;
					helmetLeftHalf.GetComponent<Rigidbody> ().AddForce (new Vector3 (-50, 0, 0));
					helmetRightHalf.GetComponent<Rigidbody> ().AddForce (new Vector3 (50, 0, 0));
					StartCoroutine ("deactivateHelmet");
				}
				if (GameController.instance.isSoundEnabled && allowSound) {
					GameController.instance.GetComponent<AudioSource> ().PlayOneShot (audioHelmetCollide);
				}
			}
			// The blades retract at once after a hit instead of waiting for the fall tween to
			// finish.
			bladeReverseAnimation_1 (allowSound);
			GamePlayController.instance.vibrate();
		}
	}

	/// <summary>
	/// After 0.8 s the base loses its physics material and the halves are pushed again. After
	/// another 0.5 s the halves, base, helmet and helmet bar are all removed from view.
	/// </summary>
	IEnumerator deactivateHelmet(){
		yield return new WaitForSeconds(0.8f);
		baseObject.GetComponent<BoxCollider> ().material = null;
		helmetLeftHalf.GetComponent<Rigidbody> ().AddForce (new Vector3 (-50, 0, 0));
		helmetRightHalf.GetComponent<Rigidbody> ().AddForce (new Vector3 (50, 0, 0));
		yield return new WaitForSeconds (0.5f);
		helmetLeftHalf.SetActive (false);
		helmetRightHalf.SetActive (false);
		Destroy (baseObject);
		mCharacter.transform.GetChild (1).gameObject.SetActive (false);
		GameObject.Find ("HelmetProgressBar").transform.gameObject.SetActive (false);
	}

	/// <summary>
	/// The blood sprite is placed at the character's x, fades out over 0.5 s, and then gets full
	/// alpha back so the next hit shows it at full strength.
	/// </summary>
	IEnumerator characterBloodAnimation(){

		mCharacterBlood.transform.localPosition = new Vector3 (mCharacter.transform.localPosition.x, mCharacterBlood.transform.localPosition.y, mCharacterBlood.transform.localPosition.z);

		mCharacterBlood.SetActive(true);
		iTween.FadeTo (mCharacterBlood, 0f, 0.5f);
		yield return new WaitForSeconds (0.6f);
		mCharacterBlood.SetActive(false);
		mCharacterBlood.GetComponent<Renderer> ().material.color = new Color (1, 1, 1, 1);

	}

	/// <summary>
	/// The overlay is shown one frame before the game-over window is spawned.
	/// </summary>
	IEnumerator bloodAnimation(){
		bloodBg.SetActive(true);
		yield return new WaitForSeconds (0.000001f);
		allowTouch = false;
		gameOverAnimation ();
	}

	public void gameOverAnimation(){
		// No second game-over window is spawned if one named gameOver_Ios already exists.
		if (GameObject.Find ("gameOver_Ios") == null) {
			GameObject soloGamePage = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
			GameController.instance.PushWindow(soloGamePage);
			// The window shows the coins earned this round, not the player's total coins.
			soloGamePage.GetComponent<gameOver>().txtCoins.text = animationCoins.ToString();
		}
	}

	/// <summary>
	/// The hit-path version of bladeReverseAnimation, which is called from reduceCharacterHealth.
	/// It differs only in that sounds also need allowSound, so both methods must be changed
	/// together.
	/// </summary>
	void bladeReverseAnimation_1(bool allowSound){

		if (GameController.instance.isSoundEnabled && allowSound) {
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioBladeReverse);
		}
		// Every third fall, the resting height drops by 0.1 as long as it has not gone below
		// bladeStopDown. Then the get-ready banner leads into the next fall, unless the character
		// is dead.
		if(successCount % 3 == 0 && successCount != 0){
			if(bladeYPosition >= bladeStopDown){
				bladeYPosition-=0.1f;
			}
			if(characterHealth > 0 && allowGetReady){
				iTween.MoveTo(blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear,"onComplete","getReadyAnimation","oncompletetarget",gameObject));
				iTween.MoveTo(blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
			}else{
				allowGetReady = true;
				iTween.MoveTo(blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
				iTween.MoveTo(blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
			}
		}else if(allowBladeFall){
			iTween.MoveTo(blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear,"onComplete","beforeBladefall","oncompletetarget",gameObject));
			iTween.MoveTo(blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
		}else{
			iTween.MoveTo(blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
			iTween.MoveTo(blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
		}

		// Points are only given while the character is still alive after this fall.
		if(characterHealth>0){
			StartCoroutine ("scoreUpdate");
		}
		// Only a fall that caused no damage gets a laugh. The clip index cycles 1, 2, 3, 1, and so
		// on.
		if(fingerNotCut){
			if (GameController.instance.isSoundEnabled && allowSound) {
				audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh"+fingooSound);
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingooHappy);
			}
			fingooSound++;
			if(fingooSound>3){
				fingooSound = 1;
			}
		}
	}

	/// <summary>
	/// The callback at the end of a fall tween, so it is the path taken when no hit was reported.
	/// Its steps match bladeReverseAnimation_1.
	/// </summary>
	void bladeReverseAnimation (){
				
		if (GameController.instance.isSoundEnabled) {
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioBladeReverse);
		}
		if(successCount % 3 == 0 && successCount != 0){
			if(bladeYPosition >= bladeStopDown){
				bladeYPosition-=0.1f;
			}
			if(characterHealth > 0 && allowGetReady){
				iTween.MoveTo(blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear,"onComplete","getReadyAnimation","oncompletetarget",gameObject));
				iTween.MoveTo(blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
			}else{
				allowGetReady = true;
				iTween.MoveTo(blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
				iTween.MoveTo(blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
			}
		}else if(allowBladeFall){
			iTween.MoveTo(blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear,"onComplete","beforeBladefall","oncompletetarget",gameObject));
			iTween.MoveTo(blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
		}else{
			iTween.MoveTo(blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
			iTween.MoveTo(blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear));
		}
		
		if(characterHealth>0){
			StartCoroutine ("scoreUpdate");
		}
		if(fingerNotCut){
			if (GameController.instance.isSoundEnabled) {
				audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh"+fingooSound);
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingooHappy);
			}
			fingooSound++;
			if(fingooSound>3){
				fingooSound = 1;
			}
		}
	}

	/// <summary>
	/// Each threshold includes its own value. For example, with R_No1 = 3, falls 1–3 use the first
	/// tier and fall 4 moves to the next. Super star mode draws a faster duration directly, while
	/// normal mode only stores the range here.
	/// </summary>
	void bladeSpeedFun(){
		if(successCount<= R_No1){
			if(isSuperStarMode){
				bladeSpeed = Random.Range (0.5f, 0.6f);
			}else{
				Constants.RapidBSpeedMin = "0.65";
				Constants.RapidBSpeedMax = "0.8";
			}
		}else if(successCount <= R_No2){
			if(isSuperStarMode){
				bladeSpeed = Random.Range (0.3f, 0.5f);
			}else{
				Constants.RapidBSpeedMin = "0.55";
				Constants.RapidBSpeedMax = "0.75";
			}
		}else if(successCount <= R_No3){
			if(isSuperStarMode){
				bladeSpeed = Random.Range (0.15f, 0.25f);
			}else{
				Constants.RapidBSpeedMin = "0.50";
				Constants.RapidBSpeedMax = "0.65";
			}
		}else if(successCount <= R_No4){
			if(isSuperStarMode){
				bladeSpeed = Random.Range (0.15f, 0.25f);
			}else{
				Constants.RapidBSpeedMin = "0.40";
				Constants.RapidBSpeedMax = "0.55";
			}
		}else{
			if(isSuperStarMode){
				bladeSpeed = Random.Range (0.05f, 0.15f);
			}else{
				Constants.RapidBSpeedMin = "0.35";
				Constants.RapidBSpeedMax = "0.50";
			}
		}
		// Outside super star mode, the blade fall time is drawn from the Constants range left by
		// the tier above. bladeSpeed is a tween duration in seconds, so a smaller value
		// means a faster fall. For example, successCount 5 with R_No2 = 7 lands in the second
		// tier, giving a time between 0.55 and 0.75.
		if(!isSuperStarMode)
			bladeSpeed = Random.Range (float.Parse(Constants.RapidBSpeedMin, CultureInfo.InvariantCulture), float.Parse(Constants.RapidBSpeedMax, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// On every 12th fall, a heart replaces a coin while health is below its maximum. Otherwise
	/// types 1–3 are coins, and all three currently use the gold sprite.
	/// </summary>
	void generateReward(){		
		if(successCount % 12 == 0 && characterHealth < GamePlayController.instance.currenrCharacterHealth){
			coinsType = 4;
			spriteRendererReward.sprite = spriteHealth;
		}else{
			coinsType = Random.Range(1,4);
			switch (coinsType) {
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
		float xpos = 0.0f;
		xpos = Random.Range (minPos, maxPos);
		// Keeps the reward at least about 1 unit from the character. For example, with the
		// character at x = 2.0 and a draw of 1.5, the reward moves to 3.5, which is past 2.25, so
		// it goes to 0.5 instead.
		if (Mathf.Abs (mCharacter.transform.position.x - xpos) < 1f) {
			xpos = mCharacter.transform.position.x + 1.5f;
			if (maxPos < xpos) {
				xpos = mCharacter.transform.position.x - 1.5f;
			}
		}
		reward.transform.position = new Vector3 (xpos,reward.gameObject.transform.position.y,reward.gameObject.transform.position.z);
		reward.SetActive(true);
		iTween.Stop(reward);
		iTween.RotateTo(reward,iTween.Hash("z",30,"time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.pingPong));
		// An uncollected reward vanishes after 1 s.
		StartCoroutine("rewardEnd");
	}

	IEnumerator rewardEnd(){
		yield return new WaitForSeconds (1f);
		reward.SetActive(false);
		iTween.Stop(reward);
	}

	IEnumerator scoreUpdate(){//RunTime Score Update
		yield return new WaitForSeconds(0.2f);
		// Checked again after the 0.2 s wait, so a fatal hit in that window awards nothing.
		if(characterHealth > 0){
			int totalScore = score + GamePlayController.instance.calculateScore(bladeSpeed);
			// Each 0.1 s tick adds a growing step: 0, then v, 2v and so on, where v is total/30
			// but at least 1. For example, 0 to 60 gives v = 2, so score goes 0, 2, 6, 12, 20, 30,
			// 42, 56, then passes 60, ends the loop, and is set to exactly 60.
			int incrementalValue = System.Math.Max(totalScore / 30, 1);
			// The stored best is compared with the score about to be reached. The ribbon falls
			// once per round, and only when an earlier best exists. A first-ever score just clears
			// the flag, so no ribbon falls.
			if (PlayerPrefs.GetInt ("RapidForceBestScore", 0) < totalScore) {
				if (highScoreRibbonFallFlag && bestScore != 0) {
					if (GameController.instance.isSoundEnabled) {
						GameController.instance.GetComponent<AudioSource> ().PlayOneShot (audioHighScore);
					}
					highScoreRibbonFallFlag = false;
					highScoreRibbonFall.SetActive (true);
					highScoreRibbonFall2.SetActive (true);
					highScoreRibbonFall3.SetActive (true);
				} else if (bestScore == 0) {
					highScoreRibbonFallFlag = false;
				}
				bestScore = totalScore;
				PlayerPrefs.SetInt ("RapidForceBestScore", bestScore);
				GameDataManager.instance.setlevelDataField ("bestScore", 5, bestScore);
			}
			int incrementalCount = 0;
			while (score < totalScore) {
				score += incrementalCount;
				txtScore.text = score.ToString ();
				yield return new WaitForSeconds (0.1f);
				incrementalCount+=incrementalValue;
			}
			score = totalScore;
			txtScore.text = score.ToString ();

				
		}
	}
	
	/// <summary>
	/// survival_dealy comes from GamePlayController and is the pause between consecutive falls.
	/// </summary>
	IEnumerator beforeBladefall(){
		yield return new WaitForSeconds(GamePlayController.instance.survival_dealy);
		bladeFallAnimation ();
	}

	/// <summary>
	/// The get-ready banner starts at local x 7 and slides to the centre over 0.25 s.
	/// </summary>
	void getReadyAnimation(){
		spriteRendererCountDown.sprite = SpriteCountGetReady;
		countDown.SetActive(true);
		countDown.transform.localPosition = new Vector3(7,countDown.transform.localPosition.y,countDown.transform.localPosition.z);
		countDown.transform.localScale = new Vector3(1,1,countDown.transform.localScale.z);
		iTween.MoveBy(countDown,iTween.Hash("x",-7f,"time",0.25f,"easeType",iTween.EaseType.linear ,"onComplete","getReadyEndAnimation","oncompletetarget",gameObject));
	}

	void getReadyEndAnimation(){
		if(GameController.instance.isSoundEnabled){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGetReady);
		}
		// Holds for 0.25 s, slides off to x −7, and then starts the next fall.
		iTween.MoveBy(countDown,iTween.Hash("x",-7f,"time",0.25f,"easeType",iTween.EaseType.linear ,"delay",0.25f,"onComplete","bladeFallAnimation","oncompletetarget",gameObject));
	}

	/// <summary>
	/// Runs until game over stops it by name. Each pass adds one second.
	/// </summary>
	IEnumerator Timer(){
		while(true){
			yield return new WaitForSeconds (1);
			seconds ++;
		}
	}

	/// <summary>
	/// Called from outside when the reward is touched. The amount is decided by the coinsType set
	/// in generateReward.
	/// </summary>
	public void giveReward(){
		StartCoroutine("rewardGiven");
	}
	IEnumerator rewardGiven(){
		coinCollectCount++;
		int animationCoins_update=0;
		if(GameController.instance.isSoundEnabled){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGetCoins);
		}
		yield return new WaitForSeconds (0.1f);

		// A heart adds 2 health. Up to the maximum, the bar scales as in reduceCharacterHealth;
		// above it, the bar stays full. Either way the damage sprite is updated.
		if(coinsType == 4){
			characterHealth+=2;
			if(characterHealth <= GamePlayController.instance.currenrCharacterHealth){
				reducePercent = characterHealth * 100 / GamePlayController.instance.currenrCharacterHealth;
				reduceHealth.dimensions = new Vector2 (reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent / 100));
				changeDamageCharacter(characterHealth);
			}else{
				reduceHealth.dimensions = originalHealthBar;
				changeDamageCharacter(characterHealth);
			}
		}else {
			// Uses the pickup count: multiples of 3 give 7 coins, other multiples of 5 give 10,
			// and the rest give 5. So pickup 15 gives 7, and a heart adds 0 coins.
			if(coinCollectCount % 3 == 0){
				animationCoins_update=7;
			}else if(coinCollectCount % 5 == 0){
				animationCoins_update=10;
			}else{
				animationCoins_update=5;
			}
		}
		reward.SetActive(false);
		// Coins is the lasting total, while animationCoins counts only this round and appears on
		// the label and the game-over window.
		GameController.Coins += animationCoins_update;
		animationCoins += animationCoins_update;
		txtCoins.text = animationCoins.ToString();
		GameController.instance.UpdateGameCurrencyFromConstans (0);
		heartHeal.SetActive(false);
		coinCollect.SetActive(false);
		// The heart or coin burst appears where the reward was. For coins, the "+amount" pop
		// follows after 0.25 s.
		if(coinsType == 4){
			heartHeal.transform.position = new Vector3(reward.transform.position.x,reward.transform.position.y,heartHeal.transform.position.z);
			heartHeal.SetActive(true);
		}else{
			coinCollect.transform.position = new Vector3(reward.transform.position.x,reward.transform.position.y,coinCollect.transform.position.z);
			coinCollect.SetActive(true);
			yield return new WaitForSeconds(0.25f);
			showAmountAnimation(animationCoins_update);
		}
	}

	/// <summary>
	/// The text appears at the reward's x on a fixed line, grows to 1.5, shrinks to 0.5 and is then
	/// hidden.
	/// </summary>
	void showAmountAnimation(int coincount){
		if (txtRewardAnimation == null) {
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh> ();
		}
		txtRewardAnimation.text = coincount + "+";
		textRewardAnimation.transform.localPosition = new Vector3 (reward.transform.localPosition.x, -2.07f, textRewardAnimation.transform.localPosition.z);
		textRewardAnimation.SetActive (true);
		iTween.ScaleTo(textRewardAnimation,iTween.Hash("x",1.5f,"y",1.5f,"time",0.25f,"easeType",iTween.EaseType.linear ,"onComplete","endRewardAmountAnimation","oncompletetarget",gameObject));
	}

	void endRewardAmountAnimation(){
		iTween.ScaleTo(textRewardAnimation,iTween.Hash("x",0.5f,"y",0.5f,"time",0.25f,"easeType",iTween.EaseType.linear ,"onComplete","deactivateText","oncompletetarget",gameObject));
	}

	void deactivateText(){
		textRewardAnimation.SetActive (false);
	}

	/// <summary>
	/// The sprite suffix is health lost, meaning max minus current health. Bonus health above the
	/// maximum gives a negative value, which falls back to suffix 0. A sprite that is missing
	/// leaves the current one in place.
	/// </summary>
	void changeDamageCharacter(int characterHealth){
			
			Sprite spriteTemp= Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-"+(GamePlayController.instance.currenrCharacterHealth-characterHealth));
			if(GamePlayController.instance.currenrCharacterHealth-characterHealth < 0){
				spriteTemp = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-"+0);
			}
			if(spriteTemp != null){
				spriteRendererCharacter.sprite = spriteTemp;
			}
		spriteTemp = null;
	}

	/// <summary>
	/// Called when play resumes so that touch input works again after a pause.
	/// </summary>
	public void resumeGamePlay(){
		allowTouch = true;
	}

	/// <summary>
	/// When the app goes to the background during play, it runs the same flow as the pause button,
	/// but only if neither a Pause nor a gameOver_Ios window already exists.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (pause) {
			if (allowTouch && !GameController.instance.isGamePaused) {
				if(GameObject.Find ("Pause") == null && GameObject.Find ("gameOver_Ios") == null){
					if(allowTouch){
						allowTouch = false;
						GameController.instance.isTouchAvailable = true;
						StartCoroutine ("enableClick");
						GameController.instance.DisableTouchForDelay (1.5f, true);
						Invoke("showPauseDialog",0.5f);
					}
				}
			}
		}
	}
}
