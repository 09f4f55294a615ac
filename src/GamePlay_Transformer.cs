/*
 * Runs one round of a blade-dodging mode: the player drags a character sideways while two of three
 * blades drop, spawns rewards, and keeps score, health and an optional helmet. The first touch on
 * the character starts a 3-2-1-Go countdown chain of iTween callbacks (startCountDown,
 * endCountDown, nextAnimation, goAnimation) that ends in startBladeFall. From there
 * bladeFallAnimation and one of the two reverse methods call each other through iTween onComplete
 * hooks, either directly via the get-ready banner or after beforeBladefall's delay. The loop ends
 * when characterHealth reaches 0 in reduceCharacterHealth, which opens the game-over window.
 * Shared flags such as allowTouch, allowBladeFall, fingerCutDone and allowRewardGeneration gate
 * which step may run next.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using System;
using System.Collections.Generic;

public class GamePlay_Transformer : MonoBehaviour {
	/// <summary>
	/// Single live instance, set in Awake; a second copy destroys its own GameObject.
	/// </summary>
	public static GamePlay_Transformer instance;
	public GameObject coinCollect, heartHeal, wieldingHelmet;
	public GameObject mountain1, mountain2, mountain3, mountain4, mountain5, mountain6;
	public GameObject highScoreRibbonFall, highScoreRibbonFall2, highScoreRibbonFall3;
	public AudioClip audioHighScore, audioThree, audioTwo, audioOne, audioGo, audioGetReady, audioBladeReverse, audioBladeFall, audioGetCoins;
    AudioClip audioFingooCut, audioFingooHappy, audioGameOver_1, audioGameOver_2, audioHelmetCollide;
	bool allowMoveFingoo, allowBladeFall;
	int coinsType, helmetHealth;
	[HideInInspector]public int score, bestScore, successCount, onceShown, coinCollectCount;
	/// <summary>
	/// bladeYPosition is the height the falling blades return to between drops; every third success
	/// lowers it, and startCountDown and death reset it to originalBladePosition.
	/// </summary>
	float dimensionY, reducePercent, playTime, bladeYPosition, animationCoins;
	/// <summary>
	/// originalBladePosition is the blades' rest height at round start, bladeFallY the height they
	/// drop to, and bladeStopDown the floor below which bladeYPosition stops being lowered.
	/// </summary>
	public float originalBladePosition, bladeFallY, bladeStopDown;
	/// <summary>
	/// The two blades chosen for the current drop; bladeFallAnimation picks them and both reverse
	/// methods move them back up.
	/// </summary>
	GameObject blade_Fall_1,blade_Fall_2;
	/// <summary>
	/// Lower bound, in seconds, of the random pause before "Go" appears; the upper bound is
	/// GoAnimRandomDelay_Max.
	/// </summary>
	float GoAnimRandomDelay_Min = 0f;
	public bool isSuperStarMode;
	public GameObject mCharacter, mCharacterBlood, blade1, blade2, blade3;
	public GameObject reward, rewardStars, countDown, bloodBg, textRewardAnimation;
	public tk2dSlicedSprite reduceHealth;
    tk2dSlicedSprite reduceHelmetHelath;
	tk2dSprite mHelmet;
	public EasyFontTextMesh txtScore, txtCoins;
	TextMesh txtRewardAnimation;
	/// <summary>
	/// Full size of the health bar; DisplayStart replaces this start value with the sprite's real
	/// dimensions, and retryGame restores the bar to it.
	/// </summary>
	Vector2 originalHealthBar = new Vector2(21f, 140f);
    /// <summary>
    /// checkAnimationStarted is true while the countdown may be started by the next touch on the
    /// character; it is cleared on that touch and set again when the character dies.
    /// </summary>
    bool checkAnimationStarted = true, onTriggerFlag = true;
    bool allowRewardGeneration = true, allowTouch = true;
    bool highScoreRibbonFallFlag = true;
    /// <summary>
    /// fingerNotCut stays true through a drop unless the character or helmet is hit; when true the
    /// reverse methods play a laugh sound.
    /// </summary>
    bool fingerNotCut = true;
    bool allowGetReady = true;
    /// <summary>
    /// fingerCutDone guards reduceCharacterHealth so a single drop can cost at most one hit;
    /// bladeFallAnimation sets it back to true.
    /// </summary>
    bool fingerCutDone = true;
    [HideInInspector]
    public bool allowPauseScreen = true;
    /// <summary>
    /// characterHealth is replaced from GamePlayController in DisplayStart and retryGame;
    /// fingooSound cycles through 1, 2, 3 to pick the laugh clip.
    /// </summary>
    int characterHealth = 2, fingooSound = 1;
    Ray ray;
    RaycastHit hit;
    SpriteRenderer spriteRendererCountDown, spriteRendererReward;
    [HideInInspector]
    public SpriteRenderer spriteRendererCharacter;

    public Sprite[] sprites321Go;
    public Sprite SpriteCountGetReady;
    public SpriteRenderer img321Go;
    public Sprite spriteGold, spriteSilver, spriteRuby, spriteHealth;
    [HideInInspector]
    public int seconds = 1;
    string helmetName;
	GameObject game;
	/// <summary>
	/// Step of the countdown: 0, 1 and 2 show the sprites at those indexes of sprites321Go, 3
	/// triggers goAnimation; startBladeFall sets it back to 0.
	/// </summary>
	int countCountDown;
	GameObject baseObject, helmetLeftHalf, helmetRightHalf;
	/// <summary>
	/// Horizontal limits, in world units, for dragging the character and for placing rewards.
	/// </summary>
	float minPos = -2.25f;
	float maxPos = 2.25f;
	/// <summary>
	/// Total time of the countdown end animation; endCountDown uses half of it, 0.25 s, for the
	/// final scale and fade.
	/// </summary>
	float countDownTime = 0.5f;
	/// <summary>
	/// Seconds a blade takes to fall, chosen for each drop by bladeSpeedFun.
	/// </summary>
	float bladeSpeed = 1f;
	float GoAnimRandomDelay_Max = 3f;
	void Awake(){
		// The game mode is set before the singleton check, so a duplicate that destroys itself
		// still sets it.
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.TRANSFORMER_MODE;
		if (instance == null) {
			instance = this;
		}
		else {
			Destroy (gameObject);
		}
	}

	void Start(){
		// Ribbons are hidden and the blade speed range is reset to its starting strings before any
		// drop reads them in bladeSpeedFun.
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive (false);
		highScoreRibbonFall2.SetActive (false);
		highScoreRibbonFall3.SetActive (false);
		Constants.TranBSpeedMin = "0.65";
		Constants.TranBSpeedMax = "0.80";
		if (GameController.instance.isMusicEnabled){
			GetComponent<AudioSource> ().Play ();
		}
		StartCoroutine (Animation ());
	}

	IEnumerator Animation(){
		// Six background objects bob 0.07 units up or down in ping-pong loops, alternating
		// direction, each started 0.5 s after the previous so they move out of step; the last two
		// use linear easing.
		iTween.MoveBy (mountain1, iTween.Hash ("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy (mountain2, iTween.Hash ("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy (mountain3, iTween.Hash ("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy (mountain4, iTween.Hash ("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy (mountain5, iTween.Hash ("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy (mountain6, iTween.Hash ("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
	}

	/// <summary>
	/// Hides the full-screen blood overlay shown at game over.
	/// </summary>
	public void HideBlood(){
		bloodBg.SetActive(false);
	}

	/// <summary>
	/// A revive (Rescue): the round starts again as on retry, keeping the score reached.
	/// </summary>
	public void RescueGame(){
		// The score is saved before retryGame zeroes it and written back afterwards, so the
		// revived round continues from the same total.
		int rescuedScore = score;
		retryGame();
		score = rescuedScore;
		txtScore.text = score.ToString();
	}

	/// <summary>
	/// Returns the round to its starting state: flags, counters, text, reward objects, blade
	/// heights, character size and position, and the blood overlay, so the countdown can run again.
	/// </summary>
	public void retryGame(){
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive (false);
		highScoreRibbonFall2.SetActive (false);
		highScoreRibbonFall3.SetActive (false);
		Constants.TranBSpeedMin = "0.65";
		Constants.TranBSpeedMax = "0.80";
		allowTouch = true;
		score = 0;
		successCount = 0;
		animationCoins = 0;
		coinCollectCount = 0;
		reward.SetActive (false);
		coinCollect.SetActive (false);
		heartHeal.SetActive (false);
		txtScore.text = score.ToString();
		txtCoins.text = animationCoins.ToString ();
		iTween.Stop (reward);
		allowMoveFingoo = false;
		reduceHealth.dimensions = originalHealthBar;
		// Health returns to the base value from GamePlayController without the health power bonus,
		// which startBladeFall has already cleared.
		characterHealth = GamePlayController.instance.currenrCharacterHealth;
		// Sprite suffix 0 is the undamaged look; changeDamageCharacter picks higher suffixes as
		// health falls.
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-0");
		blade1.transform.position = new Vector3(blade1.transform.position.x, originalBladePosition, blade1.transform.position.z);
		blade2.transform.position = new Vector3(blade2.transform.position.x, originalBladePosition, blade2.transform.position.z);
		blade3.transform.position = new Vector3(blade3.transform.position.x, originalBladePosition, blade3.transform.position.z);
		mCharacter.transform.localScale = new Vector3 (0.5f, 0.5f, 0f);
		mCharacter.transform.localPosition = new Vector3(0f, -3.05f, mCharacter.transform.localPosition.z);
		if (bloodBg != null) {
			bloodBg.SetActive(false);
			// The overlay material is set back to opaque white, and FadeTo keeps it at full alpha,
			// so the next game over shows it fully.
			bloodBg.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
			iTween.FadeTo(bloodBg, 1f, 0.1f);
		}
		// Centres the character horizontally after the scale and height reset above.
		mCharacter.transform.localPosition = new Vector3 (0f, mCharacter.transform.localPosition.y, mCharacter.transform.localPosition.z);
	}

	#region onEnable and onDisable
	/// <summary>
	/// Subscribes the touch, drag, banner and trigger handlers; each subscription has a matching
	/// removal in OnDisable so disabling and enabling again does not add handlers twice.
	/// </summary>
	void OnEnable () {
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		Gesture.onTouchUpE += touchUp;
		Gesture.onMouse1UpE += touchUp;
		Gesture.onDraggingE += onDraggingE;
        BannerController.onBannerLoadResponse += onBannerLoadResponse;
		s_fingerPutArea.OnTriggerEnterE += onTriggerEvent;
		GameController.instance.isGamePlay = true;

		// Only on the first enable: spawns the character prefab under mCharacter, sets up ads and
		// starts DisplayStart and the help window; later enables only resubscribe events.
		if(game==null){
			game = (GameObject)Instantiate(Resources.Load ("Prefabs/Characters/00_character_0"));
			game.transform.parent = mCharacter.transform;
			game.transform.name = "00_character";
			// The vertical offset of the character sprite depends on the character id: 0.2 for id
			// 5, 0.1 for id 1, 0.15 otherwise.
			if(GamePlayController.instance.currentcharacter == 5){
				game.transform.localPosition = new Vector3(0f,  0.2f, 0f);
			}else if(GamePlayController.instance.currentcharacter == 1){
				game.transform.localPosition = new Vector3(0f,  0.1f, 0f);
			}else{
				game.transform.localPosition = new Vector3(0f,  0.15f, 0f);
			}
			spriteRendererCharacter = game.transform.GetComponent<SpriteRenderer>();
			spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
			mCharacter.transform.localScale = new Vector3(0.5f, 0.5f, mCharacter.transform.localScale.z);
			mCharacter.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, -3.05f, mCharacter.transform.localPosition.z);

			// With ads enabled a banner session starts and the first available banner source is
			// shown, falling back to GameController's own banner.
			if (GameController.RemoveAds == 0){
					BannerController.instance.Start_Session(0);
					if (FBAdNetworkManager.instance.isBannerAvaiable)
						FBAdNetworkManager.instance.ShowBanner();
					else if (MoPubAdManager.instance.isBannerAvaiable)
						MoPubAdManager.instance.ShowBanner();
					else
						GameController.instance.BannerAdShow(0.1f);
			}

			StartCoroutine ("DisplayStart");
			// The help window opens 0.35 s later, while DisplayStart is still in its initial wait.
			Invoke("instructionShow",0.35f);
		}
	}
	
	/// <summary>
	/// Removes every handler added in OnEnable and stops the banner session, and marks gameplay as
	/// inactive for GameController.
	/// </summary>
	void OnDisable () {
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
	#endregion

	#region onBannerLoadResponse
    /// <summary>
    /// When a banner load response arrives and ads are on, the current GameController and MoPub
    /// banners are removed and the first available provider, in the order FB, MoPub, Amazon, is
    /// shown, else GameController's banner.
    /// </summary>
    void onBannerLoadResponse()
    {
        if (GameController.RemoveAds == 0)
        {
            GameController.instance.BannerAdRemove();
            MoPubAdManager.instance.HideBanner();
            if (FBAdNetworkManager.instance.isBannerAvaiable)
                FBAdNetworkManager.instance.ShowBanner();
            else if (MoPubAdManager.instance.isBannerAvaiable)
                MoPubAdManager.instance.ShowBanner();
            else if (AmazonAdController.instance.isBannerAvaiable)
                AmazonAdController.instance.ShowBanner();
            else
                GameController.instance.BannerAdShow(0.1f);
        }
    }
	#endregion

    /// <summary>
    /// Spawns the mode's help window and pushes it onto GameController's window stack.
    /// </summary>
    void instructionShow(){
        GameObject win = GameController.instance.SpawnUIWindowFromResources ("Prefabs/UI/Help_Transformer");
        GameController.instance.PushWindow(win);
    }

	/// <summary>
	/// Sets up the round after OnEnable: waits so GameController is ready, reads the best score,
	/// loads sounds, equips the chosen helmet and its health bar, and adds any health power to
	/// characterHealth.
	/// </summary>
	IEnumerator DisplayStart () {
		if (GameController.instance == null) {
			// An extra 0.2 s wait when GameController is not yet available; the 0.5 s wait below
			// always follows.
			yield return new WaitForSeconds (0.2f);
		}
		yield return new WaitForSeconds (0.5f);
		bestScore = PlayerPrefs.GetInt ("TransformerBestScore", 0);
		// This second read replaces the PlayerPrefs value, so the best score comes from
		// GameDataManager level data 6.
		bestScore = int.Parse( GameDataManager.instance.getlevelDataField(6,"bestScore"));
		if (GameController.instance.isSoundEnabled) {
			// Game-over clips are loaded only while sound is on; they are played only under the
			// same check in reduceCharacterHealth.
			audioGameOver_1 = Resources.Load<AudioClip> ("Sounds/fcfinger_cut_scream");
			audioGameOver_2 = Resources.Load<AudioClip> ("Sounds/soundfcfingercut");
		}
		GameObject helmet = null;
		if(GameController.instance.isSoundEnabled && GamePlayController.instance.current_helmet_weapon > 0){
			audioHelmetCollide = Resources.Load<AudioClip> ("Sounds/FSS-newmode-Collide-Helmet");
		}
		// Case 0 means no helmet, so helmetHealth is 0 and every hit lands on the character; cases
		// 1 to 4 spawn a helmet on img-Character and a health bar under GamePlayArea.
		switch (GamePlayController.instance.current_helmet_weapon){
			case 0:
			GamePlayController.instance.helmetHealth = 0; 
			break;

			case 1:
				GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon,"health");
				helmet = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmet");
				helmet.transform.parent = transform.FindChild ("GamePlayArea/img-Character");
				helmet.transform.localScale = new Vector3 (1f, 1f, helmet.transform.localScale.z);
				// Only the bronze helmet sets its height per character id: 0.72 for id 5, 0.62 for
				// id 1, 0.67 otherwise; the other helmets use 0.62 for all.
				if(GamePlayController.instance.currentcharacter == 5){
					helmet.transform.localPosition = new Vector3 (0.03f, 0.72f, -0.30f);
				}else if(GamePlayController.instance.currentcharacter == 1){
					helmet.transform.localPosition = new Vector3 (0.03f, 0.62f, -0.30f);
				}else{
					helmet.transform.localPosition = new Vector3 (0.03f, 0.67f, -0.30f);
				}

				helmet = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmetHealth");
				helmet.transform.parent = transform.FindChild ("GamePlayArea");
				helmet.transform.localPosition = new Vector3 (helmet.transform.localPosition.x, helmet.transform.localPosition.y, -0.01f);
				// The bar is renamed so the FindChild path on the next line and the
				// GameObject.Find in deactivateHelmet can locate it.
				helmet.transform.name = "HelmetProgressBar";

                reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
				mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("BronzeHelmet").gameObject.GetComponent<tk2dSprite>();
				// Used as the prefix of the helmet's damaged sprite names, as in "bronze_2", in
				// reduceCharacterHealth.
				helmetName = "bronze";
			break;

			case 2:
				GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon, "health");
				helmet = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmet");
				helmet.transform.parent = transform.FindChild ("GamePlayArea/img-Character");
				helmet.transform.localScale = new Vector3 (1f, 1f, helmet.transform.localScale.z);
				helmet.transform.localPosition = new Vector3 (0.03f, 0.62f, -0.30f);

				helmet = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmetHealth");
				helmet.transform.parent = transform.FindChild ("GamePlayArea");
				helmet.transform.localPosition = new Vector3 (helmet.transform.localPosition.x, helmet.transform.localPosition.y, -0.01f);
				helmet.transform.name = "HelmetProgressBar";

                reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
                mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("SilverHelmet").gameObject.GetComponent<tk2dSprite>();
				helmetName = "Silver";
			break;

			case 3:
				GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon, "health"); helmet = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmet");
				helmet.transform.parent = transform.FindChild ("GamePlayArea/img-Character");
				helmet.transform.localScale = new Vector3 (1f, 1f, helmet.transform.localScale.z);
				helmet.transform.localPosition = new Vector3 (0.03f, 0.62f, -0.30f);

				helmet = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmetHealth");
				helmet.transform.parent = transform.FindChild ("GamePlayArea");
				helmet.transform.localPosition = new Vector3 (helmet.transform.localPosition.x, helmet.transform.localPosition.y, -0.01f);
				helmet.transform.name = "HelmetProgressBar";

                reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
                mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("GoldHelmet").gameObject.GetComponent<tk2dSprite>();
				helmetName = "Gold";
			break;

			case 4:
				GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon, "health");
				 helmet = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmet");
                helmet.transform.parent = transform.FindChild("GamePlayArea/img-Character");
				helmet.transform.localScale = new Vector3 (1f, 1f, helmet.transform.localScale.z);
				helmet.transform.localPosition = new Vector3 (0.03f, 0.62f, -0.30f);

				helmet = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmetHealth");
				helmet.transform.parent = transform.FindChild ("GamePlayArea");
				helmet.transform.localPosition = new Vector3 (helmet.transform.localPosition.x, helmet.transform.localPosition.y, -0.01f);
				helmet.transform.name = "HelmetProgressBar";

                reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
                mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("IronHelmet").gameObject.GetComponent<tk2dSprite>();
				helmetName = "Iron";
			break;
		}
		// Records the bar's real full size; health bar heights later scale originalHealthBar.y by
		// a percentage.
		originalHealthBar = reduceHealth.dimensions;
		spriteRendererReward = reward.GetComponent<SpriteRenderer> ();
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer> ();    

		txtCoins.text = "0";
		dimensionY = reduceHealth.dimensions.y;
		bloodBg.SetActive (false);
		countDown.SetActive (false);
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer> ();
		rewardStars.SetActive (false);
		reward.SetActive (false);
		textRewardAnimation.SetActive (false);
		if (txtRewardAnimation == null) {
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh> ();
		}
		// The local helmetHealth is decremented per hit, while
		// GamePlayController.instance.helmetHealth keeps the full value used for the bar
		// percentage.
		helmetHealth = GamePlayController.instance.helmetHealth;
        characterHealth = GamePlayController.instance.currenrCharacterHealth;
		// Health powers 1 to 4 each add that power's "health" value from game data to the starting
		// health.
		switch (GamePlayController.instance.current_health_power) {
		case 1:
			characterHealth += GameDataManager.instance.GetGameDataField ("Health", GamePlayController.instance.current_health_power, "health");
			break;

		case 2:
			characterHealth += GameDataManager.instance.GetGameDataField ("Health", GamePlayController.instance.current_health_power, "health");
			break;

		case 3:
			characterHealth += GameDataManager.instance.GetGameDataField ("Health", GamePlayController.instance.current_health_power, "health");
			break;

		case 4:
			characterHealth += GameDataManager.instance.GetGameDataField ("Health", GamePlayController.instance.current_health_power, "health");
			break;
		}

		mCharacterBlood.SetActive (false);
	}
    #region Touch Events
	/// <summary>
	/// Handles trigger entries from the finger area, filtered to colliders whose name contains
	/// img-Blade.
	/// </summary>
	void onTriggerEvent (Collider2D collider) {
		if (collider.transform.name.Contains ("img-Blade")) {
			if(onTriggerFlag){
			}
		}
	}

	/// <summary>
	/// While the character is held and play is not paused, the character follows the touch
	/// horizontally; positions outside the open range from minPos to maxPos are ignored, so it
	/// stays at the last accepted x rather than being clamped.
	/// </summary>
	void onDraggingE (DragInfo dragInfo) {
		
		if(allowMoveFingoo && allowTouch && !GameController.instance.isGamePaused){
			Vector3 touchPosition = Camera.main.ScreenToWorldPoint (dragInfo.pos);
			if(touchPosition.x > minPos && touchPosition.x < maxPos ){
				mCharacter.transform.position = new Vector3(touchPosition.x, mCharacter.transform.position.y, mCharacter.transform.position.z);
			}
		}
	}

	/// <summary>
	/// Casts a 2D ray from the UI camera through the touch point, 10 units long, and acts on what
	/// it hits: the character or the pause button.
	/// </summary>
	void onTouchDownE (Vector2 pos) {
		Ray touchRay = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit2D hit = Physics2D.Raycast(touchRay.origin, touchRay.direction, 10f);
		if (hit.collider != null) {
			if(hit.transform.name.Contains("00_character") && allowTouch  && !GameController.instance.isGamePaused){
				// The first touch on the character in a round starts the countdown; later touches
				// only allow dragging.
				if(checkAnimationStarted){
					checkAnimationStarted = false;
					playTime = UnityEngine.Random.Range(0f, 1.8f);
					startCountDown();
				}
				allowMoveFingoo = true;
			}else if(hit.collider.name == "btn_pause" && allowTouch  && !GameController.instance.isGamePaused){
				// Pause: touch is blocked, enableClick restores it after 0.5 s, GameController
				// ignores touches for 1.5 s, and the pause window opens after 0.5 s.
				allowTouch = false;
				GameController.instance.isTouchAvailable = true;
				StartCoroutine("enableClick");
				GameController.instance.DisableTouchForDelay(1.5f, true);
				GameController.instance.AddButtonTouchEffect(hit.transform);
				Invoke("showPauseDialog", 0.5f);
			}
		}
	}

	/// <summary>
	/// The pause window is not opened while the blood overlay is active, so it cannot open over the
	/// game-over sequence.
	/// </summary>
	void showPauseDialog(){
		if(!bloodBg.activeInHierarchy){
			GameObject win = GameController.instance.SpawnUIWindowFromResources ("Prefabs/UI/Pause");
			GameController.instance.PushWindow(win);
		}
	}

	IEnumerator enableClick(){
        yield return new WaitForSeconds(0.5f);
        allowTouch = true;
    }

	/// <summary>
	/// Releasing over the character stops dragging; a release elsewhere leaves allowMoveFingoo as
	/// it was.
	/// </summary>
	void touchUp (Vector2 pos) {
		Ray touchRay = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit2D hit = Physics2D.Raycast(touchRay.origin, touchRay.direction, 10f);

		if (hit.collider != null) {
			if(hit.transform.name.Contains("00_character")){
				allowMoveFingoo = false;
			}
		}
	}
    #endregion Touch Events

	/// <summary>
	/// Runs one countdown step from countCountDown, then increments it; each of steps 0 to 2 ends
	/// in endCountDown, which leads back here through nextAnimation until step 3 starts
	/// goAnimation.
	/// </summary>
	void startCountDown () {
		bladeYPosition = originalBladePosition;
		countDown.transform.position = new Vector3 (0, 0, countDown.transform.position.z);
		// Step 3 keeps the counter hidden; goAnimation shows it again after its random delay.
		if(countCountDown!=3){
			countDown.transform.GetComponent<Renderer>().material.color = new Color (1f, 1f, 1f, 1f);
			countDown.SetActive (true);
		}
		if (countCountDown == 0) {
			// Step 0 starts the seconds Timer from 1 for the round.
			seconds = 1;
			StartCoroutine ("Timer");
			if (GameController.instance.isSoundEnabled) {
				GameController.instance.GetComponent<AudioSource> ().PlayOneShot (audioThree);
			}
			countDown.transform.localPosition = new Vector3 (0f, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3 (1f, 1f, countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go [countCountDown];
			iTween.ScaleTo (countDown, iTween.Hash ("x", 0.5f, "y", 0.5f, "time", 0.3f, "easeType", iTween.EaseType.linear));
			// The second scale starts after the first 0.3 s shrink, so the sprite shrinks, then
			// grows to 2 while fading out, then hands over to endCountDown.
			iTween.ScaleTo (countDown, iTween.Hash ("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.3f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo (countDown, iTween.Hash ("alpha", 0f, "time", 0.3f, "delay", 0.3f));
		} else if (countCountDown == 1) {
			if (GameController.instance.isSoundEnabled) {
				GameController.instance.GetComponent<AudioSource> ().PlayOneShot (audioTwo);
			}
			countDown.transform.localPosition = new Vector3 (0f, 0.57f, countDown.transform.localPosition.z);
			// Steps 1 and 2 start transparent and fade in over 0.2 s while scaling to 1, before
			// the same shrink, grow and fade as step 0.
			countDown.transform.GetComponent<Renderer>().material.color = new Color (1f, 1f, 1f, 0f);
			spriteRendererCountDown.sprite = sprites321Go [countCountDown];
			iTween.ScaleTo (countDown, iTween.Hash ("x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			iTween.FadeTo (countDown, iTween.Hash ("alpha", 1f, "time", 0.2f));
			iTween.ScaleTo (countDown, iTween.Hash ("x", 0.5f, "y", 0.5f, "time", 0.3f, "delay", 0.2f, "easeType", iTween.EaseType.linear));
			iTween.ScaleTo (countDown, iTween.Hash ("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo (countDown, iTween.Hash ("alpha", 0f, "time", 0.3f, "delay", 0.5f));
		} else if (countCountDown == 2) {
			if (GameController.instance.isSoundEnabled) {
				GameController.instance.GetComponent<AudioSource> ().PlayOneShot (audioOne);
			}
			countDown.transform.localPosition = new Vector3 (0f, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.GetComponent<Renderer>().material.color = new Color (1f, 1f, 1f, 0f);
			countDown.transform.localScale = new Vector3 (0f, 0f, countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go [countCountDown];
			iTween.ScaleTo (countDown, iTween.Hash ("x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			iTween.FadeTo (countDown, iTween.Hash ("alpha", 1f, "time", 0.2f));
			iTween.ScaleTo (countDown, iTween.Hash ("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.3f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo (countDown, iTween.Hash ("alpha", 0f, "time", 0.3f, "delay", 0.3f));
		} else if (countCountDown == 3) {
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = sprites321Go [countCountDown];
			StartCoroutine ("goAnimation");
		}
		countCountDown++;
	}

	/// <summary>
	/// Waits a random 0 to 3 s before "Go" so the start cannot be timed, then flashes the last
	/// countdown sprite and calls startBladeFall when its scale tween ends.
	/// </summary>
	IEnumerator goAnimation () {
		float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
		yield return new WaitForSeconds (randomDelay);
		countDown.SetActive (true);
		if (GameController.instance.isSoundEnabled) {
			GameController.instance.GetComponent<AudioSource> ().PlayOneShot (audioGo);
		}
		countDown.transform.localPosition = new Vector3 (0f, 0.57f, countDown.transform.localPosition.z);
		countDown.transform.GetComponent<Renderer>().material.color = new Color (1f, 1f, 1f, 0f);
		countDown.transform.localScale = new Vector3 (2f, 2f, countDown.transform.localScale.z);
		iTween.ScaleTo (countDown, iTween.Hash ("x", 1f, "y", 1f, "time", 0.1f, "easeType", iTween.EaseType.linear));
		iTween.FadeTo (countDown, iTween.Hash ("alpha", 1f, "time", 0.1f));
		iTween.ScaleTo (countDown, iTween.Hash ("x", 0.5f, "y", 0.5f, "time", 0.15f, "delay", 0.1f, "easeType", iTween.EaseType.linear, "onComplete", "startBladeFall", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Animator-driven 3-2-1-Go sequence on img321Go, started one frame after the blade rest height
	/// is reset.
	/// </summary>
	IEnumerator Start321goAnimation () {
		bladeYPosition = originalBladePosition;
		yield return 0;
		iTween.Init (img321Go.gameObject);
		img321Go.gameObject.SetActive (true);
		StartCoroutine ("Animate321");
	}
	
	/// <summary>
	/// Shows sprites 0, 1 and 2 in turn with the ScaleAnim trigger; after the third it waits the
	/// same random delay as goAnimation, shows sprite 3 with CallGoAnim, and starts the first drop
	/// 0.2 s later.
	/// </summary>
	IEnumerator Animate321 () {
		img321Go.GetComponent<Animator> ().SetBool ("StopAll", false);
		img321Go.GetComponent<Animator> ().ResetTrigger ("Stop");
		int count = 0;
		while (count < 3) {
			img321Go.sprite = sprites321Go [count];
			img321Go.GetComponent<Animator> ().SetTrigger ("ScaleAnim");
			yield return new WaitForSeconds (img321Go.GetComponent<Animator> ().GetCurrentAnimatorClipInfo (0).Length);
			img321Go.GetComponent<Animator> ().SetTrigger ("Stop");
			if (count == 2) {
				float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
				yield return new WaitForSeconds (randomDelay);
				img321Go.sprite = sprites321Go [count + 1];
				img321Go.GetComponent<Animator> ().SetTrigger ("CallGoAnim");
				yield return new WaitForSeconds (0.2f);
				StartCoroutine ("startBladeFall");
			}
			count++;
		}
	}

	/// <summary>
	/// Starts the first drop of a round and resets the countdown counter so a later round counts
	/// from 3 again.
	/// </summary>
	void startBladeFall () {
		countDown.SetActive (false);
		bladeFallAnimation ();
		allowBladeFall = true;
		countCountDown = 0;
		// The equipped health power and helmet were applied in DisplayStart; here each is reported
		// through GameDataManager.setPowerCount and cleared in GamePlayController and PlayerPrefs,
		// so a retry or later round starts without them.
		if (GamePlayController.instance.current_health_power != 0) {
			GameDataManager.instance.setPowerCount ("Health", GamePlayController.instance.current_health_power, 1, 0);
			GamePlayController.instance.current_health_power = 0;
			PlayerPrefs.SetInt("current_health", 0);
		}
		if (GamePlayController.instance.current_helmet_weapon != 0) {
			GameDataManager.instance.setPowerCount ("Weapon", GamePlayController.instance.current_helmet_weapon, 1, 0);
			GamePlayController.instance.current_helmet_weapon = 0;
			PlayerPrefs.SetInt("current_helmet", 0);
		}
	}

	/// <summary>
	/// Starts one drop: re-arms the one-hit guard, picks a fall time and two of the three blades,
	/// counts the drop as a success, and spawns or hides the reward.
	/// </summary>
	void bladeFallAnimation () {
		wieldingHelmet.SetActive (false);
        fingerCutDone = true;
        fingerNotCut = true;
		if (GameController.instance.isSoundEnabled) {
			GameController.instance.GetComponent<AudioSource> ().PlayOneShot (audioBladeFall);
		}
		bladeSpeedFun ();
		// Random.Range with ints excludes the upper bound, so blade is 1, 2 or 3, and each value
		// leaves out one blade: 1 leaves blade1 up, 2 leaves blade2, 3 leaves blade3.
		int blade = UnityEngine.Random.Range (1, 4);
		switch (blade) {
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

		iTween.MoveTo (blade_Fall_1, iTween.Hash ("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear));
		// The second blade starts 0.1 s later and only its tween calls bladeReverseAnimation, so
		// the blades go back up once both have landed.
		iTween.MoveTo (blade_Fall_2, iTween.Hash ("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear, "delay", 0.1f, "onComplete", "bladeReverseAnimation", "oncompletetarget", gameObject));
		// Counted before generateReward, which checks the new value; every third count also
		// triggers the get-ready pause in the reverse methods.
		successCount++;
		// A reward is spawned only when the previous reverse took the ordinary branch, which sets
		// allowRewardGeneration again; otherwise any visible reward is hidden.
		if (allowRewardGeneration) {
			allowRewardGeneration = false;
			generateReward();
		}else{
			reward.SetActive (false);
			iTween.Stop(reward);
		}
	}

	/// <summary>
	/// Grows the countdown sprite to 3.36 by 3.06 while fading it over 0.25 s, then calls
	/// nextAnimation.
	/// </summary>
	void endCountDown () {
		iTween.ScaleTo (countDown, iTween.Hash ("x", 3.36f, "y", 3.06f, "time", countDownTime / 2f, "easeType", iTween.EaseType.linear, "onComplete", "nextAnimation", "oncompletetarget", gameObject));
		iTween.FadeTo (countDown, 0f, countDownTime / 2f);
	}

	/// <summary>
	/// Waits 0.01 s before step 3 and 0.2 s before the other steps, then runs the next countdown
	/// step.
	/// </summary>
	IEnumerator nextAnimation () {
		if(countCountDown == 3){
			yield return new WaitForSeconds (0.01f);
		}else{
			yield return new WaitForSeconds (0.2f);
		}
		startCountDown ();
	}

	/// <summary>
	/// Applies one hit for the current drop; fingerCutDone lets only the first call per drop
	/// through. A helmet with health left takes the hit instead of the character, and either way
	/// the blades are sent back up and the device vibrates.
	/// </summary>
	public void reduceCharacterHealth (bool allowSound) {
        if (fingerCutDone) {
            fingerCutDone = false;
            fingerNotCut = false;
            if (helmetHealth == 0) {
                characterHealth--;
                // The cut sound is skipped on the killing hit, where the game-over clips play
                // instead; the character's cut clip is loaded once and reused.
                if (GameController.instance.isSoundEnabled && allowSound && characterHealth != 0) {
                    if (audioFingooCut == null) {
                        audioFingooCut = Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-" + GamePlayController.instance.currentcharacter);
                    }
                    GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingooCut);
                }

                if (characterHealth < GamePlayController.instance.currenrCharacterHealth) {
                    // Integer percentage of remaining health: with a maximum of 3 and 2 left, 200
                    // / 3 gives 66, so the bar height becomes 0.66 of originalHealthBar.y.
                    reducePercent = characterHealth * 100 / GamePlayController.instance.currenrCharacterHealth;
                    reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent / 100));
                }
                // On death the timer, touch, pause and further drops stop, the countdown can be
                // started again, and bloodAnimation opens the game-over window.
                if (characterHealth == 0) {
                    if (GameController.instance.isSoundEnabled) {
                        GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGameOver_1);
                        GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGameOver_2);
                    }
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
                else {
                    StartCoroutine("characterBloodAnimation");
                    changeDamageCharacter(characterHealth);
                }
            }
            else {
                helmetHealth--;
                // The welding effect is moved under the character's current x before it is shown;
                // bladeFallAnimation hides it on the next drop.
                wieldingHelmet.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, wieldingHelmet.transform.localPosition.y, wieldingHelmet.transform.localPosition.z);
                wieldingHelmet.SetActive(true);
                if (helmetHealth != 0) {
                    // Helmet sprites exist per remaining health below 4, named as helmetName, "_"
                    // and the count, for example "Silver_2".
                    if (helmetHealth < 4) {
                        mHelmet.spriteId = mHelmet.GetSpriteIdByName(helmetName + "_" + helmetHealth);
                    }
                    // Helmet bar height is a percentage of 125: with a full helmet health of 5 and
                    // 3 left, 300 / 5 gives 60, so the height is 75.
                    reducePercent = helmetHealth * 100 / GamePlayController.instance.helmetHealth;
                    reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x, 125f * (reducePercent / 100));
                }
                else {
                    // With helmetHealth at 0 this sets the bar height to 0.
                    reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x, helmetHealth);

                    // When the helmet breaks, a Base object is placed at y -4.06 as a floor, the
                    // whole helmet's renderer is hidden, and its two halves fall under gravity
                    // pushed 50 units apart; deactivateHelmet clears them afterwards.
                    baseObject = (GameObject)Instantiate(Resources.Load("Prefabs/Helmets/Base"));
                    helmetLeftHalf = mCharacter.transform.GetChild(1).GetChild(0).gameObject;
                    helmetRightHalf = mCharacter.transform.GetChild(1).GetChild(1).gameObject;
                    baseObject.transform.position = new Vector3(baseObject.transform.position.x, -4.06f, GameObject.Find("img-Character").transform.GetChild(1).position.z);
                    mCharacter.transform.GetChild(1).GetComponent<Renderer>().enabled = false;
                    helmetLeftHalf.SetActive(true);
                    helmetRightHalf.SetActive(true);
                    helmetLeftHalf.GetComponent<Rigidbody>().useGravity = true;
                    helmetRightHalf.GetComponent<Rigidbody>().useGravity = true;
                    helmetLeftHalf.GetComponent<Rigidbody>().isKinematic = false;
                    helmetRightHalf.GetComponent<Rigidbody>().isKinematic = false;
                    helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50, 0, 0));
                    helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50, 0, 0));
                    StartCoroutine("deactivateHelmet");
                }
                if (GameController.instance.isSoundEnabled && allowSound) {
                    GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioHelmetCollide);
                }
            }
            bladeReverseAnimation_1(allowSound);
            GamePlayController.instance.vibrate();
        }
	}

	/// <summary>
	/// After 0.8 s the Base collider loses its physics material and the halves get a second push;
	/// 0.5 s later the halves and helmet are hidden, the Base is destroyed and the helmet bar is
	/// hidden.
	/// </summary>
	IEnumerator deactivateHelmet () {
		yield return new WaitForSeconds (0.8f);
		baseObject.GetComponent<BoxCollider> ().material = null;
		helmetLeftHalf.GetComponent<Rigidbody> ().AddForce (new Vector3 (-50, 0, 0));
		helmetRightHalf.GetComponent<Rigidbody> ().AddForce (new Vector3 (50, 0, 0));
		yield return new WaitForSeconds (0.5f);
		helmetLeftHalf.SetActive (false);
		helmetRightHalf.SetActive (false);
		Destroy (baseObject);
		mCharacter.transform.GetChild(1).gameObject.SetActive (false);
		GameObject.Find ("HelmetProgressBar").transform.gameObject.SetActive (false);
	}

	/// <summary>
	/// Shows a blood splash at the character's x, fades it out over 0.5 s, hides it at 0.6 s and
	/// restores full alpha so the next splash starts opaque.
	/// </summary>
	IEnumerator characterBloodAnimation () {
		mCharacterBlood.transform.localPosition = new Vector3 (mCharacter.transform.localPosition.x, mCharacterBlood.transform.localPosition.y, mCharacterBlood.transform.localPosition.z);
		mCharacterBlood.SetActive (true);
		iTween.FadeTo (mCharacterBlood, 0f, 0.5f);
		yield return new WaitForSeconds (0.6f);
		mCharacterBlood.SetActive (false);
		mCharacterBlood.transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// Shows the blood overlay, waits a frame, then opens the game-over window.
	/// </summary>
	IEnumerator bloodAnimation () {
		bloodBg.SetActive (true);
		yield return new WaitForSeconds (0.000001f);
		allowTouch = false;
		gameOverAnimation();
	}
    /// <summary>
    /// Spawns the game-over window only when no object named gameOver_Ios is found, and passes it
    /// the coins earned this round.
    /// </summary>
    public void gameOverAnimation() {
		if (GameObject.Find ("gameOver_Ios") == null) {
			GameObject win = GameController.instance.SpawnUIWindowFromResources ("Prefabs/UI/gameOver_Ios");
			GameController.instance.PushWindow(win);
            win.GetComponent<gameOver>().txtCoins.text = animationCoins.ToString();
		}
	}

	/// <summary>
	/// Sends the blades back up after a hit, as bladeReverseAnimation does after a drop lands, but
	/// plays its sounds only when allowSound is true.
	/// </summary>
	void bladeReverseAnimation_1 (bool allowSound) {
		if(GameController.instance.isSoundEnabled && allowSound){
			GameController.instance.GetComponent<AudioSource> ().PlayOneShot (audioBladeReverse);
		}
		// Every third success lowers the rest height by 0.1 while it is at or above bladeStopDown,
		// and while the character is alive the next drop goes through the get-ready banner instead
		// of beforeBladefall.
		if (successCount % 3 == 0 && successCount != 0) {
			if (bladeYPosition >= bladeStopDown) {
				bladeYPosition -= 0.1f;
			}
			if (characterHealth > 0 && allowGetReady) {
				iTween.MoveTo (blade_Fall_1, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyAnimation", "oncompletetarget", gameObject));
				iTween.MoveTo (blade_Fall_2, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
			} else {
				allowGetReady = true;
				iTween.MoveTo (blade_Fall_1, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo (blade_Fall_2, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
			}
		} else {
			// On ordinary successes the next drop follows through beforeBladefall while
			// allowBladeFall is true; after death it is false and the blades only return to rest.
			if(allowBladeFall){
				iTween.MoveTo (blade_Fall_1, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "beforeBladefall", "oncompletetarget", gameObject));
				iTween.MoveTo (blade_Fall_2, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
			}else{
				iTween.MoveTo (blade_Fall_1, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo (blade_Fall_2, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
			}
			// Set only on this branch, so a drop that follows a get-ready pause spawns no reward.
			allowRewardGeneration = true;
		}
		if (characterHealth > 0) {
			// While the character is alive it grows by 0.1 in scale and rises 0.1 over 0.2 s on
			// each reverse until its scale reaches 1, after which its height is pinned at -2.59.
			if(mCharacter.transform.localScale.x < 1f){
				iTween.ScaleTo (mCharacter, iTween.Hash ("x", mCharacter.transform.localScale.x + 0.1f, "y", mCharacter.transform.localScale.y + 0.1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo (mCharacter, iTween.Hash ("y", mCharacter.transform.position.y + 0.1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			}else{
				mCharacter.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, -2.59f, mCharacter.transform.localPosition.z);
			}
			StartCoroutine ("scoreUpdate");
		}
        // The laugh clip cycles 1, 2, 3 and back to 1 on each drop that cost no hit; the clip is
        // loaded again each time.
        if (fingerNotCut) {
            if (GameController.instance.isSoundEnabled && allowSound) {
                audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh" + fingooSound);
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingooHappy);
            }
            fingooSound++;
            if (fingooSound > 3) {
                fingooSound = 1;
            }
        }
	}

	/// <summary>
	/// Called when the second falling blade lands; mirrors bladeReverseAnimation_1 with sounds
	/// governed only by the global sound setting.
	/// </summary>
	void bladeReverseAnimation () {
		if (GameController.instance.isSoundEnabled) {
			GameController.instance.GetComponent<AudioSource> ().PlayOneShot (audioBladeReverse);
		}
		if (successCount % 3 == 0 && successCount != 0) {
			if (bladeYPosition >= bladeStopDown) {
				bladeYPosition -= 0.1f;
			}
			if (characterHealth > 0 && allowGetReady) {
				iTween.MoveTo (blade_Fall_1, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyAnimation", "oncompletetarget", gameObject));
				iTween.MoveTo (blade_Fall_2, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
			} else {
				allowGetReady = true;
				iTween.MoveTo (blade_Fall_1, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo (blade_Fall_2, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
			}
		} else {
			if(allowBladeFall){
				iTween.MoveTo (blade_Fall_1, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "beforeBladefall", "oncompletetarget", gameObject));
				iTween.MoveTo (blade_Fall_2, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
			}else{
				iTween.MoveTo (blade_Fall_1, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo (blade_Fall_2, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 0.1f));
			}
			allowRewardGeneration = true;
		}
		if (characterHealth > 0) {
			if(mCharacter.transform.localScale.x < 1f){
				iTween.ScaleTo (mCharacter, iTween.Hash ("x", mCharacter.transform.localScale.x + 0.1f, "y", mCharacter.transform.localScale.y + 0.1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo (mCharacter, iTween.Hash ("y", mCharacter.transform.position.y + 0.1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			}else{
				mCharacter.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, -2.59f, mCharacter.transform.localPosition.z);
			}
			StartCoroutine ("scoreUpdate");
		}
        if (fingerNotCut) {
            if (GameController.instance.isSoundEnabled) {
                audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh" + fingooSound);
                GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingooHappy);
            }
            fingooSound++;
            if (fingooSound > 3) {
                fingooSound = 1;
            }
        }
	}

	/// <summary>
	/// Picks the fall time (in seconds) for the next drop from the success count: below 3, below 7,
	/// below 12, below 15, then 15 and up. Outside super star mode the value used comes from the
	/// Constants min/max strings parsed on the last line. For example, at a count of 8 it is a random time
	/// between 0.40 and 0.55 s.
	/// </summary>
	void bladeSpeedFun () {
		// Below 3 outside super star mode the strings are left as they are, so the starting range
		// set by Start or retryGame applies.
		if (successCount < 3) {
			if (isSuperStarMode) {
				bladeSpeed = UnityEngine.Random.Range (0.6f, 0.7f);
			} else {
			}
		} else if (successCount < 7) {
			if (isSuperStarMode) {
				bladeSpeed = UnityEngine.Random.Range (0.4f, 0.6f);
			} else {
				Constants.TranBSpeedMin = "0.55";
				Constants.TranBSpeedMax = "0.75";
			}
		} else if (successCount < 12) {
			if (isSuperStarMode) {
				bladeSpeed = UnityEngine.Random.Range (0.2f, 0.4f);
			} else {
				Constants.TranBSpeedMin = "0.40";
				Constants.TranBSpeedMax = "0.55";
			}
		} else if (successCount < 15) {
			if (isSuperStarMode) {
				bladeSpeed = UnityEngine.Random.Range (0.15f, 0.18f);
			} else {
				Constants.TranBSpeedMin = "0.25";
				Constants.TranBSpeedMax = "0.45";
			}
		} else {
			if (isSuperStarMode) {
				bladeSpeed = UnityEngine.Random.Range (0.03f, 0.1f);
			} else {
				Constants.TranBSpeedMin = "0.15";
				Constants.TranBSpeedMax = "0.30";
			}
		}
		// The strings are parsed with the invariant culture so the "." decimal separator reads the
		// same on every device locale.
		if (!isSuperStarMode)
			bladeSpeed = UnityEngine.Random.Range (float.Parse (Constants.TranBSpeedMin, CultureInfo.InvariantCulture), float.Parse (Constants.TranBSpeedMax, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Chooses and places the reward for the current drop: a health pickup on every 12th success if
	/// the character is hurt, otherwise a coin of type 1 to 3.
	/// </summary>
	void generateReward () {
		if (successCount % 12 == 0 && characterHealth < GamePlayController.instance.currenrCharacterHealth) {
			coinsType = 4;
			spriteRendererReward.sprite = spriteHealth;
		} else {
			// Random.Range(1, 4) gives 1, 2 or 3; all three show the gold sprite, and rewardGiven
			// treats all three the same.
			coinsType = UnityEngine.Random.Range (1, 4);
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

		float randomX = 0f;


		// The reward is kept at least 1 unit from the character: with the character at x 1.0 and a
		// roll of 1.4, it moves to 2.5, which passes maxPos, so it goes to -0.5 instead.
		randomX = UnityEngine.Random.Range (minPos, maxPos);
			if (Mathf.Abs (mCharacter.transform.position.x - randomX) < 1f) {
				randomX = mCharacter.transform.position.x + 1.5f;
				if (maxPos < randomX) {
					randomX = mCharacter.transform.position.x - 1.5f;
				}
			}

		reward.transform.position = new Vector3(randomX, reward.gameObject.transform.position.y, reward.gameObject.transform.position.z);
		reward.SetActive (true);
		iTween.Stop (reward);
		// The reward rocks 30 degrees in a ping-pong loop, and rewardEnd hides it after 1 s unless
		// it is collected first.
		iTween.RotateTo (reward, iTween.Hash ("z", 30, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		StartCoroutine ("rewardEnd");
	}

	/// <summary>
	/// Hides the reward and stops its rocking 1 s after it appears.
	/// </summary>
	IEnumerator rewardEnd () {
		yield return new WaitForSeconds (1f);
		reward.SetActive (false);
		iTween.Stop (reward);
	}

	/// <summary>
	/// Adds the score for this drop after 0.35 s, updates the best score, and counts the displayed
	/// score up in accelerating steps.
	/// </summary>
	IEnumerator scoreUpdate () {
		yield return new WaitForSeconds (0.35f);
		if (characterHealth > 0) {
			// The points come from GamePlayController.calculateScore using this drop's fall time.
			int totalScore = score + GamePlayController.instance.calculateScore (bladeSpeed);
			int incrementalValue = Math.Max(totalScore / 30, 1);
			if (PlayerPrefs.GetInt ("TransformerBestScore", 0) < totalScore) {
				// The ribbons and sound fire only once per round and only when a previous best
				// exists; a first ever score sets the best without them.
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
				PlayerPrefs.SetInt ("TransformerBestScore", bestScore);
				GameDataManager.instance.setlevelDataField ("bestScore", 6, bestScore);
			}
			// The added step grows by incrementalValue each tick: from 0 to a total of 60 the step
			// is 2, so the shown score goes 0, 2, 6, 12, 20, 30, 42, 56, 72 before the exact total
			// is set.
			for (int i = 0; score < totalScore; i += incrementalValue) {
				score += i;
				txtScore.text = score.ToString();
				yield return new WaitForSeconds (0.1f);
			}
			score = totalScore;
			txtScore.text = score.ToString();
		}
	}

	/// <summary>
	/// Waits GamePlayController's survival_dealy before the next drop.
	/// </summary>
	IEnumerator beforeBladefall () {
		yield return new WaitForSeconds (GamePlayController.instance.survival_dealy);
		bladeFallAnimation ();
	}

    /// <summary>
    /// Slides the get-ready sprite in from x 7 to 0 over 0.25 s, then hands over to
    /// getReadyEndAnimation.
    /// </summary>
    void getReadyAnimation() {
		spriteRendererCountDown.sprite = SpriteCountGetReady;
		countDown.SetActive (true);
        
        countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
        countDown.transform.localScale = new Vector3(1f, 1f, countDown.transform.localScale.z);
        iTween.MoveBy(countDown, iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", gameObject));
    }

    void getReadyEndAnimation() {
		if (GameController.instance.isSoundEnabled) {
			GameController.instance.GetComponent<AudioSource> ().PlayOneShot (audioGetReady);
		}
        // After a 0.25 s hold the sprite slides 7 units further left and off screen, then the next
        // drop starts directly, without beforeBladefall's delay.
        iTween.MoveBy(countDown, iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "delay", 0.25f, "onComplete", "bladeFallAnimation", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Adds one to seconds every second until StopCoroutine on death or the object stops its
    /// coroutines.
    /// </summary>
    IEnumerator Timer () {
        while (true) {
            yield return new WaitForSeconds(1);
            seconds++;
        }
    }

	/// <summary>
	/// Public entry for collecting the current reward; the work runs in the rewardGiven coroutine.
	/// </summary>
	public void giveReward () {
		StartCoroutine ("rewardGiven");
	}

	/// <summary>
	/// Applies the collected reward after 0.1 s: type 4 heals 2 and pays no coins, others pay coins
	/// from the collect count.
	/// </summary>
	IEnumerator rewardGiven (){
		coinCollectCount += 1;
		int animationCoins_Update = 0;
		if (GameController.instance.isSoundEnabled) {
			GameController.instance.GetComponent<AudioSource> ().PlayOneShot (audioGetCoins);
		}
		yield return new WaitForSeconds (0.1f);
		if (coinsType == 4) {
			characterHealth += 2;
			// Up to the maximum the bar and sprite follow the new health; above it the bar is
			// shown full while characterHealth keeps the higher value.
			if (characterHealth <= GamePlayController.instance.currenrCharacterHealth) {
				reducePercent = characterHealth * 100 / GamePlayController.instance.currenrCharacterHealth;
				reduceHealth.dimensions = new Vector2 (reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent / 100));
				changeDamageCharacter (characterHealth);
			} else {
				reduceHealth.dimensions = originalHealthBar;
				changeDamageCharacter (characterHealth);
			}
		} else if (coinCollectCount % 3 == 0) {
			animationCoins_Update = 7;
		} else if (coinCollectCount % 5 == 0) {
			animationCoins_Update = 10;
		} else {
			animationCoins_Update = 5;
		}
		reward.SetActive (false);
		// The amount goes both to the saved coin total and to this round's counter shown on screen
		// and passed to the game-over window.
		GameController.Coins += animationCoins_Update;
		animationCoins += animationCoins_Update;
		txtCoins.text = animationCoins.ToString();
		GameController.instance.UpdateGameCurrencyFromConstans (0);
		heartHeal.SetActive (false);
		coinCollect.SetActive (false);
		if (coinsType == 4) {
			heartHeal.transform.position = new Vector3 (reward.transform.position.x, reward.transform.position.y, heartHeal.transform.position.z);
			heartHeal.SetActive (true);
		} else {
			coinCollect.transform.position = new Vector3 (reward.transform.position.x, reward.transform.position.y, coinCollect.transform.position.z);
			coinCollect.SetActive (true);
			yield return new WaitForSeconds (0.25f);
			showAmountAnimation(animationCoins_Update);
		}
	}

	/// <summary>
	/// Shows the amount as "N+" at the reward's x, grows it to 1.5 over 0.25 s, then
	/// endRewardAmountAnimation shrinks it to 0.5 and deactivateText hides it.
	/// </summary>
	void showAmountAnimation (int coincount) {
		if (txtRewardAnimation == null) {
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh> ();
		}
		txtRewardAnimation.text = coincount.ToString() + "+";
		textRewardAnimation.transform.localPosition = new Vector3 (reward.transform.localPosition.x, -2.07f, textRewardAnimation.transform.localPosition.z);
		textRewardAnimation.SetActive (true);
		iTween.ScaleTo (textRewardAnimation, iTween.Hash ("x", 1.5f, "y", 1.5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "endRewardAmountAnimation", "oncompletetarget", gameObject));
	}

	void endRewardAmountAnimation () {
		iTween.ScaleTo (textRewardAnimation, iTween.Hash ("x", 0.5f, "y", 0.5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "deactivateText", "oncompletetarget", gameObject));
	}

	void deactivateText () {
		textRewardAnimation.SetActive (false);
	}

	/// <summary>
	/// The sprite suffix is the number of health points lost: with a maximum of 3 and 1 left it
	/// loads "-2"; above the maximum the difference is negative and "-0" is used.
	/// </summary>
	void changeDamageCharacter (int characterHealth) {
		Sprite tmpSprite = Resources.Load<Sprite> ("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-" + (GamePlayController.instance.currenrCharacterHealth - characterHealth));
		if (GamePlayController.instance.currenrCharacterHealth - characterHealth < 0) {
			tmpSprite = Resources.Load<Sprite> ("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-0");
		}
		// A sprite that fails to load leaves the current look unchanged.
		if (tmpSprite != null) {
			spriteRendererCharacter.sprite = tmpSprite;

		}
		tmpSprite = null;
	}

	/// <summary>
	/// Lets touches act again, as after the pause window closes.
	/// </summary>
	public void resumeGamePlay () {
		allowTouch = true;
	}


	/// <summary>
	/// When the app is sent to the background mid-play with no pause or game-over window found, it
	/// pauses the same way as the pause button.
	/// </summary>
	void OnApplicationPause (bool pause) {
		if(pause && allowTouch && !GameController.instance.isGamePaused && GameObject.Find("Pause")==null && GameObject.Find("gameOver_Ios")==null && allowTouch){
			allowTouch = false;
			GameController.instance.isTouchAvailable = true;
			StartCoroutine("enableClick");
			GameController.instance.DisableTouchForDelay(1.5f, true);
			Invoke("showPauseDialog", 0.5f);
		}						   
	}

}
