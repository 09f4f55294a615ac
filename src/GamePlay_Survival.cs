/*
 * Runs one survival round as a singleton MonoBehaviour: the player drags a character sideways
 * while one of three blades drops, and the drop time shortens as successCount climbs. Control
 * passes along a chain of iTween completion callbacks and coroutines. A first touch on the
 * character starts a 3-2-1 countdown, then Go, then startBladeFall; each fall ends in a reverse
 * animation that queues the next fall, or a get-ready banner before it. A hit arrives through the
 * public reduceCharacterHealth, which spends helmet points before health and ends the round at
 * zero health. Every second fall offers a pickup collected through giveReward, and retryGame and
 * RescueGame reset the shared private round state.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using System;

public class GamePlay_Survival : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to wake; any later copy destroys its own GameObject, so other
	/// scripts reach the live round through this field.
	/// </summary>
	public static GamePlay_Survival instance;

	/// <summary>
	/// checkAnimationStarted lets only the first touch of a round start the countdown;
	/// allowMoveFingoo is on between a touch on the character and its release; allowBladeFall keeps
	/// the fall loop going until death; fingerCutDone lets reduceCharacterHealth act once per fall,
	/// since bladeFallAnimation sets it back to true.
	/// </summary>
	bool checkAnimationStarted=true,onTriggerFlag=true,allowMoveFingoo,allowBladeFall,fingerNotCut=true,allowTouch,allowGetReady=true,fingerCutDone=true;
	/// <summary>
	/// characterHealth gets the base health plus any health-power bonus in DisplayStart.
	/// fingooSound cycles 1 to 3 to pick the laugh clip. coinsType 1 to 3 marks a coin pickup and 4
	/// a heart.
	/// </summary>
	int characterHealth=2,characterTotalHealth=2,fingooSound=1,coinsType;
	/// <summary>
	/// countCountDown indexes the countdown step from 0 to 3 and is set back to 0 when the blade
	/// starts falling. animationCoins is the round's coin tally, shown in txtCoins and passed to
	/// the game-over window.
	/// </summary>
	int helmetHealth,animationCoins,countCountDown;

	public GameObject coinCollect,heartHeal,wieldingHelmet;
	public GameObject mountain1,mountain2,mountain3,mountain4,mountain5,mountain6;
	public GameObject highScoreRibbonFall, highScoreRibbonFall2, highScoreRibbonFall3;
	public AudioClip audioHighScore, audioThree, audioTwo, audioOne,audioGo,audioGetReady,audioBladeReverse,audioBladeFall,audioGetCoins;
	[HideInInspector]
	public int score,bestScore,successCount,onceShown,coinCollectCount,seconds=1;
	/// <summary>
	/// minPos and maxPos bound both the drag range and where pickups appear. reducePercent holds a
	/// whole-number percentage because it is always filled from integer division.
	/// </summary>
	float dimensionY,reducePercent,minPos=-2.25f,maxPos=2.25f,countDownTime=0.5f,playTime;
	public float originalBladePosition, bladeFallY, bladeStopDown;
	/// <summary>
	/// bladeSpeed is the length in seconds of a fall tween, so smaller means faster.
	/// GoAnimRandomDelay_Min keeps its default of 0, so the pause before Go lies between 0 and 3
	/// seconds.
	/// </summary>
	float bladeSpeed=1, bladeYPosition,GoAnimRandomDelay_Min, GoAnimRandomDelay_Max=3f;
	GameObject blade,game,baseObject,helmetLeftHalf,helmetRightHalf;
	public bool isSuperStarMode;

	public GameObject mCharacter;
	public GameObject mCharacterBlood;
	public GameObject blade1,blade2,blade3,reward,rewardStars;
	public GameObject countDown,bloodBg,textRewardAnimation;
	public tk2dSlicedSprite reduceHealth;
	tk2dSlicedSprite reduceHelmetHelath;
	tk2dSprite mHelmet;

	public EasyFontTextMesh txtScore, txtCoins;
	TextMesh txtRewardAnimation;
	Ray ray;
	RaycastHit hit;
	SpriteRenderer spriteRendererCountDown, spriteRendererReward;
	[HideInInspector]
	public SpriteRenderer spriteRendererCharacter;
	public Sprite[] sprites321Go;public Sprite SpriteCountGetReady;
	public SpriteRenderer img321Go;
	public Sprite  spriteGold, spriteSilver, spriteRuby, spriteHealth;
	bool highScoreRibbonFallFlag = true;

	/// <summary>
	/// Full-size health bar dimensions; DisplayStart replaces this default with the sprite's real
	/// size, and retryGame restores the bar from it. reduceHelmetHelathY is the full height of the
	/// helmet bar.
	/// </summary>
	Vector2 originalHealthBar=new Vector2(21,140); float reduceHelmetHelathY=125;
	/// <summary>
	/// Upper successCount bounds of the five speed tiers, drawn in Awake and again in retryGame.
	/// totalScore is the target that the shown score counts up to.
	/// </summary>
	int R_No1,R_No2,R_No3,R_No4,R_No5,totalScore;
	string helmetName;
	AudioClip audioFingooCut,audioFingooHappy,audioGameOver_1,audioGameOver_2,audioHelmetCollide;
	[HideInInspector]
	public bool allowPauseScreen=true;

	void Awake () {
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.SURVIVAL_MODE;
		// Integer Random.Range excludes its maximum, so R_No1 is always 2, R_No2 is 5 or 6, R_No3
		// is 9 or 10, R_No4 is 12 or 13, and R_No5 is 15 to 17.
		R_No1 = UnityEngine.Random.Range(2, 3);
		R_No2 = UnityEngine.Random.Range(5, 7);
		R_No3 = UnityEngine.Random.Range(9, 11);
		R_No4=UnityEngine.Random.Range(12, 14);
		R_No5=UnityEngine.Random.Range(15, 18);
		if(instance==null){
			instance=this;
		}else{
			Destroy(this.gameObject);
		}
	}
	
	void Start () {
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
		
		// The speed bounds are stored as strings and parsed with the invariant culture in
		// bladeSpeedFun, so they must keep a dot as the decimal separator.
		Constants.SurvivalBSpeedMin = "0.6";
		Constants.SurvivalBSpeedMax = "0.75";
		
		if(GameController.instance.isMusicEnabled){
			transform.GetComponent<AudioSource>().Play();
		}
		StartCoroutine("enableClick");
	}

	/// <summary>
	/// Starts endless ping-pong bobbing on the six mountains, each 0.5 seconds after the previous
	/// one. The direction alternates up and down by 0.07 units, so neighbours move out of phase.
	/// </summary>
	IEnumerator Animation(){
		iTween.MoveBy(mountain1, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);

		iTween.MoveBy(mountain2, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		
		iTween.MoveBy(mountain3, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		
		iTween.MoveBy(mountain4, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain5, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain6, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.linear));
	}

	/// <summary>
	/// Turns off the full-screen blood overlay; showPauseDialog refuses to open while this overlay
	/// is active.
	/// </summary>
	public void HideBlood(){
		bloodBg.SetActive(false);
	}

	/// <summary>
	/// A revive (Rescue): the round starts again as on retry, keeping the score reached.
	/// </summary>
	public void RescueGame(){
		// retryGame zeroes the score, so it is saved first and then written back together with its
		// label.
		int rescuedScore = score;
		retryGame();
		score = rescuedScore;
		txtScore.text = score.ToString();
	}

	/// <summary>
	/// Resets a round's speed range, ribbons, tier bounds, counters, pickup, health bar, character
	/// sprite, blade heights, blood overlay and character x. Health is set to the base value from
	/// GamePlayController, without the health-power bonus that DisplayStart adds. The countdown
	/// restarts on the next touch because death left checkAnimationStarted true.
	/// </summary>
	public void retryGame(){
		Constants.SurvivalBSpeedMin = "0.6";
		Constants.SurvivalBSpeedMax = "0.75";

		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);

		R_No1 = UnityEngine.Random.Range(2, 3);
		R_No2 = UnityEngine.Random.Range(5, 7);
		R_No3 = UnityEngine.Random.Range(9, 11);
		R_No4=UnityEngine.Random.Range(12, 14);
		R_No5=UnityEngine.Random.Range(15, 18);

		allowTouch=true;
		score=0; coinCollectCount=0; successCount=0;animationCoins=0;
		reward.SetActive(false);
		txtScore.text=score.ToString();
		txtCoins.text=animationCoins.ToString();

		iTween.Stop(reward);
		allowMoveFingoo=false;
		reduceHealth.dimensions = originalHealthBar;
		characterHealth=GamePlayController.instance.currenrCharacterHealth;
		// Sprite suffix 0 is the undamaged look, matching changeDamageCharacter's naming, where
		// the suffix counts health lost.
		spriteRendererCharacter.sprite=Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");

		// Each blade goes back to its start height; bladeYPosition is reset to the same value when
		// the next countdown begins.
		blade1.transform.position=new Vector3(blade1.transform.position.x, originalBladePosition, blade1.transform.position.z);
		blade2.transform.position=new Vector3(blade2.transform.position.x, originalBladePosition, blade2.transform.position.z);
		blade3.transform.position=new Vector3(blade3.transform.position.x, originalBladePosition, blade3.transform.position.z);

		// The overlay is reset to opaque white and faded to full alpha, so a later bloodAnimation
		// shows it at full strength.
		if(bloodBg!=null){
			bloodBg.SetActive(false);
			bloodBg.transform.GetComponent<Renderer>().material.color=new Color(1,1,1,1);
			iTween.FadeTo(bloodBg,1,0.1f);
		}
		// Only x is reset, which puts the character back at the centre of the drag range.
		mCharacter.transform.localPosition=new Vector3(0,mCharacter.transform.localPosition.y,mCharacter.transform.localPosition.z);
	}

	#region Call Back Methods
	/// <summary>
	/// Every handler added here is removed in OnDisable. The Gesture and trigger events are reached
	/// through their types, so without that removal they would keep calling a disabled component
	/// and would be attached twice after a re-enable.
	/// </summary>
	void OnEnable(){
		Gesture.onTouchDownE			+= onTouchDownE;
		Gesture.onMouse1DownE			+= onTouchDownE;
		Gesture.onTouchUpE 				+= touchUp;
		Gesture.onMouse1UpE 			+= touchUp;
		Gesture.onDraggingE				+= onDraggingE;
		BannerController.onBannerLoadResponse += onBannerLoadResponse;
		s_fingerPutArea.OnTriggerEnterE += onTriggerEvent;
		GameController.instance.isGamePlay = true;

		// game is null only on the first enable, so the character, ads, DisplayStart and the help
		// window are set up once per component, not on each re-enable.
		if(game==null){
			game=Instantiate(Resources.Load("Prefabs/Characters/00_character_0") as GameObject);
			game.transform.parent=mCharacter.transform;
			game.transform.name="00_character";
			// Characters 5 and 1 sit higher and lower than the default 0.15 offset. The helmet
			// placement in DisplayStart uses the same split for the bronze helmet.
			if(GamePlayController.instance.currentcharacter == 5){
				game.transform.localPosition = new Vector3(0,0.2f,0);
			}else if(GamePlayController.instance.currentcharacter == 1){
				game.transform.localPosition = new Vector3(0,0.1f,0);
			}
			else{
				game.transform.localPosition = new Vector3(0,0.15f,0);
			}
			

			spriteRendererCharacter = game.transform.GetComponent<SpriteRenderer>();
			spriteRendererCharacter.sprite=Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");

			// With ads not removed, banner sources are tried in order: FBAdNetworkManager, then
			// MoPubAdManager, then GameController's own BannerAdShow.
			if(GameController.RemoveAds==0){
				BannerController.instance.Start_Session(0);
				if(FBAdNetworkManager.instance.isBannerAvaiable){
					FBAdNetworkManager.instance.ShowBanner();
				}else if(MoPubAdManager.instance.isBannerAvaiable){
					MoPubAdManager.instance.ShowBanner();
				}else{
					GameController.instance.BannerAdShow(0.1f);
				}
			}

			StartCoroutine("DisplayStart");
			Invoke("instructionShow", 0.35f);
		}
	}
	
	void instructionShow(){
		GameObject helpCanvas = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help_Survival");
		GameController.instance.PushWindow (helpCanvas);
	}
	
	/// <summary>
	/// Loads the round's data: best score, game-over and helmet sounds, the equipped helmet and its
	/// bar, cached renderers, hidden pickups and overlays, and the starting health. It waits half a
	/// second first, and 0.2 seconds more only when GameController has no instance yet.
	/// </summary>
	IEnumerator DisplayStart(){
		
		if(GameController.instance == null){
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(0.5f);
		bestScore = PlayerPrefs.GetInt("SurvivalBestScore",0);
		// The GameDataManager level 4 field overwrites the PlayerPrefs value read just above, and
		// it must parse as an integer or int.Parse throws.
		bestScore = int.Parse(GameDataManager.instance.getlevelDataField(4,"bestScore"));
		
		if(GameController.instance.isSoundEnabled){
			audioGameOver_1=Resources.Load<AudioClip>("Sounds/fcfinger_cut_scream");
			audioGameOver_2=Resources.Load<AudioClip>("Sounds/soundfcfingercut");
		}
		GameObject helmet=null;
		if(GameController.instance.isSoundEnabled && GamePlayController.instance.current_helmet_weapon>0){
			audioHelmetCollide=Resources.Load<AudioClip>("Sounds/FSS-newmode-Collide-Helmet");
		}
		
		// Helmet ids 1 to 4 spawn a helmet under the character and a bar renamed
		// HelmetProgressBar; that name is what the FindChild path below and deactivateHelmet look
		// up. helmetName is the prefix for damage sprite names built in reduceCharacterHealth. Id
		// 0, or any id outside 1 to 4 after the sound load, leaves no helmet.
		switch (GamePlayController.instance.current_helmet_weapon){
		case 0:
			GamePlayController.instance.helmetHealth=0;
			break;
		case 1:
			GamePlayController.instance.helmetHealth=GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
			helmet=GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmet");
			helmet.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			if(GamePlayController.instance.currentcharacter == 5){
				helmet.transform.localPosition = new Vector3(0.03f,0.72f,-0.3f);
			}else if(GamePlayController.instance.currentcharacter == 1){
				helmet.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);
			}else{
				helmet.transform.localPosition = new Vector3(0.03f,0.67f,-0.3f);
			}
			
			helmet=GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmetHealth");
			helmet.transform.parent = transform.FindChild("GamePlayArea");
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x,helmet.transform.localPosition.y,-0.01f);
			helmet.transform.name = "HelmetProgressBar";
			reduceHelmetHelath=transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent< tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("BronzeHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "bronze";
			break;
		case 2:
			GamePlayController.instance.helmetHealth=GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
			helmet=GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmet");
			helmet.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			helmet.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);
			
			helmet=GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmetHealth");
			helmet.transform.parent = transform.FindChild("GamePlayArea");
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x,helmet.transform.localPosition.y,-0.01f);
			helmet.transform.name = "HelmetProgressBar";
			reduceHelmetHelath=transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent< tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("SilverHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Silver";
			break;
		case 3:
			GamePlayController.instance.helmetHealth=GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
			helmet=GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmet");
			helmet.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			helmet.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);
			
			helmet=GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmetHealth");
			helmet.transform.parent = transform.FindChild("GamePlayArea");
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x,helmet.transform.localPosition.y,-0.01f);
			helmet.transform.name = "HelmetProgressBar";
			reduceHelmetHelath=transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent< tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("GoldHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Gold";
			break;
		case 4:
			GamePlayController.instance.helmetHealth=GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
			helmet=GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmet");
			helmet.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			helmet.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);
			
			helmet=GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmetHealth");
			helmet.transform.parent = transform.FindChild("GamePlayArea");
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x,helmet.transform.localPosition.y,-0.01f);
			helmet.transform.name = "HelmetProgressBar";
			reduceHelmetHelath=transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent< tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("IronHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Iron";
			break;
		}
		// The bar's current size becomes the full-health reference used by every later resize.
		originalHealthBar = reduceHealth.dimensions;
		
		spriteRendererReward=reward.GetComponent<SpriteRenderer>();
		spriteRendererCountDown=countDown.GetComponent<SpriteRenderer>();
		
		
		txtCoins.text="0";
		dimensionY=reduceHealth.dimensions.y;
		bloodBg.SetActive(false);
		
		countDown.SetActive(false);
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		
		rewardStars.SetActive(false);
		coinCollect.SetActive(false);
		heartHeal.SetActive(false);
		reward.SetActive(false);
		textRewardAnimation.SetActive(false);
		
		if(txtRewardAnimation==null){
			txtRewardAnimation=textRewardAnimation.GetComponent<TextMesh>();
		}
		// helmetHealth is this round's countdown copy. GamePlayController.instance.helmetHealth
		// keeps the full value and serves as the divisor for the helmet bar.
		helmetHealth=GamePlayController.instance.helmetHealth;
		characterHealth=GamePlayController.instance.currenrCharacterHealth;
		// Ids 1 to 4 add that power's health from the game data; any other id adds nothing.
		// Example: a base of 2 plus a power worth 1 starts the round at 3.
		switch (GamePlayController.instance.current_health_power){
		case 1:
			characterHealth +=GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			break;
		case 2:
			characterHealth +=GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			break;
		case 3:
			characterHealth +=GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			break;
		case 4:
			characterHealth +=GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			break;
		}
		characterTotalHealth=characterHealth;
		mCharacterBlood.SetActive(false);
	}
	
	/// <summary>
	/// Ends the banner session and detaches every handler attached in OnEnable, so no gesture
	/// reaches this component while it is disabled.
	/// </summary>
	void OnDisable(){
		BannerController.instance.HideBanner();
		BannerController.instance.Stop_Session();
		
		BannerController.onBannerLoadResponse -= onBannerLoadResponse;
		
		Gesture.onTouchDownE			-= onTouchDownE;
		Gesture.onMouse1DownE			-= onTouchDownE;
		Gesture.onTouchUpE 				-= touchUp;
		Gesture.onMouse1UpE 			-= touchUp;
		Gesture.onDraggingE				-= onDraggingE;
		s_fingerPutArea.OnTriggerEnterE -= onTriggerEvent;
		GameController.instance.isGamePlay = false;
	}
	
	/// <summary>
	/// Reacts only to colliders whose name contains img-Blade while onTriggerFlag is set, and only
	/// logs the name without touching health.
	/// </summary>
	void onTriggerEvent(Collider2D collider){
		if(collider.transform.name.Contains("img-Blade") && onTriggerFlag){
			print ("Trigger Detecteddddd : " + collider.transform.name);
		}
	}
	
	/// <summary>
	/// Drag moves x only. A point outside the open range -2.25 to 2.25 is ignored rather than
	/// clamped, so a drag to x 3.0 leaves the character where it last was.
	/// </summary>
	void onDraggingE( DragInfo dragInfo ){
		// This code will be only excuted while we touch screen or use mouse1..
		if(allowMoveFingoo && allowTouch && !GameController.instance.isGamePaused){
			Vector3 wpos = Camera.main.ScreenToWorldPoint(dragInfo.pos);
			if(wpos.x > minPos && wpos.x < maxPos){
				mCharacter.transform.position = new Vector3(wpos.x,mCharacter.transform.position.y,	mCharacter.transform.position.z);
			}
		}
	}
	
	/// <summary>
	/// Each load response first clears the banners on show, then picks one source in order:
	/// FBAdNetworkManager, MoPubAdManager, AmazonAdController, then GameController's own banner.
	/// </summary>
	void onBannerLoadResponse(){
		if(GameController.RemoveAds==0){
			GameController.instance.BannerAdRemove();
			MoPubAdManager.instance.HideBanner();
			if(FBAdNetworkManager.instance.isBannerAvaiable){
				FBAdNetworkManager.instance.ShowBanner();
			}else if(MoPubAdManager.instance.isBannerAvaiable){
				MoPubAdManager.instance.ShowBanner();
			}else if(AmazonAdController.instance.isBannerAvaiable){
				AmazonAdController.instance.ShowBanner();
			}else{
				GameController.instance.BannerAdShow(0.1f);
			}
		}
	}
	
	/// <summary>
	/// Hit-tests with the UI camera's ray and a 2D raycast of up to 10 units. The first touch on
	/// the character in a round starts the countdown, and every touch on it allows dragging.
	/// </summary>
	void onTouchDownE( Vector2 pos ) {
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast( ray.origin, ray.direction,10);
		if(hit.collider != null){
			
			if(hit.transform.name.Contains("00_character") && allowTouch && !GameController.instance.isGamePaused){
				if(checkAnimationStarted){
					checkAnimationStarted=false;
					playTime=UnityEngine.Random.Range(0f, 1.8f);
					startCountDown();
				}
				allowMoveFingoo=true;
			}
			else if(hit.collider.name=="btn_pause" && allowTouch && !GameController.instance.isGamePaused){
				allowTouch=false;
				GameController.instance.isTouchAvailable = true;
				StartCoroutine("enableClick");
				GameController.instance.DisableTouchForDelay(1.5f, true);
				GameController.instance.AddButtonTouchEffect(hit.transform);
				Invoke("showPauseDialog", 0.5f);
			}
		}
	}
	
	/// <summary>
	/// No pause window opens while the blood overlay is up, so a pause tapped just before death
	/// does not open over the game-over flow.
	/// </summary>
	void showPauseDialog(){
		if(!bloodBg.activeInHierarchy){
			GameObject pauseCanvas = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Pause");
			GameController.instance.PushWindow (pauseCanvas);
		}
	}
	
	/// <summary>
	/// Reopens touch half a second after Start and after each pause request.
	/// </summary>
	IEnumerator enableClick(){
		yield return new WaitForSeconds(0.5f);
		allowTouch=true;
	}
	
	/// <summary>
	/// Only a release over the character stops dragging. A release elsewhere leaves allowMoveFingoo
	/// set, so a later drag still moves the character.
	/// </summary>
	void touchUp( Vector2 pos ) {
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast( ray.origin, ray.direction,10);
		if(hit.collider != null){
			if(hit.transform.name.Contains("00_character")){
				allowMoveFingoo=false;
			}
		}
	}
	
	/// <summary>
	/// One step of the 3-2-1 countdown, keyed by countCountDown and advanced at the end. Steps 0 to
	/// 2 show sprites 0 to 2 with scale and fade tweens, and their completion calls endCountDown,
	/// which comes back here. Step 3 hides the sprite and hands off to goAnimation. This round's
	/// blade rest height is reset first.
	/// </summary>
	void startCountDown(){
		bladeYPosition=originalBladePosition;
		countDown.transform.position=new Vector3(0,0,countDown.transform.position.z);
		// The sprite is made visible for the number steps; step 3 hides it instead.
		if(countCountDown!=3){
			countDown.transform.GetComponent<Renderer>().material.color=new Color(1,1,1,1);
			countDown.SetActive(true);
		}
		
		// Step 0 also starts the seconds Timer, which runs until death stops it.
		if(countCountDown==0){
			seconds=1;
			StartCoroutine("Timer");
			if(GameController.instance.isSoundEnabled){
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioThree);
			}
			countDown.transform.localPosition=new Vector3(0,0.57f,countDown.transform.localPosition.z);
			countDown.transform.localScale=new Vector3(1,1,countDown.transform.localScale.z);
			spriteRendererCountDown.sprite=sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f,"y", 0.5f, "time", 0.3f,"easeType", iTween.EaseType.linear));
			// The sprite shrinks to 0.5 over 0.3 seconds, then grows to 2 and fades out over the
			// next 0.3 seconds; completion of the grow tween drives the next step.
			iTween.ScaleTo(countDown, iTween.Hash("x", 2, "y",2,   "time", 0.3f,  "delay", 0.3f,"easeType", iTween.EaseType.linear,"onComplete","endCountDown",	"oncompletetarget", gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha",0, "time",0.3f,  "delay", 0.3f));
		}else if(countCountDown==1){
			if(GameController.instance.isSoundEnabled){
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioTwo);
			}
			countDown.transform.localPosition=new Vector3(0,0.57f,countDown.transform.localPosition.z);
			// Steps 1 and 2 start transparent and fade in while scaling to 1, then shrink and fade
			// out.
			countDown.transform.GetComponent<Renderer>().material.color=new Color(1,1,1,0);
			spriteRendererCountDown.sprite=sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x", 1f,"y", 1f, "time", 0.2f,"easeType", iTween.EaseType.linear));  //scale
			iTween.FadeTo(countDown, iTween.Hash("alpha",1, "time",0.2f));  //alpha 
			
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f,"y", 0.5f, "time", 0.3f,"delay", 0.2f,"easeType", iTween.EaseType.linear));
			iTween.ScaleTo(countDown, iTween.Hash("x", 2, "y",2,   "time", 0.3f,  "delay", 0.5f,"easeType", iTween.EaseType.linear,"onComplete","endCountDown",	"oncompletetarget", gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha",0, "time",0.3f,  "delay", 0.5f));
			
		}else if(countCountDown==2){
			if(GameController.instance.isSoundEnabled){
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioOne);
			}
			countDown.transform.localPosition=new Vector3(0,0.57f,countDown.transform.localPosition.z);
			countDown.transform.GetComponent<Renderer>().material.color=new Color(1,1,1,0);
			countDown.transform.localScale=new Vector3(0,0,countDown.transform.localScale.z);
			spriteRendererCountDown.sprite=sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x", 1f,"y", 1f, "time", 0.2f,"easeType", iTween.EaseType.linear));  //scale
			iTween.FadeTo(countDown, iTween.Hash("alpha",1, "time",0.2f));  //alpha 
			
			iTween.ScaleTo(countDown, iTween.Hash("x", 2, "y",2,   "time", 0.3f,  "delay", 0.3f,"easeType", iTween.EaseType.linear,"onComplete","endCountDown",	"oncompletetarget", gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha",0, "time",0.3f,  "delay", 0.3f));
		}else if(countCountDown==3){
			countDown.SetActive(false);
			spriteRendererCountDown.sprite=sprites321Go[countCountDown];
			StartCoroutine("goAnimation");
		}
		// After step 3 this value is 4; startBladeFall sets it back to 0 for the next round.
		countCountDown++;
	}
	
	/// <summary>
	/// Waits a random time between GoAnimRandomDelay_Min and GoAnimRandomDelay_Max, then shows Go
	/// shrinking from scale 2 while fading in. Completion of the final shrink calls startBladeFall.
	/// </summary>
	IEnumerator goAnimation(){
		float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);
		yield return new WaitForSeconds(randomDelay);
		countDown.SetActive(true);
		if(GameController.instance.isSoundEnabled){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGo);
		}
		countDown.transform.localPosition=new Vector3(0,0.57f,countDown.transform.localPosition.z);
		countDown.transform.GetComponent<Renderer>().material.color=new Color(1,1,1,0);
		countDown.transform.localScale=new Vector3(2,2,countDown.transform.localScale.z);
		iTween.ScaleTo(countDown, iTween.Hash("x", 1f,"y", 1f, "time", 0.1f,"easeType", iTween.EaseType.linear));  //scale
		iTween.FadeTo(countDown, iTween.Hash("alpha",1, "time",0.1f));  //alpha 
		
		iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f,"y", 0.5f, "time", 0.15f,"delay", 0.10f,"easeType", iTween.EaseType.linear,"onComplete","startBladeFall",	"oncompletetarget", gameObject));
	}

	/// <summary>
	/// Animator-driven form of the countdown on img321Go: after one frame it initialises iTween on
	/// the image, shows it and runs Animate321.
	/// </summary>
	IEnumerator Start321goAnimation() {
		bladeYPosition=originalBladePosition;
		yield return 0;
		iTween.Init(img321Go.gameObject);
		img321Go.gameObject.SetActive(true);
		StartCoroutine ("Animate321");
	}
	
	/// <summary>
	/// Shows sprites 0 to 2 in turn with the ScaleAnim trigger. After the third, it waits the same
	/// random delay as goAnimation, shows sprite 3 with CallGoAnim, and 0.2 seconds later starts
	/// the blade by name.
	/// </summary>
	IEnumerator Animate321() {
		img321Go.GetComponent<Animator>().SetBool("StopAll",false);
		img321Go.GetComponent<Animator>().ResetTrigger("Stop");
		int count = 0;
		while(count<3){
			img321Go.sprite=sprites321Go[count];
			img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");
			yield return new WaitForSeconds(img321Go.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
			img321Go.GetComponent<Animator>().SetTrigger("Stop");
			if(count==2){
				float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);
				yield return new WaitForSeconds(randomDelay);
				img321Go.sprite=sprites321Go[count+1];
				img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");
				yield return new WaitForSeconds(0.2f);
				StartCoroutine("startBladeFall");
			}
			count++;
		}
	}
	
	/// <summary>
	/// Begins the fall loop. The equipped health power and helmet are reported to
	/// GameDataManager.setPowerCount, and the selection is cleared to 0 in GamePlayController and
	/// PlayerPrefs once this round has begun with them.
	/// </summary>
	void startBladeFall(){
		countDown.SetActive(false);
		bladeFallAnimation();
		allowBladeFall=true;
		countCountDown=0;
		if(GamePlayController.instance.current_health_power!=0){
			GameDataManager.instance.setPowerCount("Health",GamePlayController.instance.current_health_power, 1,0);
			GamePlayController.instance.current_health_power=0;
			PlayerPrefs.SetInt("current_health",0);
		}
		if(GamePlayController.instance.current_helmet_weapon!=0){
			GameDataManager.instance.setPowerCount("Weapon",GamePlayController.instance.current_helmet_weapon, 1,0);
			GamePlayController.instance.current_helmet_weapon=0;
			PlayerPrefs.SetInt("current_helmet",0);
		}
	}
	
	/// <summary>
	/// One fall: it re-arms the one-hit guard, picks the speed for the current successCount, picks
	/// a blade, counts the fall and moves the blade to bladeFallY over bladeSpeed seconds. When
	/// that tween completes, bladeReverseAnimation is called.
	/// </summary>
	void bladeFallAnimation(){
		wieldingHelmet.SetActive(false);
		// fingerCutDone lets the next hit register; fingerNotCut stays true unless a hit clears
		// it, and that decides whether the laugh plays.
		fingerCutDone=true;fingerNotCut=true;
		if(GameController.instance.isSoundEnabled){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioBladeFall);
		}
		// Speed is chosen before successCount is incremented, so the first fall uses successCount
		// 0.
		bladeSpeedFun(); //speed
		
		// The integer range 1 to 4 excludes 4, giving blade 1, 2 or 3.
		int rNo=UnityEngine.Random.Range(1,4);
		switch (rNo){
		case 1:
			blade=blade1;
			break;
		case 2:
			blade=blade2;
			break;
		case 3:
			blade=blade3;
			break;
		}
		successCount++;
		// Every even fall shows a pickup; odd falls hide any leftover pickup and effect.
		if(successCount%2==0){
			generateReward();
		}else{
			coinCollect.SetActive(false);
			heartHeal.SetActive(false);
			reward.SetActive(false);
			iTween.Stop(reward);
		}
		iTween.MoveTo(blade, iTween.Hash("y",bladeFallY, "time",bladeSpeed,"easeType", iTween.EaseType.linear ,"onComplete","bladeReverseAnimation","oncompletetarget",gameObject));
	}
	
	/// <summary>
	/// Completion target named by the countdown tweens.
	/// </summary>
	void endCountDown(){
		StartCoroutine ("nextAnimation");
	}
	
	/// <summary>
	/// Sets the gap before the next countdown step: 0.01 seconds before the hand-off to Go, when
	/// the count is already 3, and 0.2 seconds between numbers.
	/// </summary>
	IEnumerator nextAnimation(){
		if(countCountDown==3){
			yield return new WaitForSeconds(0.01f);
		}else{
			yield return new WaitForSeconds(0.2f);
		}
		startCountDown();
	}
	
	
	/// <summary>
	/// Applies one hit, at most once per fall through fingerCutDone, and spends helmet points
	/// before health. Either way the blade is sent back through bladeReverseAnimation_1 and the
	/// device vibrates. Passing false for allowSound silences the cut, helmet, reverse and laugh
	/// sounds.
	/// </summary>
	public void reduceCharacterHealth(bool allowSound){
		if (fingerCutDone) {
			fingerCutDone=false;
			fingerNotCut=false;
			if(helmetHealth == 0){
				characterHealth--;
				// The cut sound is skipped on the fatal hit, where the two game-over clips play
				// instead. The clip is loaded on first use and then cached.
				if(GameController.instance.isSoundEnabled && allowSound && characterHealth!=0){
					if(audioFingooCut==null){
						audioFingooCut=Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-"+GamePlayController.instance.currentcharacter);
					}
					GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingooCut);

				}
				
				// Bar height is a share of the base health, computed as a whole-number percent:
				// base 3 and health 1 give 100/3 = 33, so a 140-high bar becomes 46.2. A bonus
				// above base keeps the bar full until health drops below base.
				if(characterHealth<GamePlayController.instance.currenrCharacterHealth){
					reducePercent=characterHealth*100/GamePlayController.instance.currenrCharacterHealth;
					
					reduceHealth.dimensions = new Vector2(
						reduceHealth.dimensions.x, 
						originalHealthBar.y*(reducePercent/100)
						);
					
				}
				
				
				// On death it stops Timer, locks touch and pause, and shows the overlay and
				// game-over window. It also ends the fall loop through allowBladeFall and re-arms
				// checkAnimationStarted, so a new round restarts the countdown on touch.
				if(characterHealth==0){
					if(GameController.instance.isSoundEnabled){
						GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGameOver_1);
						GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGameOver_2);
					}
					reward.SetActive(false);
					StopCoroutine("Timer");
					allowTouch=false;
					allowPauseScreen=false;
					StartCoroutine("bloodAnimation");
					bladeYPosition=originalBladePosition;
					allowBladeFall=false;
					checkAnimationStarted=true;
					allowMoveFingoo=false;
				}else{
					StartCoroutine("characterBloodAnimation");
					changeDamageCharacter(characterHealth);
				}
				
			}else{
				// On a helmet hit, the welding effect is placed at the character's x, and the
				// helmet sprite changes to a damage frame once fewer than 4 points remain.
				helmetHealth--;
				wieldingHelmet.transform.localPosition=new Vector3(mCharacter.transform.localPosition.x,wieldingHelmet.transform.localPosition.y,wieldingHelmet.transform.localPosition.z);
				wieldingHelmet.SetActive(true);
				if(helmetHealth!=0){
					if(helmetHealth<4){
						mHelmet.spriteId = mHelmet.GetSpriteIdByName(helmetName+"_"+helmetHealth);
					}
					// Example: a 5-point helmet down to 4 gives 400/5 = 80, so the 125-high bar
					// becomes 100.
					reducePercent=helmetHealth*100/GamePlayController.instance.helmetHealth;
					
					reduceHelmetHelath.dimensions = new Vector2(
						reduceHelmetHelath.dimensions.x, 
						reduceHelmetHelathY*(reducePercent/100)
						);
				}else{
					// At zero the bar height becomes 0 and the helmet breaks. A Base prefab is
					// spawned at y -4.06 as a floor for the pieces, the helmet's renderer is
					// hidden, and its two halves get gravity and opposite pushes before
					// deactivateHelmet removes them.
					reduceHelmetHelath.dimensions = new Vector2(
						reduceHelmetHelath.dimensions.x, 
						helmetHealth
						);
					
					baseObject = Instantiate( Resources.Load("Prefabs/Helmets/Base") as GameObject );
					// The helmet is taken as mCharacter's second child, with its left and right
					// halves as that child's first two children.
					helmetLeftHalf = mCharacter.transform.GetChild(1).GetChild(0).gameObject;
					helmetRightHalf = mCharacter.transform.GetChild(1).GetChild(1).gameObject;
					baseObject.transform.position=new Vector3(baseObject.transform.position.x,-4.06f,GameObject.Find("img-Character").transform.GetChild(1).position.z);
					mCharacter.transform.GetChild (1).GetComponent<Renderer> ().enabled = false;
					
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
				if(GameController.instance.isSoundEnabled && allowSound){
					GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioHelmetCollide);
				}
			}
			bladeReverseAnimation_1(allowSound);
			GamePlayController.instance.vibrate();
		}
	}
	
	/// <summary>
	/// After 0.8 seconds it removes the floor's physics material and pushes the halves apart again.
	/// After 0.5 seconds more it hides the halves, destroys the floor, and turns off the helmet
	/// child and HelmetProgressBar.
	/// </summary>
	IEnumerator deactivateHelmet(){
		yield return new WaitForSeconds(0.8f);
		baseObject.GetComponent<BoxCollider> ().material = null; 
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
	/// Places the blood flash at the character's x, fades it over 0.5 seconds, hides it at 0.6
	/// seconds, and restores full alpha so the next hit shows it opaque.
	/// </summary>
	IEnumerator characterBloodAnimation(){
		mCharacterBlood.transform.localPosition=new Vector3(mCharacter.transform.localPosition.x,mCharacterBlood.transform.localPosition.y,mCharacterBlood.transform.localPosition.z);
		mCharacterBlood.SetActive(true);
		iTween.FadeTo(mCharacterBlood,0,0.5f);
		yield return new WaitForSeconds(0.6f);
		mCharacterBlood.SetActive(false);
		mCharacterBlood.transform.GetComponent<Renderer>().material.color=new Color(1,1,1,1);
	}
	
	/// <summary>
	/// The overlay is shown first; the game-over window opens after a minimal wait.
	/// </summary>
	IEnumerator bloodAnimation(){
		bloodBg.SetActive(true);
		yield return new WaitForSeconds(0.000001f);
		allowTouch=false;
		gameOverAnimation();
	}
	/// <summary>
	/// Skips spawning when an object named gameOver_Ios is already in the scene; otherwise it
	/// spawns the window and passes it the round's coin tally.
	/// </summary>
	public void gameOverAnimation(){
		if(GameObject.Find("gameOver_Ios") == null){
			GameObject GameOverCanvas = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
			GameController.instance.PushWindow (GameOverCanvas);
			GameOverCanvas.GetComponent<gameOver>().txtCoins.text = animationCoins.ToString();
		}
	}
	
	/// <summary>
	/// Hit version of bladeReverseAnimation, with its sounds governed by allowSound. Every third
	/// fall lowers the rest height by 0.1 while it is at or above bladeStopDown and, if health
	/// remains, routes through the get-ready banner. Other falls queue the next one through
	/// beforeBladefall while allowBladeFall is set, and otherwise the blade just returns. Score
	/// updates only while health remains.
	/// </summary>
	void bladeReverseAnimation_1(bool allowSound){
		if(GameController.instance.isSoundEnabled && allowSound){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioBladeReverse);
		}
		if(successCount%3==0 && successCount!=0){
			if(bladeYPosition>=bladeStopDown){
				bladeYPosition-=0.1f;
			}
			if(characterHealth>0 && allowGetReady){
				iTween.MoveTo(blade, iTween.Hash("y",bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear,"onComplete","getReadyAnimation","oncompletetarget",gameObject));
			}else{
				allowGetReady=true;
				iTween.MoveTo(blade, iTween.Hash("y",bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear));
			}
		}else if(allowBladeFall){
			iTween.MoveTo(blade, iTween.Hash("y",bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear,"onComplete","beforeBladefall","oncompletetarget",gameObject));
		}else{
			iTween.MoveTo(blade, iTween.Hash("y",bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear));
		}
		if(characterHealth>0){
			StartCoroutine("scoreUpdate");
		}	
		
		// The laugh plays only while fingerNotCut is still set. fingooSound cycles 1, 2, 3 across
		// successive laughs.
		if(fingerNotCut){
			if(GameController.instance.isSoundEnabled && allowSound){
				audioFingooHappy=Resources.Load<AudioClip>("Sounds/pumpkinlaugh"+fingooSound);
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingooHappy);
			}
			fingooSound++;
			if(fingooSound>3){
				fingooSound=1;
			}
		}
	}
	/// <summary>
	/// Called when a fall tween reaches bladeFallY; it follows the same flow as
	/// bladeReverseAnimation_1, with sounds governed only by the sound setting.
	/// </summary>
	void bladeReverseAnimation(){
		if(GameController.instance.isSoundEnabled){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioBladeReverse);
		}
		if(successCount%3==0 && successCount!=0){
			// Example: with a rest height of 0 and bladeStopDown -0.25, falls 3, 6 and 9 move the
			// rest to -0.1, -0.2 and -0.3; after that it stays, because -0.3 is below the stop.
			if(bladeYPosition>=bladeStopDown){
				bladeYPosition-=0.1f;
			}
			if(characterHealth>0 && allowGetReady){
				iTween.MoveTo(blade, iTween.Hash("y",bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear,"onComplete","getReadyAnimation","oncompletetarget",gameObject));
			}else{
				allowGetReady=true;
				iTween.MoveTo(blade, iTween.Hash("y",bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear));
			}
		}else if(allowBladeFall){
			iTween.MoveTo(blade, iTween.Hash("y",bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear,"onComplete","beforeBladefall","oncompletetarget",gameObject));
		}else{
			iTween.MoveTo(blade, iTween.Hash("y",bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear));
		}
		if(characterHealth>0){
			StartCoroutine("scoreUpdate");
		}	
		
		if(fingerNotCut){
			if(GameController.instance.isSoundEnabled){
				audioFingooHappy=Resources.Load<AudioClip>("Sounds/pumpkinlaugh"+fingooSound);
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingooHappy);
			}
			fingooSound++;
			if(fingooSound>3){
				fingooSound=1;
			}
		}
	}
	
	
	/// <summary>
	/// Picks the fall time from the tier that successCount falls in, bounded by R_No1 to R_No5;
	/// later tiers have shorter times, so the blades fall faster. Super star mode draws from its
	/// own ranges directly, while normal mode only sets the shared string range here. Example: with
	/// R_No2 at 6, successCount 4 uses tier two.
	/// </summary>
	void bladeSpeedFun(){
		if(successCount<=R_No1){
			if(isSuperStarMode){
				bladeSpeed=UnityEngine.Random.Range(0.5f, 0.6f);
			}else{
				Constants.SurvivalBSpeedMin = "0.60";
				Constants.SurvivalBSpeedMax = "0.75";
			}
		}else if(successCount<=R_No2){
			if(isSuperStarMode){
				bladeSpeed=UnityEngine.Random.Range(0.3f, 0.5f);
			}else{
				Constants.SurvivalBSpeedMin = "0.50";
				Constants.SurvivalBSpeedMax = "0.65";
			}
			
		} else if(successCount<=R_No3){
			if(isSuperStarMode){
				bladeSpeed=UnityEngine.Random.Range(0.15f, 0.25f);
			}else{
				Constants.SurvivalBSpeedMin = "0.40";
				Constants.SurvivalBSpeedMax = "0.55";
			}
		}else if(successCount<=R_No4){
			if(isSuperStarMode){
				bladeSpeed=UnityEngine.Random.Range(0.15f, 0.25f);
			}else{
				Constants.SurvivalBSpeedMin = "0.30";
				Constants.SurvivalBSpeedMax = "0.45";
			}
		}else if(successCount<=R_No5){
			if(isSuperStarMode){
				bladeSpeed=UnityEngine.Random.Range(0.15f, 0.25f);
			}else{
				Constants.SurvivalBSpeedMin = "0.25";
				Constants.SurvivalBSpeedMax = "0.35";
			}
		}else{
			if(isSuperStarMode){
				bladeSpeed=UnityEngine.Random.Range(0.15f, 0.25f);
			}else{
				Constants.SurvivalBSpeedMin = "0.15";
				Constants.SurvivalBSpeedMax = "0.30";
			}
		}
		// Outside super star mode, the speed is drawn here from the shared min/max strings the tier
		// branch set; super star mode keeps the value drawn above. Example: at tier two the range
		// is 0.50 to 0.65, so the blade takes about half a second to fall.
		if(!isSuperStarMode)
			bladeSpeed=UnityEngine.Random.Range(float.Parse(Constants.SurvivalBSpeedMin, CultureInfo.InvariantCulture),float.Parse(Constants.SurvivalBSpeedMax, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Sets up the pickup for an even fall: a heart on every 12th fall while health is below base,
	/// otherwise a coin of type 1 to 3, each shown with the gold sprite.
	/// </summary>
	void generateReward() {
		if(successCount%12==0 && characterHealth<GamePlayController.instance.currenrCharacterHealth)
		{
			coinsType = 4;
			spriteRendererReward.sprite=spriteHealth;
		}
		else
		{
			coinsType=UnityEngine.Random.Range(1,4);
			switch(coinsType){
			case 1:
				spriteRendererReward.sprite=spriteGold;
				break;
			case 2:
				spriteRendererReward.sprite=spriteGold;
				break;
			case 3:
				spriteRendererReward.sprite=spriteGold;
				break;
			}
		}
		
		float rewardPos=0f;
		rewardPos=UnityEngine.Random.Range(minPos, maxPos);
		
		// Keeps the pickup at least a unit from the character: a draw that lands too close moves
		// it 1.5 to the right, or 1.5 to the left if that passes maxPos. Example: a character at
		// 2.0 and a draw of 1.5 give 3.5, which is past 2.25, so the pickup goes to 0.5.
		if(Mathf.Abs(mCharacter.transform.position.x - rewardPos) < 1){
			rewardPos = mCharacter.transform.position.x + 1.5f;
			if(maxPos < rewardPos){
				rewardPos = mCharacter.transform.position.x - 1.5f;
			}
		}
		
		reward.transform.position=new Vector3(rewardPos,reward.gameObject.transform.position.y,reward.gameObject.transform.position.z);
		reward.SetActive(true);
		// Clears any earlier tween on the pickup before starting its ping-pong rock.
		iTween.Stop(reward);
		iTween.RotateTo (reward, iTween.Hash("z",30,"time",0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		// The pickup stays on screen for one second unless giveReward collects it first.
		StartCoroutine("rewardEnd");
	}
	
	IEnumerator rewardEnd(){
		yield return new WaitForSeconds(1f);
		reward.SetActive(false);
		iTween.Stop(reward);
	}
	
	/// <summary>
	/// Runs 0.2 seconds after a blade returns. totalScore adds GamePlayController.calculateScore
	/// for this fall's speed; a new best is saved to PlayerPrefs and GameDataManager, and the shown
	/// score counts up.
	/// </summary>
	IEnumerator scoreUpdate(){
		yield return new WaitForSeconds(0.2f);
		if(characterHealth>0){
			totalScore=score+GamePlayController.instance.calculateScore(bladeSpeed);
			int incrementalValue=Math.Max(totalScore/30, 1);
			// The ribbons and the high-score sound appear at most once per round, and only when a
			// previous best exists. With no previous best the flag is simply cleared, so a
			// first-ever round shows no ribbon.
			if(PlayerPrefs.GetInt("SurvivalBestScore",0)<totalScore){
				if(highScoreRibbonFallFlag && bestScore!=0){
					if(GameController.instance.isSoundEnabled){
						GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioHighScore);
					}
					highScoreRibbonFallFlag = false;
					highScoreRibbonFall.SetActive(true);
					highScoreRibbonFall2.SetActive(true);
					highScoreRibbonFall3.SetActive(true);
				}else if(bestScore ==0){
					highScoreRibbonFallFlag =false;
				}
				bestScore=totalScore; 
				PlayerPrefs.SetInt("SurvivalBestScore",bestScore);
				GameDataManager.instance.setlevelDataField("bestScore",4,bestScore);
			}
			// Counts the shown score up in growing steps: i starts at 0 and grows by totalScore/30
			// (at least 1) each pass, so the first pass adds nothing. Example: totalScore 300 gives
			// steps 0, 10, 20, 30...
			for(int i=0;score<totalScore;i+=incrementalValue){
				score+=i;
				txtScore.text=score.ToString();
				yield return new WaitForSeconds(0.1f);
			}score=totalScore;
			txtScore.text=score.ToString();
		}
	}
	
	/// <summary>
	/// Waits GamePlayController.survival_dealy between falls, then starts the next fall, which
	/// keeps the loop running while allowBladeFall stays set.
	/// </summary>
	IEnumerator beforeBladefall(){
		yield return new WaitForSeconds(GamePlayController.instance.survival_dealy); //delay
		bladeFallAnimation();
	}
	
	/// <summary>
	/// On every third fall, the Get Ready sprite slides in from x 7 to 0 in 0.25 seconds.
	/// </summary>
	void getReadyAnimation(){
		spriteRendererCountDown.sprite=SpriteCountGetReady;
		countDown.SetActive(true);
		countDown.transform.localPosition=new Vector3(7,countDown.transform.localPosition.y,countDown.transform.localPosition.z);
		countDown.transform.localScale=new Vector3(1,1,countDown.transform.localScale.z);
		iTween.MoveBy (countDown, iTween.Hash("x",-7, "time",0.25f,"easeType", iTween.EaseType.linear,"onComplete","getReadyEndAnimation","oncompletetarget",gameObject));
	}
	
	/// <summary>
	/// Plays the sound, holds for 0.25 seconds, then slides another 7 units left; completion starts
	/// the next fall.
	/// </summary>
	void getReadyEndAnimation(){
		if(GameController.instance.isSoundEnabled){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGetReady);
		}
		iTween.MoveBy (countDown, iTween.Hash("x",-7, "time",0.25f,"easeType", iTween.EaseType.linear,"delay", 0.25f,"onComplete","bladeFallAnimation","oncompletetarget",gameObject));
	}
	
	/// <summary>
	/// Counts whole seconds from the first countdown step; reduceCharacterHealth stops it at death.
	/// </summary>
	IEnumerator Timer() {
		while (true) {
			yield return new WaitForSeconds(1);
			seconds += 1;
		}
	}
	
	/// <summary>
	/// Collects the pickup on show; the coinsType set in generateReward decides between a heart and
	/// coins.
	/// </summary>
	public void giveReward(){
		StartCoroutine("rewardGiven");
	}
	
	IEnumerator rewardGiven(){
		int animationCoins_update=0;
		if(GameController.instance.isSoundEnabled){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGetCoins);
		}
		yield return new WaitForSeconds(0.1f);
		// Hearts also count as collections, which shifts the coin pattern below.
		coinCollectCount++;
		if (coinsType == 4) 
		{
			// A heart restores 2 health and can lift it above base; above base the bar is drawn
			// full and the sprite falls back to the undamaged look.
			characterHealth+=2;
			if(characterHealth<=GamePlayController.instance.currenrCharacterHealth){
				reducePercent=characterHealth*100/GamePlayController.instance.currenrCharacterHealth;
				reduceHealth.dimensions = new Vector2(
					reduceHealth.dimensions.x, 
					originalHealthBar.y*(reducePercent/100)
					);
				changeDamageCharacter(characterHealth);
			}
			else{
				reduceHealth.dimensions = originalHealthBar;
				changeDamageCharacter(characterHealth);
			}
		}else
		{ 
			// Coin value by collection number: multiples of 3 give 7, other multiples of 5 give
			// 10, and the rest give 5. Example: the 15th collection gives 7 and the 10th gives 10.
			// A heart leaves the value at 0.
			if(coinCollectCount%3==0){
				animationCoins_update=7;
			}
			else if(coinCollectCount%5==0){
				animationCoins_update=10;
			}
			else{
				animationCoins_update=5;
			}
		}
		
		reward.SetActive(false);
		// The value is added both to GameController.Coins and to the round tally, then pushed to
		// the displayed currency.
		GameController.Coins+=animationCoins_update;
		animationCoins+=animationCoins_update;
		txtCoins.text=animationCoins.ToString();
		
		GameController.instance.UpdateGameCurrencyFromConstans(0);
		if (coinsType == 4) 
		{
			heartHeal.transform.position=new Vector3(reward.transform.position.x,reward.transform.position.y,heartHeal.transform.position.z);
			heartHeal.SetActive(true);
		}else{
			coinCollect.transform.position=new Vector3(reward.transform.position.x,reward.transform.position.y,coinCollect.transform.position.z);
			coinCollect.SetActive(true);
			// For coins, the burst shows first and the amount text follows 0.25 seconds later.
			yield return new WaitForSeconds(0.25f);
			showAmountAnimation(animationCoins_update);
		}
	}
	
	
	/// <summary>
	/// Shows the amount followed by + at the pickup's x and grows it to 1.5.
	/// endRewardAmountAnimation then shrinks it to 0.5, and deactivateText hides it.
	/// </summary>
	void showAmountAnimation(int coincount){
		if(txtRewardAnimation==null){
			txtRewardAnimation=textRewardAnimation.GetComponent<TextMesh>();
		}
		txtRewardAnimation.text=coincount.ToString()+"+";
		textRewardAnimation.transform.localPosition=new Vector3(reward.transform.localPosition.x,-2.07f,textRewardAnimation.transform.localPosition.z);
		textRewardAnimation.SetActive(true);
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 1.5f,"y", 1.5f, "time", 0.25f,"easeType", iTween.EaseType.linear,"onComplete","endRewardAmountAnimation",	"oncompletetarget", gameObject));   			//scale
	}
	
	void endRewardAmountAnimation(){
			iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 0.5f,"y", 0.5f, "time", 0.25f,"easeType", iTween.EaseType.linear,"onComplete","deactivateText",	"oncompletetarget", gameObject));   			//scale
	}
	
	void deactivateText(){
		textRewardAnimation.SetActive(false);
	}
	
	/// <summary>
	/// The damage sprite suffix is the health lost from base: base 3 at health 1 loads suffix 2.
	/// Health above base would give a negative suffix, so suffix 0 is used instead. A missing asset
	/// loads as null and the current sprite stays. The parameter shadows the field of the same
	/// name.
	/// </summary>
	void changeDamageCharacter(int characterHealth){
		Sprite currentSprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-"+(GamePlayController.instance.currenrCharacterHealth-characterHealth));
		if((GamePlayController.instance.currenrCharacterHealth-characterHealth)<0){
			currentSprite=Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-"+"0");
		}
		if(currentSprite!=null){
			spriteRendererCharacter.sprite=currentSprite;
		}
		currentSprite=null;
	}
	
	/// <summary>
	/// Public switch that reopens touch input.
	/// </summary>
	public void resumeGamePlay(){
		allowTouch = true;
	}
	
	/// <summary>
	/// Going to the background mid-round opens the same pause flow as the button. It is skipped
	/// when touch is already locked, when the game is paused, or when a Pause or gameOver_Ios
	/// object exists.
	/// </summary>
	void OnApplicationPause( bool pause ) {
		if(pause && allowTouch && !GameController.instance.isGamePaused && GameObject.Find("Pause") == null && GameObject.Find("gameOver_Ios") == null && allowTouch){
			allowTouch=false;
			GameController.instance.isTouchAvailable = true;
			StartCoroutine("enableClick");
			GameController.instance.DisableTouchForDelay(1.5f, true);
			Invoke("showPauseDialog", 0.5f);
		}
	}
	#endregion
}
