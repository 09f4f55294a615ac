/*
 * Runs one round of a game in which the player drags a character sideways under three blades, one
 * of which drops at random each turn, and the round adds score and coins. Gesture events drive
 * dragging and button taps. The first touch on the character starts a three-two-one-Go countdown,
 * chained through iTween onComplete callbacks, and the countdown ends in bladeFallAnimation. A
 * fall either ends with an outside call to reduceCharacterHealth, which sets checkFingooCut, sends
 * the blade back up and adds score, or it runs to the end with the flag still clear, which leads
 * to game over. Shared flags such as allowTouch, allowMoveFingoo and checkAnimationStarted gate
 * input between these stages, and every callback relies on the child objects that Start fetches by
 * index.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BeaKillerMode : MonoBehaviour {

	public AudioClip audioThree;
	public AudioClip audioTwo;
	public AudioClip audioOne;
	public AudioClip audioGo;
	public AudioClip audioGetReady;
	public AudioClip audioBladeReverse;
	public AudioClip audioBladeFall;
	public AudioClip audioGetCoins;

	/// <summary>
	/// Dragging moves the character only while this is true. Touching the character sets it;
	/// releasing over the character, restarting and game over clear it.
	/// </summary>
	bool allowMoveFingoo = false;
	/// <summary>
	/// Cleared at the start of each fall and set by reduceCharacterHealth. bladeReverseAnimation
	/// reads it to choose between continuing the round and ending it.
	/// </summary>
	bool checkFingooCut = false;
	/// <summary>
	/// True when the next touch on the character must begin a fresh countdown. restartGamePlay and
	/// resetGamePlayAfterSecondChance set it again.
	/// </summary>
	bool checkAnimationStarted = true;
	bool allowTouch = true;
	/// <summary>
	/// When false, the next get-ready banner is skipped once. The else branch of
	/// bladeReverseAnimation sets it back to true.
	/// </summary>
	bool allowGetReady = true;
	/// <summary>
	/// Decides whether seconds restarts at 1 when a countdown begins. It is false after a second
	/// chance, so the elapsed time carries on.
	/// </summary>
	bool resetTimer = true;
	bool isPauseScreenAllowed = true;
	[HideInInspector] public bool allowPauseScreen = true;

	/// <summary>
	/// 1 is silver, 2 gold and 3 ruby, as chosen in generateReward. rewardGiven turns these into
	/// 500, 2000 or 5000 coins.
	/// </summary>
	int coinsType;
	int character;
	/// <summary>
	/// Index of the next damage sprite to load. changeDamageCharacter keeps it between 0 and 3.
	/// </summary>
	int characterHealth;
	/// <summary>
	/// Countdown step from 0 to 3. startCountDown advances it, and startBladeFall sets it back to
	/// 0.
	/// </summary>
	int countCountDown;

	[HideInInspector] public int seconds = 1;
	[HideInInspector] public int score;
	[HideInInspector] public int bestScore;
	[HideInInspector] public int successCount;
	[HideInInspector] public int onceShown;

	/// <summary>
	/// World x limits used both for dragging and for placing rewards.
	/// </summary>
	float minPos = -2.35f;
	float maxPos = 2.29f;
	float buttonEffectTime = 0.5f;
	/// <summary>
	/// Each digit shrinks for half of this time, then grows and fades for the other half.
	/// </summary>
	float countDownTime = 0.5f;
	float playTime;
	/// <summary>
	/// Duration in seconds of the fall tween, so a smaller value means a faster blade.
	/// bladeSpeedFun sets it.
	/// </summary>
	float bladeSpeed = 1;
	/// <summary>
	/// Resting y of the blades. bladeYPosition starts here each countdown, and
	/// bladeReverseAnimation lowers it in 0.1 steps until it passes below bladeStopDown.
	/// </summary>
	float originalBladePosition = 7.27f;
	float bladeYPosition;
	float bladeFallY = 1.14f;
	float bladeStopDown = 5.4f;

	GameObject blade1;
	GameObject blade2;
	GameObject blade3;
	GameObject blade;
	GameObject countDown;
	GameObject reward;
	GameObject rewardStars;
	GameObject mCharacter;
	GameObject instructions;
	GameObject fingooBlood;
	GameObject textRewardAnimation;

	TextMesh txtScore;
	TextMesh txtCoins;
	tk2dTextMesh txtRewardAnimation;

	Ray ray;
	RaycastHit hit;

	SpriteRenderer spriteRendererCountDown;
	SpriteRenderer spriteRendererReward;
	SpriteRenderer spriteRendererCharacter;

	public Sprite spriteThree;
	public Sprite spriteTwo;
	public Sprite spriteOne;
	public Sprite spriteGo;
	public Sprite spriteGetReady;
	public Sprite spriteGold;
	public Sprite spriteSilver;
	public Sprite spriteRuby;

	void OnEnable()
	{
		// Mouse button 1 down and up go to the same handlers as touches. OnDisable removes the
		// same five subscriptions.
		Gesture.onTouchDownE += new Gesture.TouchDownHandler(onTouchDownE);
		Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(onTouchDownE);
		Gesture.onTouchUpE += new Gesture.TouchUpHandler(touchUp);
		Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler(touchUp);
		Gesture.onDraggingE += new Gesture.DraggingHandler(onDraggingE);
		// The banner's z is set to -0.1 while this mode is enabled, and OnDisable restores it to
		// 8.9.
		GameObject go = GameObject.Find ("BannerAd");
		if (go != null) {
			go.transform.position = new Vector3(go.transform.position.x,go.transform.position.y,-0.1f); 
		}
	}

	void OnDisable()
	{
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler(onTouchDownE);
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(onTouchDownE);
		Gesture.onTouchUpE -= new Gesture.TouchUpHandler(touchUp);
		Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler(touchUp);
		Gesture.onDraggingE -= new Gesture.DraggingHandler(onDraggingE);
		GameObject go = GameObject.Find ("BannerAd");
		if (go != null) {
			go.transform.position = new Vector3(go.transform.position.x,go.transform.position.y,8.9f);
		}
	}
	
	void onDraggingE(DragInfo dragInfo)
	{
		if (allowMoveFingoo && allowTouch && !Constants.isGamePaused) {
			// Only x follows the finger; the character keeps its y and z. A point outside
			// minPos..maxPos is ignored, so the character stays at its last in-range x.
			Vector3 localPos = Camera.main.ScreenToWorldPoint (dragInfo.pos);
			if (localPos.x > minPos && localPos.x <  maxPos) {
				mCharacter.transform.position = new Vector3 (localPos.x,mCharacter.transform.position.y, mCharacter.transform.position.z);
			}
		}
	}

	public void giveReward()
	{
		// Started by name so that gameOverAnimation can stop it with StopCoroutine("rewardGiven").
		StartCoroutine("rewardGiven");
	}

	IEnumerator rewardGiven()
	{
		int animationCoins = 0;

		if (Constants.SOUND_STATUS == 0)
		{
			transform.audio.PlayOneShot(audioGetCoins);
		}


		yield return new WaitForSeconds (0.1f);
		// Any other coinsType adds 0 coins.
		if (coinsType == 1) {
			animationCoins = 500;
		} else if(coinsType == 2) {
			animationCoins = 2000;
		} else if(coinsType == 3) {
			animationCoins = 5000;
		}
		reward.SetActive (false);
		rewardStars.transform.renderer.material.color = new Color (1f, 1f, 1f, 1f);
		rewardStars.transform.localScale = new Vector3 (1f, 1f, rewardStars.transform.localScale.z);
		rewardStars.transform.position = new Vector3 (reward.transform.position.x, reward.transform.position.y, rewardStars.transform.position.z);
		rewardStars.SetActive (true);
		// For coinsType 4 the star burst runs with no amount text. Types 1 to 3 go on to
		// showAmountAnimation when the scale ends.
		if (coinsType != 4) {
			iTween.ScaleBy (rewardStars, iTween.Hash ("x", 2f,"y", 2f, "time",0.25f, "easeType", iTween.EaseType.linear, "OnComplete","showAmountAnimation","onCompleteTarget",this.gameObject));
		}else{
			iTween.ScaleBy (rewardStars, iTween.Hash ("x", 2f,"y", 2f, "time",0.25f, "easeType", iTween.EaseType.linear));
		}
		iTween.FadeTo (rewardStars, 0f, 0.3f);
			// Coins are credited here, before the amount text has been shown.
			Constants.coins += animationCoins;
			txtCoins.text = Constants.coins.ToString ();
		

	}

	void showAmountAnimation()
	{
		
		rewardStars.SetActive (false);
		// If the cached reference is null, it is fetched again from child 13.
		if (txtRewardAnimation == null) {
			txtRewardAnimation = transform.GetChild (13).gameObject.GetComponent<tk2dTextMesh> ();
		}
		if (coinsType == 1) {
			txtRewardAnimation.textureGradient = 0;
			txtRewardAnimation.text = "500+";
			txtRewardAnimation.Commit ();
		} else if(coinsType == 2) {
			txtRewardAnimation.textureGradient = 2;
			txtRewardAnimation.text = "2000+";
			txtRewardAnimation.Commit ();
		} else if(coinsType == 3) {
			txtRewardAnimation.textureGradient = 4;
			txtRewardAnimation.text = "5000+";
			txtRewardAnimation.Commit ();
		}  
		// The text takes the reward's local x. Its y is -2.07 times the current camera aspect
		// multiplier.
		textRewardAnimation.transform.localPosition = new Vector3(reward.transform.localPosition.x,-2.07f*CameraAspectSetter.CurrentCameraAspectMultiplier,textRewardAnimation.transform.localPosition.z);
		textRewardAnimation.SetActive (true);
		// The text grows to 1.5, endRewardAmountAnimation shrinks it to 0.5, and then
		// deactivateText hides it, each step taking 0.25 s.
		iTween.ScaleTo (textRewardAnimation, iTween.Hash ("x", 1.5f,"y", 1.5f, "time",0.25f, "easeType", iTween.EaseType.linear, "onComplete","endRewardAmountAnimation","oncompletetarget",this.gameObject));
	}

	void endRewardAmountAnimation()
	{
		iTween.ScaleTo (textRewardAnimation, iTween.Hash ("x", 0.5f,"y", 0.5f, "time",0.25f, "easeType", iTween.EaseType.linear, "onComplete", "deactivateText","oncompletetarget",this.gameObject));
	}

	void deactivateText()
	{
		textRewardAnimation.SetActive (false);
	}
	public void reduceCharacterHealth()
	{
		// Hits while allowTouch is false, such as during pause or after game over, change nothing.
		// The blade reverses at once instead of waiting for its fall tween to finish.
		if(allowTouch)
		{
			Gamedata_Manager.mlist_modeDetails [6].success_attempt++ ;
			checkFingooCut = true;
			StartCoroutine ("fingooBloodAnimation");
			bladeReverseAnimation ();
			changeDamageCharacter ();
		}

	}

	IEnumerator fingooBloodAnimation()
	{ 
		Constants.vibrate ();
		fingooBlood.transform.position = new Vector3 (mCharacter.transform.position.x, fingooBlood.transform.position.y,fingooBlood.transform.position.z);
		fingooBlood.SetActive (true);
		// The 0.6 s wait lets the 0.5 s fade finish before the blood is hidden. Restoring alpha to
		// 1 afterwards makes the next showing visible.
		yield return new WaitForSeconds (0.1f);
		iTween.FadeTo (fingooBlood, 0f, 0.5f);
		yield return new WaitForSeconds (0.6f);
		fingooBlood.SetActive(false);
		iTween.FadeTo (fingooBlood, 1f, 0.1f);
	}

	void changeDamageCharacter()
	{
		// The sprite is loaded with the health value from before the increment. The first hit
		// loads "-0" and sets health to 1; the fourth and later hits load "-3". If the load
		// returns null, the current sprite stays.
		Sprite damageCharacter = (Sprite)Resources.Load ("CharactersSprite/damagecharacter-"+character+"-"+characterHealth, typeof(Sprite));

		if (characterHealth < 3) {
			characterHealth++;
		}
		if (damageCharacter != null) {
			spriteRendererCharacter.sprite = damageCharacter;
			Constants.damageCharacter = spriteRendererCharacter.sprite;
		}
		damageCharacter = null;
	}
	
	/// <summary>
	/// Resets score, health, the character sprite and the blade heights, so the next touch on the
	/// character starts a new countdown. seconds resets there because resetTimer is true.
	/// </summary>
	public void restartGamePlay()
	{
		resetTimer = true;
		allowTouch = true;
		score = 0;
		successCount = 0;
		characterHealth = 0;
		reward.SetActive (false);
		txtScore.text = score.ToString ();
		iTween.Stop (reward);
		allowMoveFingoo = false;

		spriteRendererCharacter.sprite = (Sprite)Resources.Load ("CharactersSprite/damagecharacter-"+character+"-0", typeof(Sprite));

		blade1.transform.position = new Vector3 (blade1.transform.position.x, originalBladePosition, blade1.transform.position.z);
		blade2.transform.position = new Vector3 (blade2.transform.position.x ,originalBladePosition, blade2.transform.position.z);
		blade3.transform.position = new Vector3 (blade3.transform.position.x, originalBladePosition, blade3.transform.position.z);
		checkAnimationStarted = true;

	}

	void onTouchDownE(Vector2 pos)
	{
		// The ray reaches 20 world units. Any touch, whether it hits or misses, hides the
		// instructions unless the game is paused.
		ray = Camera.main.ScreenPointToRay(pos); 

		if(Physics.Raycast(ray,out hit, 20))
		{
			if (instructions.activeSelf && !Constants.isGamePaused) {
				instructions.SetActive (false);
			}
			if (hit.transform.name.Contains("00_character") && allowTouch) {
				
				// Only the first touch after a reset starts the countdown. playTime adds a random
				// 0 to 1.8 s wait before "Go".
				if (checkAnimationStarted) {
					checkAnimationStarted = false;
					playTime = UnityEngine.Random.Range (0f, 1.8f);
					startCountDown ();
				}
				allowMoveFingoo = true;
			} 
			else if(hit.transform.name.Contains("00_pauseButton"))
			{
				Debug.LogError("Checking Pause Button Click: " +isPauseScreenAllowed);
				if(allowTouch && isPauseScreenAllowed)
				{
					// Clearing allowTouch blocks further taps, drags and blade hits until
					// resumeGamePlay. The dialog opens after 0.5 s, matching buttonEffectTime.
					allowTouch = false;
					if(Constants.SOUND_STATUS == 0)
					{
						GameController.instance.OnBtnClickSound();
					}
					GameController.instance.AddButtonTouchEffect(hit.transform.gameObject, buttonEffectTime);

					Invoke ("showPauseDialog",0.5f);
				}
			}
            else if (hit.transform.name.Contains("BannerAd") && allowTouch && PlayerPrefs.GetInt("AnyInAppDone", 0) == 0)
            {
                Constants.onButtonClick(hit);
            }
		}
		else if (instructions.activeSelf && !Constants.isGamePaused) {
			instructions.SetActive (false);
		}
	}
	/// <summary>
	/// Each call shows one step and increments countCountDown. Steps 0 to 2 shrink the digit;
	/// endCountDown then calls nextAnimation, which calls this method again, so the steps run 0, 1,
	/// 2, 3. Step 3 starts goAnimation instead.
	/// </summary>
	void startCountDown()
	{
		checkFingooCut = false;
		bladeYPosition = originalBladePosition;
		countDown.transform.position = new Vector3 (0f, 0f, countDown.transform.position.z);
		// At step 3 the object stays hidden here, and goAnimation shows it later.
		if (countCountDown != 3) {
			countDown.transform.renderer.material.color = new Color (1f, 1f, 1f, 1f);
			countDown.SetActive (true);
		}
		if (countCountDown == 0) {
			if (resetTimer) {
				seconds = 1;
			}
			// The seconds timer starts only at the first step.
			StartCoroutine("Timer");
			allowMoveFingoo = true;	
			spriteRendererCountDown.sprite = spriteThree;
			countDown.transform.localScale = new Vector3 (3.36f, 3.06f,countDown.transform.localScale.z);
			if (Constants.SOUND_STATUS == 0)
			{
				transform.gameObject.audio.PlayOneShot(audioThree);
			}
			iTween.ScaleTo (countDown, iTween.Hash ("x", 0.9f,"y", 0.9f, "time",countDownTime/2, "easeType", iTween.EaseType.linear, "onComplete","endCountDown","oncompletetarget",this.gameObject));
		}else if (countCountDown == 1) {
			if (Constants.SOUND_STATUS == 0)
			{
				transform.gameObject.audio.PlayOneShot(audioTwo);
			}
			spriteRendererCountDown.sprite = spriteTwo;
			iTween.ScaleTo (countDown, iTween.Hash ("x", 0.9f,"y", 0.9f, "time",countDownTime/2, "easeType", iTween.EaseType.linear, "onComplete","endCountDown","oncompletetarget",this.gameObject));
		}else if (countCountDown == 2) {
			if (Constants.SOUND_STATUS == 0)
			{
				transform.gameObject.audio.PlayOneShot(audioOne);
			}
			spriteRendererCountDown.sprite = spriteOne;
			iTween.ScaleTo (countDown, iTween.Hash ("x", 0.9f,"y", 0.9f, "time",countDownTime/2, "easeType", iTween.EaseType.linear, "onComplete","endCountDown","oncompletetarget",this.gameObject));
		}else if (countCountDown == 3) {
			countDown.SetActive (false);
			spriteRendererCountDown.sprite = spriteGo;
			StartCoroutine("goAnimation");
		}
		countCountDown++;
	}

	void endCountDown()
	{
		iTween.ScaleTo (countDown, iTween.Hash ("x", 3.36f,"y", 3.06f, "time",countDownTime/2, "easeType", iTween.EaseType.linear, "onComplete","nextAnimation","oncompletetarget",this.gameObject));
		iTween.FadeTo (countDown, 0f, countDownTime/2);
	}
	/// <summary>
	/// After the "one" digit the counter is already 3, so "Go" follows after 0.01 s. Between other
	/// digits the wait is 0.3 s.
	/// </summary>
	IEnumerator nextAnimation()
	{
		if (countCountDown == 3) {
			yield return new WaitForSeconds (0.01f);
		} else {
			yield return new WaitForSeconds (0.3f);
		}
		startCountDown ();
	}

	IEnumerator goAnimation()
	{
		iTween.FadeTo (countDown, 1f, 0.01f);
		countDown.transform.localScale = new Vector3 (2.36f, 2.06f,countDown.transform.localScale.z);
		// The random playTime chosen on touch delays the "Go" sound and sprite.
		yield return new WaitForSeconds (playTime);
		if (Constants.SOUND_STATUS == 0)
		{
			transform.gameObject.audio.PlayOneShot(audioGo);
		}
		yield return new WaitForSeconds (0.1f);
		countDown.SetActive (true);
		iTween.ScaleTo (countDown, iTween.Hash ("x", 1f,"y", 1f, "time",0.3f, "easeType", iTween.EaseType.linear, "onComplete","startBladeFall","oncompletetarget",this.gameObject));
	}

	void startBladeFall()
	{
		countDown.SetActive (false);
		bladeFallAnimation ();
		// Setting the counter back to 0 makes the next countdown start again at three.
		countCountDown = 0;
	}

	void showPauseDialog()
	{
		// The pause dialog does not open while a game-over window exists.
		if(!GameObject.Find("ClassicGameOver"))
		{
			GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/PauseDialog/PauseScreen"));
		}
	}

	public void resumeGamePlay()
	{
		allowPauseScreen = true;
		allowTouch = true;
	}

	void touchUp(Vector2 pos)
	{
		// Releasing over the character stops dragging. A release anywhere else leaves dragging
		// enabled.
		ray = Camera.main.ScreenPointToRay(pos); 
		
		if(Physics.Raycast(ray,out hit, 20))
		{
			
			if (hit.transform.name.Contains("00_character")) {  
				allowMoveFingoo = false;
			}
		}
		
	}
	/// <summary>
	/// Start relies on the child order: 3 to 5 are blades, 6 holds the character, 7 is the HUD
	/// (child 2 score, child 4 coins), 8 the countdown, 9 the reward, 10 the stars, 11 the
	/// instructions, 12 the blood and 13 the reward text.
	/// </summary>
	void Start ()
	{
		bestScore = PlayerPrefs.GetInt ("BeAKillerBestScore", 0);
		if (Constants.SOUND_STATUS == 0)
		{

            transform.root.gameObject.audio.Play();
		}

		mCharacter = transform.GetChild (6).gameObject;
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Characters/00_character_0"));
		go.transform.parent = mCharacter.transform;
		// The name must contain "00_character" for the raycast checks in onTouchDownE and touchUp
		// to match.
		go.transform.name = "00_character";
		go.transform.localPosition = new Vector3(0f,0.1f,0f);
		BoxCollider boxColider = go.transform.GetComponent<BoxCollider> ();
		boxColider.size = new Vector3 (1.26f, boxColider.size.y,boxColider.size.z);
		spriteRendererCharacter = go.transform.GetComponent<SpriteRenderer> ();

		spriteRendererCharacter.sprite = (Sprite)Resources.Load ("CharactersSprite/damagecharacter-"+character+"-0", typeof(Sprite));

		Constants.damageCharacter = spriteRendererCharacter.sprite;

		blade1 = transform.GetChild (3).gameObject;
		blade2 = transform.GetChild (4).gameObject;
		blade3 = transform.GetChild (5).gameObject;
		reward = transform.GetChild (9).gameObject;
		rewardStars = transform.GetChild (10).gameObject;
		spriteRendererReward = reward.GetComponent<SpriteRenderer> ();

		txtScore = transform.GetChild (7).GetChild(2).gameObject.GetComponent<TextMesh> ();
	
		txtCoins = transform.GetChild (7).GetChild(4).gameObject.GetComponent<TextMesh> ();
		countDown = transform.GetChild (8).gameObject;
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer> ();
		txtCoins.text = Constants.coins.ToString ();


		fingooBlood = transform.GetChild (12).gameObject;
		instructions = transform.GetChild (11).gameObject;
		// The two instruction hints loop back and forth with no end.
		iTween.RotateTo (instructions.transform.GetChild(5).gameObject, iTween.Hash ( "z", 30f,"time",1f, "easeType", iTween.EaseType.linear, "loopType",iTween.LoopType.pingPong));
		iTween.MoveBy (instructions.transform.GetChild(6).gameObject, iTween.Hash ( "x", -0.2f,"y",0.2f, "easeType", iTween.EaseType.linear, "loopType",iTween.LoopType.pingPong));

		textRewardAnimation = transform.GetChild (13).gameObject;
		txtRewardAnimation = textRewardAnimation.GetComponent<tk2dTextMesh> ();
	


	}
	/// <summary>
	/// Runs once per fall. It adds a total attempt to mode entry 6, which reduceCharacterHealth's
	/// success_attempt is counted against.
	/// </summary>
	void bladeFallAnimation()
	{
		Gamedata_Manager.mlist_modeDetails[6].total_attempt++ ;
		if (Constants.SOUND_STATUS == 0)
		{
			transform.audio.PlayOneShot(audioBladeFall);
		}
		// The speed is chosen from successCount before this fall increments it.
		bladeSpeedFun ();
		// The integer Range excludes its maximum, so the result is 1, 2 or 3.
		int randomBladePosition = UnityEngine.Random.Range (1, 4);
		switch (randomBladePosition) {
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
		
		// When the fall ends, bladeReverseAnimation runs. If checkFingooCut is still false at that
		// point, the round ends.
		iTween.MoveTo (blade, iTween.Hash ( "y", bladeFallY, "time",bladeSpeed, "easeType", iTween.EaseType.linear, "onComplete","bladeReverseAnimation","oncompletetarget",this.gameObject));
		successCount++;
		// A reward appears on every second fall (successCount 2, 4, 6 and so on). On odd falls it
		// is hidden and its rotation is stopped.
		if (successCount % 2 == 0) {
			generateReward ();
		} else {
			reward.SetActive (false);
			iTween.Stop (reward);
		}
		// Cleared after the tween starts, so only a hit during this fall counts.
		checkFingooCut = false;
	}
	/// <summary>
	/// For example, successCount 5 gives a fall of 0.6 to 0.8 s, and at 15 or more it gives 0.15 to
	/// 0.18 s.
	/// </summary>
	void bladeSpeedFun()
	{
		if(successCount<4){
			bladeSpeed = UnityEngine.Random.Range (0.8f, 0.9f);
		}else if (successCount<8) {
			 bladeSpeed = UnityEngine.Random.Range (0.6f, 0.8f);
		}else if (successCount<12) {
			 bladeSpeed = UnityEngine.Random.Range (0.4f, 0.6f);
		}else if(successCount<15) {
			 bladeSpeed = UnityEngine.Random.Range (0.2f, 0.4f);
		}else {
			 bladeSpeed = UnityEngine.Random.Range (0.15f, 0.18f);
		}
	}
	void generateReward()
	{
		coinsType = UnityEngine.Random.Range (1, 4);
		switch (coinsType) {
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

		float randomRewardPosition=0f;
		// The reward goes on the side away from the character. A middle x puts it left between
		// -0.8 and minPos, a left x puts it right between 0 and maxPos, and a right x puts it
		// between 0 and minPos. Any x outside these bands, such as 0.55, leaves the reward at x 0.
		if (mCharacter.transform.position.x > -0.7f && mCharacter.transform.position.x < 0.5f) {
			 randomRewardPosition = UnityEngine.Random.Range (-0.8f, minPos);

		} else if (mCharacter.transform.position.x > minPos && mCharacter.transform.position.x < -0.8) {
			 randomRewardPosition = UnityEngine.Random.Range (0f, maxPos);

		}else if (mCharacter.transform.position.x < maxPos && mCharacter.transform.position.x > (0.6f)) {
			 randomRewardPosition = UnityEngine.Random.Range (0f, minPos);

		}


		reward.transform.position = new Vector3(randomRewardPosition,reward.gameObject.transform.position.y,reward.gameObject.transform.position.z);
		reward.SetActive (true);
		iTween.Stop (reward);
		iTween.RotateTo (reward, iTween.Hash ( "z", 30,"time",0.5f, "easeType", iTween.EaseType.linear, "loopType",iTween.LoopType.pingPong));

	}
	/// <summary>
	/// Counts the score up in growing steps every 0.1 s. For example, score 0 with 300 added gives
	/// a step of 10, shown as 0, 10, 30, 60, 100, 150, 210, 280, 360, and the last value is then
	/// set to 300. A new best score is saved to PlayerPrefs.
	/// </summary>
	IEnumerator scoreUpdate()
	{
        
		int totalScore = score + Constants.calculateScore(bladeSpeed);
		int incrementalValue = System.Math.Max(totalScore / 30, 1);
		int returnValue = 0;
		while (score < totalScore) {
			score = score + returnValue;
			txtScore.text = score.ToString ();
			yield return new WaitForSeconds (0.1f);
			returnValue = returnValue + incrementalValue;
		}
		score = totalScore;
		txtScore.text = score.ToString ();

		if (PlayerPrefs.GetInt ("BeAKillerBestScore", 0) < score) {
			bestScore = score;
			PlayerPrefs.SetInt ("BeAKillerBestScore", score);
		}
	}

	void bladeReverseAnimation()
	{

		if (Constants.SOUND_STATUS == 0)
		{
			transform.audio.PlayOneShot(audioBladeReverse);
		}

		if (checkFingooCut) {
			// On every third success (3, 6, 9 and so on) the blade rests at a lowered height and
			// the get-ready banner plays before the next fall. Otherwise beforeBladefall waits
			// Constants.beakiller_dealy and then drops a blade.
			if (successCount%3 == 0 && successCount!=0 && allowGetReady) {

				if(bladeYPosition >= bladeStopDown)
				{
					bladeYPosition-= 0.1f;
				}

				iTween.MoveTo (blade, iTween.Hash ( "y", bladeYPosition, "time",0.5f, "easeType", iTween.EaseType.linear, "onComplete","getReadyAnimation","oncompletetarget",this.gameObject));
			} else {
				allowGetReady=true;
				iTween.MoveTo (blade, iTween.Hash ( "y", bladeYPosition, "time",0.5f, "easeType", iTween.EaseType.linear, "onComplete","beforeBladefall","oncompletetarget",this.gameObject));
			}
			StartCoroutine("scoreUpdate");
		} else {
            
            // This branch runs when the fall ended without a hit. GameController disables touch
            // for 1 s.
            GameController.instance.DisableTouchForDelay(1f, true);
            gameOverAnimation();
		}

	}

	void enablePauseScreenTouch()
	{
		isPauseScreenAllowed = true;
	}

	/// <summary>
	/// Every coroutine stopped here was started by name, which StopCoroutine(string) needs. The
	/// blade tween is replaced by a move back to the rest height.
	/// </summary>
	void gameOverAnimation()
	{
		StopCoroutine ("Timer");
		StopCoroutine ("beforeBladefall");
		StopCoroutine ("rewardGiven");
		StopCoroutine ("fingooBloodAnimation");
		StopCoroutine ("nextAnimation");
		StopCoroutine ("goAnimation");

		iTween.Stop (blade);
		iTween.MoveTo (blade, iTween.Hash ( "y", bladeYPosition, "time",0.5f, "easeType", iTween.EaseType.linear));
        allowPauseScreen = false;
		allowTouch = false;
		allowMoveFingoo = false;
        
        // The second-chance popup opens only while onceShown is 0, the score is above
        // Constants.BeAKillerVideoScore, and a Vungle ad is both available and cached. Otherwise
        // the game-over window opens at once if none exists.
        if (score > Constants.BeAKillerVideoScore && onceShown == 0 && Vungle.isAdvertAvailable() && Constants.isVungleAdCached)
        {
            if (GameObject.Find("ClassicGameOver") == null)
            {
                Invoke("setSecondChanceScreen", 0.5f);
            }
        }
        else
        {
            if (GameObject.Find("ClassicGameOver") == null)
            {
                GameObject gameover = GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
                gameover.AddComponent<ClassicGameOver>();
                GameController.instance.PushWindow(gameover);
            }
        }
	}

    public void setSecondChanceScreen()
    {
        onceShown = 1;
        GameObject popup = GameController.instance.SpawnUIWindowFromResources("Prefabs/secondChance");
        GameController.instance.PushWindow(popup);
    }

    /// <summary>
    /// When result is true, the window closes and play resumes. When it is false, the teardown from
    /// gameOverAnimation repeats and the game-over window opens.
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
            StopCoroutine ("Timer");
            StopCoroutine ("beforeBladefall");
            StopCoroutine ("rewardGiven");
            StopCoroutine ("fingooBloodAnimation");
            StopCoroutine ("nextAnimation");
            StopCoroutine ("goAnimation");
            iTween.Stop (blade);
            allowPauseScreen = false;
            allowTouch = false;
            iTween.MoveTo (blade, iTween.Hash ("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
            allowMoveFingoo = false;
            if (GameObject.Find("ClassicGameOver") == null)
            {
                GameObject gameover = GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
                gameover.AddComponent<ClassicGameOver>();
                GameController.instance.PushWindow(gameover);
            }
        }
    }

    public void resetGamePlayAfterSecondChance()
    {
        // For example, with successCount 5 the next fall makes it 6, which would trigger a
        // get-ready. Clearing allowGetReady skips that banner once.
        if ((successCount + 1) % 3 == 0)
        {
            allowGetReady = false;
        }

		// With health at 2, the next hits load the "-2" and then "-3" sprites.
		characterHealth = 2;

        allowTouch = true;
        reward.SetActive (false);
        txtScore.text = score.ToString ();
        iTween.Stop (reward);
        allowMoveFingoo = false;
        checkAnimationStarted = true;
		// Score is kept and the blades are not repositioned. seconds keeps counting from its
		// current value on the next countdown.
		resetTimer = false;
    }

	IEnumerator beforeBladefall()
	{
		yield return new WaitForSeconds (Constants.beakiller_dealy);
		bladeFallAnimation ();
	}
	/// <summary>
	/// The banner slides in from x 7 to 0 in 0.25 s. getReadyEndAnimation then plays the sound and,
	/// after a 0.25 s delay, slides it another -7 and starts the next fall.
	/// </summary>
	void getReadyAnimation()
	{
		spriteRendererCountDown.sprite = spriteGetReady;
		countDown.SetActive (true);
		countDown.transform.localPosition = new Vector3 (7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		iTween.MoveBy (countDown, iTween.Hash ("x", -7f, "time",0.25f, "easeType", iTween.EaseType.linear, "onComplete","getReadyEndAnimation","oncompletetarget",this.gameObject));
	}
	void getReadyEndAnimation()
	{

		if (Constants.SOUND_STATUS == 0)
		{
			transform.audio.PlayOneShot(audioGetReady);
		}


		iTween.MoveBy (countDown, iTween.Hash ("x", -7f, "time",0.25f, "easeType", iTween.EaseType.linear, "delay",0.25f, "onComplete","bladeFallAnimation","oncompletetarget",this.gameObject));
	}
	/// <summary>
	/// Adds one to seconds each second until StopCoroutine("Timer") stops it.
	/// </summary>
	IEnumerator Timer () {
		while (true) {
			yield return new WaitForSeconds(1);
			seconds += 1;
		}
	}


}
