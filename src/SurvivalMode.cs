/*
 * Runs a survival round: the player drags a character sideways while one of three blades, picked
 * at random, falls again and again at a rising speed. A touch on the character starts a four-step
 * countdown that is chained through iTween onComplete callbacks (startCountDown, endCountDown,
 * nextAnimation, goAnimation). startBladeFall then begins the loop: bladeFallAnimation drops a
 * blade, bladeReverseAnimation lifts it, and either beforeBladefall or the get-ready slide drops
 * one again. A cut enters through reduceCharacterHealth, which drains the helmet first and then
 * the character. At zero health it stops the loop and opens a second-chance or game-over window.
 * The methods share the health counters, successCount, bladeYPosition and the allow* flags that
 * gate touch, dragging and the next fall.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Start looks up scene objects by child index, so the order of this object's children matters: 3
/// to 5 are blades, 6 the character, 7 the health bar, 8 the score and coin texts, 9 the countdown,
/// 10 the reward, 11 the stars, 12 the blood backdrop, 13 the instructions, 14 the reward text, 15
/// the blood splash, and 16 the helmet bar spawned in Start.
/// </summary>
public class SurvivalMode : MonoBehaviour {
	public AudioClip audioThree;
	public AudioClip audioTwo;
	public AudioClip audioOne;
	public AudioClip audioGo;
	public AudioClip audioGetReady;
	public AudioClip audioBladeReverse;
	public AudioClip audioBladeFall;
	public AudioClip audioGetCoins;
	/// <summary>
	/// These clips are loaded from Resources at runtime. The game-over and helmet clips load in
	/// Start only when sound is on, and the cut clip loads on the first cut.
	/// </summary>
	private AudioClip audioFingooCut, audioFingooHappy, audioGameOver_1, audioGameOver_2, audioHelmetCollide;
	/// <summary>
	/// checkAnimationStarted is true when the next touch on the character should start a countdown.
	/// fingerNotCut is set at each fall and cleared by a cut, and it decides whether the blade's
	/// return counts as a success.
	/// </summary>
	private bool checkAnimationStarted=true, allowTouch=true, fingerNotCut=true;
	/// <summary>
	/// allowGetReady false skips one get-ready slide after a second chance. allowMoveFingoo is set
	/// while the character is held. allowBladeFall lets a returning blade schedule the next fall.
	/// </summary>
	private bool allowGetReady=true, allowMoveFingoo, allowBladeFall;
	[HideInInspector]
	public bool allowPauseScreen=true;
	/// <summary>
	/// coinsType 1, 2 and 3 pay 500, 2000 and 5000 coins, and 4 is a health pickup. Start
	/// overwrites characterHealth, so its initializer of 2 is not the health a round begins with.
	/// </summary>
	private int coinsType, characterHealth=2;
	/// <summary>
	/// Hits the helmet can still absorb. Zero means there is no helmet, and cuts then reach
	/// characterHealth.
	/// </summary>
	private int helmetHealth;
	[HideInInspector]
	public int score, bestScore;
	[HideInInspector]
	public int successCount, onceShown;
	/// <summary>
	/// Suffix of the laugh clip, cycled 1, 2, 3 after each survived fall.
	/// </summary>
	private int fingooSound=1;
	/// <summary>
	/// Countdown step, from 0 to 3. startCountDown increments it and startBladeFall resets it to 0.
	/// </summary>
	private int countCountDown;
	private float dimensionY, reducePercent, playTime;
	/// <summary>
	/// Absolute y the blades return to after a fall. It starts at originalBladePosition and is
	/// lowered on every third fall.
	/// </summary>
	private float bladeYPosition;
	[HideInInspector]
	public int seconds=1;
	private GameObject blade1, blade2, blade3, blade ;
	private GameObject countDown, reward, rewardStars;
	private GameObject mCharacter, instructions, bloodBg, textRewardAnimation, mCharacterBlood;
	private tk2dSlicedSprite reduceHealth, reduceHelmetHelath;
	private tk2dSprite mHelmet;
	private Vector2 originalHealthBar, originalHelmetHealthBar;
	private TextMesh txtScore, txtCoins;
	private tk2dTextMesh txtRewardAnimation;
	private Ray ray;
	private RaycastHit hit;
	private SpriteRenderer spriteRendererCountDown, spriteRendererReward, spriteRendererCharacter;
	/// <summary>
	/// Exclusive x bounds for dragging the character; generateReward uses them as the edges of the
	/// reward area.
	/// </summary>
	private float minPos=-2.35f, maxPos=1.97f;
	private float buttonEffectTime=0.5f, countDownTime=0.5f;
	private float bladeSpeed=1;
	/// <summary>
	/// Blade heights in world y: the start and rest height here, the target of each fall in
	/// bladeFallY, and in bladeStopDown the floor below which the rest height stops being lowered.
	/// </summary>
	public float originalBladePosition = 7.27f;
	public float bladeFallY =1.14f;	
	public float bladeStopDown = 5.4f;
	public Sprite spriteThree, spriteTwo, spriteOne, spriteGo, spriteGetReady, spriteGold, spriteSilver, spriteRuby, spriteHealth;
	private string helmetName;
	private GameObject baseObject, helmetLeftHalf, helmetRightHalf;

	void OnEnable(){

		// Touch and mouse events share one handler each. Gesture's events are static, so every
		// subscription here is removed in OnDisable; otherwise the handlers would stay registered
		// after this component is disabled.
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		Gesture.onTouchUpE += touchUp;
		Gesture.onMouse1UpE += touchUp;
		Gesture.onDraggingE += onDraggingE;
		// Moves the banner to z -0.1 while this mode is enabled; OnDisable puts it back at 8.9.
		GameObject bannerAd = GameObject.Find("BannerAd");
		if(bannerAd != null)
		{
			bannerAd.transform.position = new Vector3(bannerAd.transform.position.x,bannerAd.transform.position.y,-0.1f);
		}	
		
	}

	void OnDisable(){
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		Gesture.onTouchUpE -= touchUp;
		Gesture.onMouse1UpE -= touchUp;
		Gesture.onDraggingE -= onDraggingE;
		GameObject bannerAd = GameObject.Find("BannerAd");
		if(bannerAd != null)
		{
			bannerAd.transform.position = new Vector3(bannerAd.transform.position.x,bannerAd.transform.position.y,8.9f);
		}
	}

	void onDraggingE(DragInfo dragInfo)
	{
		// Dragging moves the character only while it is held, input is unlocked and the game is
		// not paused.
		if(allowMoveFingoo && allowTouch && !Constants.isGamePaused)
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint(dragInfo.pos);
			// Only x follows the finger. Points outside (minPos, maxPos) are ignored, so the
			// character stays where it last was inside the bounds.
			if(pos.x>minPos && pos.x<maxPos){
				mCharacter.transform.position = new Vector3(pos.x,mCharacter.transform.position.y, mCharacter.transform.position.z);
			}
		}
	}

	public void giveReward()
	{
		StartCoroutine("rewardGiven");
	}

	/// <summary>
	/// Pays out the reward shown for the current fall, after a 0.1 s delay. Coin types add to
	/// Constants.coins, and type 4 adds two health instead. The star burst grows and fades, and
	/// only coin rewards chain into showAmountAnimation for the floating amount.
	/// </summary>
	IEnumerator rewardGiven()
	{
		int animationCoins = 0;
		if(Constants.SOUND_STATUS == 0)
		{
			audio.PlayOneShot(audioGetCoins);	
		}
	
		yield return new WaitForSeconds(0.1f);
		if(coinsType == 1)
		{
			animationCoins = 500;
		}
		else if(coinsType == 2)
		{
			animationCoins = 2000;
		}
		else if(coinsType == 3)
		{
			animationCoins = 5000;
		}
		else if(coinsType == 4)
		{
			characterHealth += 2;
			// While health stays within the base maximum, the bar is scaled by integer percent.
			// With Constants.characterHealth 3 and health 2, 200/3 = 66, so the bar is 0.66 of its
			// full height.
			if(characterHealth <= Constants.characterHealth)
			{
				reducePercent = ((characterHealth*100)/Constants.characterHealth);
				reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, (originalHealthBar.y*(reducePercent/100f)));
				changeDamageCharacter(characterHealth);
			}
			else
			{
				// Above the base maximum, the bar and sprite show full health, while
				// characterHealth itself keeps the whole sum.
				reduceHealth.dimensions = originalHealthBar;
				changeDamageCharacter(Constants.characterHealth);
			}		
		}
		reward.SetActive(false);
		rewardStars.renderer.material.color = new Color(1,1,1,1);
		rewardStars.transform.localScale = new Vector3(1f,1f,rewardStars.transform.localScale.z);
		rewardStars.transform.position = new Vector3(reward.transform.position.x, reward.transform.position.y, rewardStars.transform.position.z);
		rewardStars.SetActive(true);
		if(coinsType != 4)
		{
			iTween.ScaleBy(rewardStars, iTween.Hash("x", 2f, "y",2f, "time", 0.25f, "easeType", iTween.EaseType.linear, "OnComplete", "showAmountAnimation", "onCompleteTarget", gameObject));
		}
		else
		{
			iTween.ScaleBy(rewardStars, iTween.Hash("x", 2f, "y",2f, "time", 0.25f, "easeType", iTween.EaseType.linear));
		}
		iTween.FadeTo(rewardStars, 0f, 0.3f);
		// animationCoins stays 0 for the health pickup, so the coin total only changes for types 1
		// to 3.
		Constants.coins += animationCoins;
		txtCoins.text = Constants.coins.ToString();
	}

	/// <summary>
	/// Runs when the coin star burst ends. textureGradient 0, 2 or 4 styles the text per coin type.
	/// The text is placed under the reward's x at a y scaled by the camera aspect, grows to 1.5,
	/// and then endRewardAmountAnimation shrinks it to 0.5 and deactivateText hides it.
	/// </summary>
	void showAmountAnimation()
	{
		rewardStars.SetActive(false);

		// The text mesh is looked up only if Start has not already cached it.
		if(txtRewardAnimation == null)
		{
			txtRewardAnimation = textRewardAnimation.GetComponent<tk2dTextMesh>();
		}
		if(coinsType == 1)
		{
			txtRewardAnimation.textureGradient =0;
			txtRewardAnimation.text = "500+";
			txtRewardAnimation.Commit();
		}
		else if(coinsType == 2)
		{
			txtRewardAnimation.textureGradient =2;
			txtRewardAnimation.text = "2000+";
			txtRewardAnimation.Commit();
		}
		else if(coinsType == 3)
		{
			txtRewardAnimation.textureGradient =4;
			txtRewardAnimation.text = "5000+";
			txtRewardAnimation.Commit();
		}
		textRewardAnimation.transform.localPosition = new Vector3(reward.transform.localPosition.x, (-2.07f*CameraAspectSetter.CurrentCameraAspectMultiplier), textRewardAnimation.transform.localPosition.z);

		textRewardAnimation.SetActive(true);
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 1.5f, "y",1.5f, "time", 0.25f, "easeType", iTween.EaseType.linear,"onComplete", "endRewardAmountAnimation", "oncompletetarget", gameObject));
	}

	void endRewardAmountAnimation()
	{
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 0.5f, "y",0.5f, "time", 0.25f, "easeType", iTween.EaseType.linear,"onComplete", "deactivateText", "oncompletetarget", gameObject));
	}

	void deactivateText()
	{
		textRewardAnimation.SetActive(false);
	}

	/// <summary>
	/// Applies one blade hit. A helmet with hits left takes the hit and leaves characterHealth
	/// untouched. Otherwise health drops, and either the blood splash plays or, at zero, the round
	/// ends. Either way the blade is sent back up through bladeReverseAnimation_1 and the device
	/// vibrates. allowSound false silences every clip this call would play.
	/// </summary>
	public void reduceCharacterHealth(bool allowSound){
		
		// Marks the current fall as a cut, so the blade's return neither plays a laugh nor counts
		// as a success.
		fingerNotCut = false;
		if(helmetHealth == 0)
		{
			if(Constants.SOUND_STATUS == 0 && allowSound)
			{
				if(audioFingooCut == null)
				{
					audioFingooCut = Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-" + Constants.character);
				}
				audio.PlayOneShot(audioFingooCut);	
			}
			characterHealth--;
			// The bar shrinks only below the base maximum. Bonus health from a power leaves it
			// full until health drops under Constants.characterHealth.
			if(characterHealth < Constants.characterHealth)
			{
				reducePercent = ((characterHealth*100)/Constants.characterHealth);
				reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, (originalHealthBar.y*(reducePercent/100f)));
			}
			// Zero health stops Timer, locks input and the pause button, and runs bloodAnimation
			// on to the game-over flow.
			if(characterHealth == 0){
				if(Constants.SOUND_STATUS == 0 && allowSound)
				{
					audio.PlayOneShot(audioGameOver_1);
					audio.PlayOneShot(audioGameOver_2);
				}
			
				reward.SetActive(false);
				StopCoroutine("Timer");
				allowTouch = false;
				allowPauseScreen = false;
				StartCoroutine("bloodAnimation");
				// These resets make the blade's return stop without scheduling another fall, and
				// let the next touch on the character start a fresh countdown.
				bladeYPosition = originalBladePosition;
				allowBladeFall = false;
				checkAnimationStarted = true;
				allowMoveFingoo = false;
			}
			else{
				StartCoroutine("characterBloodAnimation");
				changeDamageCharacter(characterHealth);
			}
		}
		else
		{
			helmetHealth--;
			if(helmetHealth != 0)
			{
				// Only counts below 4 swap in a damaged sprite named helmetName_count. An iron
				// helmet with 6 hits keeps its sprite at 5 and 4 and becomes Iron_3 on the third
				// hit.
				if(helmetHealth < 4)
				{
					mHelmet.spriteId = mHelmet.GetSpriteIdByName(helmetName + "_" + helmetHealth);
				}
				reducePercent = ((helmetHealth*100)/Constants.helmetHealth);
				reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x, (originalHelmetHealthBar.y*(reducePercent/100f)));
			}
			else
			{
				// The helmet breaks. A base object is spawned under it at y -4.06, the helmet's
				// own renderer is hidden, and its two half children are switched to physics and
				// pushed apart with equal and opposite forces; deactivateHelmet finishes the
				// break.
				baseObject = (GameObject)Instantiate(Resources.Load("Prefabs/Helmets/Base"));
				helmetLeftHalf = transform.FindChild("06_character").GetChild(1).GetChild(0).gameObject;
				helmetRightHalf = transform.FindChild("06_character").GetChild(1).GetChild(1).gameObject;
				baseObject.transform.position = new Vector3(baseObject.transform.position.x, -4.06f, transform.FindChild("06_character").GetChild(1).position.z);
				transform.FindChild("06_character").GetChild(1).renderer.enabled= false;
				helmetLeftHalf.SetActive(true);
                helmetRightHalf.SetActive(true);
				helmetLeftHalf.GetComponent<Rigidbody>().useGravity = true;
				helmetRightHalf.GetComponent<Rigidbody>().useGravity = true;
				helmetLeftHalf.GetComponent<Rigidbody>().isKinematic = false;
				helmetRightHalf.GetComponent<Rigidbody>().isKinematic = false;
				helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50f,0f,0f));
				helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50f,0f,0f));
				StartCoroutine("deactivateHelmet");		
			}
			if(Constants.SOUND_STATUS == 0 && allowSound)
			{
				audio.PlayOneShot(audioHelmetCollide);
			}	
		}
		// Called from both branches, so every hit sends the blade back up.
		bladeReverseAnimation_1(allowSound);
		Constants.vibrate();	
	}
	
	/// <summary>
	/// Places the splash at the character's x and fades it over 0.5 s. After 0.6 s it hides the
	/// splash and restores full alpha, so the next cut starts opaque.
	/// </summary>
	IEnumerator characterBloodAnimation()
	{
		mCharacterBlood.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, mCharacterBlood.transform.localPosition.y, mCharacterBlood.transform.localPosition.z);
		mCharacterBlood.SetActive(true);
		iTween.FadeTo(mCharacterBlood, 0f, 0.5f);
		yield return new WaitForSeconds(0.6f);
		mCharacterBlood.SetActive(false);
		mCharacterBlood.transform.renderer.material.color = new Color(1f,1f,1f,1f);
	}


	
	/// <summary>
	/// Shows the blood backdrop for one second before the game-over flow starts.
	/// </summary>
	IEnumerator bloodAnimation(){
		bloodBg.SetActive(true);
		yield return new WaitForSeconds(1);
		allowTouch = false;
		gameOverAnimation();
	}

	/// <summary>
	/// A second chance is offered only above the score threshold, while onceShown is 0 and a cached
	/// ad is ready; setSecondChanceScreen sets onceShown to 1. Otherwise the classic game-over
	/// window opens.
	/// </summary>
	void gameOverAnimation(){
		
		if(score > Constants.SurvivalVideoScore && onceShown == 0 && Vungle.isAdvertAvailable() && Constants.isVungleAdCached)
		{
			Invoke("setSecondChanceScreen",0.5f);
		}
		else
		{
			// The lookup by name keeps a second game-over window from being pushed.
			if(GameObject.Find("ClassicGameOver") == null)
			{
				GameObject gameOver = GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
				gameOver.AddComponent<ClassicGameOver>();
				GameController.instance.PushWindow(gameOver);
			}
		}
	}
	public void setSecondChanceScreen()
	{
		onceShown = 1;
		GameObject secondChance = GameController.instance.SpawnUIWindowFromResources("Prefabs/secondChance");
		GameController.instance.PushWindow(secondChance);
	}

	/// <summary>
	/// true returns to play after closing the top window; false opens the classic game-over window,
	/// unless one is already open.
	/// </summary>
	public void secondChanceResult(bool result)
	{
		if(result)
		{
			Constants.isGamePlayMode = true;
			GameController.instance.OnCloseButtonPressed();
			resetGamePlayAfterSecondChance();
		}
		else
		{
			if(GameObject.Find("ClassicGameOver") == null)
			{
				GameObject gameOver = GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
				gameOver.AddComponent<ClassicGameOver>();
				GameController.instance.PushWindow(gameOver);
			}
		}
	}

	/// <summary>
	/// Revives the character after a second chance. The next round still needs a touch on the
	/// character, because the death branch left checkAnimationStarted set.
	/// </summary>
	public void resetGamePlayAfterSecondChance()
	{
		allowTouch = true;
		reward.SetActive(false);
		iTween.Stop(reward);
		allowMoveFingoo = false;
		// If the fall count is a multiple of 3, the return below would start the get-ready slide.
		// This flag suppresses it once, and bladeReverseAnimation_1 sets it back to true.
		if(successCount%3 == 0)
		{
			allowGetReady = false;
		}
		// Death only happens with no helmet, so this silent hit lowers health from 2 to 1. It also
		// sends the blade up without a next fall, since allowBladeFall is still false.
		characterHealth = 2;
		reduceCharacterHealth(false);
		// Shows the undamaged sprite even though changeDamageCharacter just set a damaged one.
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character +"-0");
		if(bloodBg != null)
		{
			bloodBg.SetActive(false);
			bloodBg.transform.renderer.material.color = new Color(1,1,1,1);
			// Alpha is restored to 1, and a short fade to 1 replaces any fade still running on the
			// backdrop.
			iTween.FadeTo(bloodBg, 1f, 0.1f);
		}
	}

	/// <summary>
	/// The sprite index is the damage taken, Constants.characterHealth minus the given health. With
	/// a maximum of 3 and health 1, it loads "-2". When the load finds no sprite, for example a
	/// negative index caused by bonus health, the current sprite stays. Constants.damageCharacter
	/// mirrors the sprite that is shown.
	/// </summary>
	void changeDamageCharacter(int characterHealth)
	{
		Sprite damageCharacter = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character +"-" + (Constants.characterHealth-characterHealth));
		if(damageCharacter != null)
		{
			spriteRendererCharacter.sprite = damageCharacter;
			Constants.damageCharacter = spriteRendererCharacter.sprite;
		}
		damageCharacter = null;
	}
	/// <summary>
	/// Resets score, successCount, health, the bar and all three blades for a new round. Helmet
	/// state, onceShown and countCountDown are left as they are.
	/// </summary>
	public void restartGamePlay(){
		allowTouch = true;
		score = 0;
		successCount = 0;
		reward.SetActive(false);
		txtScore.text = score.ToString();
		iTween.Stop(reward);
		allowMoveFingoo = false;
		reduceHealth.dimensions = originalHealthBar;
		characterHealth = Constants.characterHealth;
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character +"-0");
		blade1.transform.position = new Vector3(blade1.transform.position.x, originalBladePosition, blade1.transform.position.z);
		blade2.transform.position = new Vector3(blade2.transform.position.x, originalBladePosition, blade2.transform.position.z);
		blade3.transform.position = new Vector3(blade3.transform.position.x, originalBladePosition, blade3.transform.position.z);
		if(bloodBg != null)
		{
			bloodBg.SetActive(false);
			bloodBg.transform.renderer.material.color = new Color(1,1,1,1);
			iTween.FadeTo(bloodBg, 1f, 0.1f);
		}
	}
	
	/// <summary>
	/// The delays let the helmet halves fly apart first. The base object spawned for them is then
	/// removed.
	/// </summary>
	IEnumerator deactivateHelmet()
	{
		yield return new WaitForSeconds(0.8f);
		baseObject.GetComponent<BoxCollider>().material = null;
		helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50f,0f,0f));
		helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50f,0f,0f));
		yield return new WaitForSeconds(0.5f);
		helmetLeftHalf.SetActive(false);
		helmetRightHalf.SetActive(false);
		Destroy(baseObject);
		// Once the halves are gone, hides the helmet object itself and its progress bar.
		transform.FindChild("06_character").GetChild(1).gameObject.SetActive(false);	
		transform.FindChild("HelmetProgressBar").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Raycasts 20 units from the touch point. Any touch, hit or not, closes the instructions
	/// unless the game is paused. A hit on the character enables dragging, and starts the countdown
	/// only when checkAnimationStarted is set. The pause button locks input, plays the button
	/// effect and opens the pause window after 0.5 s.
	/// </summary>
	void onTouchDownE(Vector2 pos){
		ray = Camera.main.ScreenPointToRay(pos);
		if (Physics.Raycast (ray ,out hit, 20)){
			if(instructions.activeSelf && !Constants.isGamePaused)
			{
				instructions.SetActive(false);
			}
			if (hit.transform.name.Contains ("00_character") && allowTouch) {
				if(checkAnimationStarted){
					checkAnimationStarted = false;
					// Random wait of 0 to 1.8 s between the end of the countdown and "go", used by
					// goAnimation.
					playTime = UnityEngine.Random.Range(0f,1.8f);
					startCountDown();
				}
				allowMoveFingoo = true;
			} else if(hit.transform.name.Contains ("00_pauseButton")){
				if(allowTouch){
				allowTouch = false;
				if(Constants.SOUND_STATUS == 0)
				{
					GameController.instance.OnBtnClickSound();	
				}
					GameController.instance.AddButtonTouchEffect(hit.transform.gameObject, buttonEffectTime);
					Invoke("showPauseDialog", 0.5f);
				}
			} else if(hit.transform.name.Contains("BannerAd") && allowTouch)
			{
				Constants.onButtonClick(hit);
			}
		}
		else
		{
			if(instructions.activeSelf && !Constants.isGamePaused)
			{
				instructions.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Each call shows one step, keyed on countCountDown, and then increments it. Step 0 shows
	/// three and starts Timer, step 1 shows two and step 2 shows one. Each of these shrinks to 0.9
	/// in half of countDownTime and hands on to endCountDown. Step 3 hides the sprite and starts
	/// goAnimation.
	/// </summary>
	void startCountDown()
	{
		bladeYPosition = originalBladePosition;
		countDown.transform.position = new Vector3(0,0,countDown.transform.position.z);
		// Steps 0 to 2 reactivate the sprite and restore its alpha, because endCountDown faded it
		// out.
		if(countCountDown != 3)
		{
			countDown.transform.renderer.material.color = new Color(1,1,1,1);
			countDown.SetActive(true);
		}
		if(countCountDown == 0)
		{
			seconds = 1;
			StartCoroutine("Timer");
			spriteRendererCountDown.sprite = spriteThree;
			countDown.transform.localScale = new Vector3(3.36f, 3.06f, countDown.transform.localScale.z);
			if(Constants.SOUND_STATUS == 0)
			{
				gameObject.audio.PlayOneShot(audioThree);	
			}
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.9f, "y",0.9f, "time", countDownTime/2, "easeType", iTween.EaseType.linear,"onComplete", "endCountDown", "oncompletetarget", gameObject));
		}
		else if(countCountDown == 1)
		{
			if(Constants.SOUND_STATUS == 0)
			{
				gameObject.audio.PlayOneShot(audioTwo);	
			}
			
			spriteRendererCountDown.sprite = spriteTwo;
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.9f, "y",0.9f, "time", countDownTime/2, "easeType", iTween.EaseType.linear,"onComplete", "endCountDown", "oncompletetarget", gameObject));
		}
		else if(countCountDown == 2)
		{
			if(Constants.SOUND_STATUS == 0)
			{
				gameObject.audio.PlayOneShot(audioOne);	
			}
			spriteRendererCountDown.sprite = spriteOne;
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.9f, "y",0.9f, "time", countDownTime/2, "easeType", iTween.EaseType.linear,"onComplete", "endCountDown", "oncompletetarget", gameObject));
		}
		else if(countCountDown == 3)
		{
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = spriteGo;
			StartCoroutine("goAnimation");
			
		}
		countCountDown++;
	}
	/// <summary>
	/// Grows the sprite back while fading it out over the other half of countDownTime.
	/// nextAnimation then calls startCountDown for the next step, so each number lasts 0.5 s plus a
	/// 0.3 s pause.
	/// </summary>
	void endCountDown()
	{
		iTween.ScaleTo(countDown, iTween.Hash("x", 3.36f, "y",3.06f, "time", countDownTime/2, "easeType", iTween.EaseType.linear,"onComplete", "nextAnimation", "oncompletetarget", gameObject));
		iTween.FadeTo(countDown, 0f, countDownTime/2);
	}
	
	IEnumerator nextAnimation()
	{
		// After step 2, countCountDown is already 3, so the go step follows almost at once.
		if(countCountDown == 3)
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
	/// Restores alpha and enlarges the sprite, then waits the random playTime. It plays the go
	/// sound, shows the sprite and shrinks it to 1 before startBladeFall runs.
	/// </summary>
	IEnumerator goAnimation(){
		iTween.FadeTo(countDown, 1f, 0.01f);
		countDown.transform.localScale = new Vector3(2.36f, 2.06f, countDown.transform.localScale.z);
		yield return new WaitForSeconds(playTime);
		if(Constants.SOUND_STATUS == 0)
		{
			gameObject.audio.PlayOneShot(audioGo);	
		}
		yield return new WaitForSeconds(0.1f);
		countDown.SetActive(true);
		iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y",1f, "time", 0.3f, "easeType", iTween.EaseType.linear,"onComplete", "startBladeFall", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Starts the fall cycle and resets countCountDown, so a later countdown begins at three. Start
	/// already applied the equipped health power and helmet. Here they are marked used and cleared
	/// in Constants and PlayerPrefs, so later countdowns skip these blocks.
	/// </summary>
	void startBladeFall()
	{
		countDown.SetActive(false);
		bladeFallAnimation();
		allowBladeFall = true;
		countCountDown = 0;
		if(Constants.current_health_power != 0)
		{
			Gamedata_Manager.setCurrentPowerStatus(1, 0,Constants.current_health_power);
			Gamedata_Manager.setCurrentWeapon_usedStatus(1, Constants.current_health_power);
			Constants.current_health_power = 0;
			PlayerPrefs.SetInt("current_health", 0);
		}
		if(Constants.current_helmet_weapon != 0)
		{
			Gamedata_Manager.setCurrentPowerStatus(0, 0,Constants.current_helmet_weapon);
			Gamedata_Manager.setCurrentWeapon_usedStatus(1, Constants.current_helmet_weapon);
			Constants.current_helmet_weapon = 0;
			PlayerPrefs.SetInt("current_helmet", 0);
		}
	}
	
	void showPauseDialog()
	{
		GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/PauseDialog/PauseScreen"));	
	}
	
	/// <summary>
	/// Unlocks the input that the pause button locked.
	/// </summary>
	public void resumeGamePlay()
	{
		allowTouch = true;
	}

	/// <summary>
	/// Dragging ends only when the release lands on the character. A release elsewhere leaves
	/// allowMoveFingoo set.
	/// </summary>
	void touchUp(Vector2 pos){
		ray = Camera.main.ScreenPointToRay(pos);
		if (Physics.Raycast (ray ,out hit, 20)){
			if(hit.transform.name.Contains ("00_character"))
			{
				allowMoveFingoo  = false;	
			}
		}
	}

	/// <summary>
	/// Builds the round from the equipped items and caches the scene objects the other methods use,
	/// reading them by child index.
	/// </summary>
	void Start () {
		bestScore = PlayerPrefs.GetInt("SurvivalBestScore", 0);
		if(Constants.SOUND_STATUS == 0)
		{
			transform.root.gameObject.audio.Play();	
			audioGameOver_1 = Resources.Load<AudioClip>("Sounds/fcfinger_cut_scream");
			audioGameOver_2 = Resources.Load<AudioClip>("Sounds/soundfcfingercut");
		}
		
		mCharacter = transform.GetChild(6).gameObject;

		// The spawned character is renamed 00_character, which is the name the touch handlers'
		// raycasts check for.
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Characters/00_character_0"));
		go.transform.parent = mCharacter.transform;
		go.name = "00_character";
		go.transform.localPosition = new Vector3(0, 0.1f, 0);
		spriteRendererCharacter = go.transform.GetComponent<SpriteRenderer>();
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character + "-0");
		Constants.damageCharacter = spriteRendererCharacter.sprite;

		//Instantiate helmet
		GameObject helmet = null;
		if(Constants.SOUND_STATUS == 0 && Constants.current_helmet_weapon > 0)
		{
			audioHelmetCollide = Resources.Load<AudioClip>("Sounds/FSS-newmode-Collide-Helmet");
		}
        // Helmet tiers 0 to 4 give 0, 3, 4, 5 or 6 helmet hits. Each helmet goes under
        // 06_character, and its bar goes under this object named HelmetProgressBar. The bar is
        // then read back as child 16, so it must land at that index.
        switch(Constants.current_helmet_weapon)
        {
		case 0:
			Constants.helmetHealth = 0;
			break;
		case 1:
			Constants.helmetHealth = 3;
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Bronze/BronzeHelmet");
			helmet.transform.parent = transform.FindChild("06_character");
			helmet.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);
			
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Bronze/BronzeHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x, helmet.transform.localPosition.y, 0);
			helmet.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.GetChild(16).GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("06_character").FindChild("BronzeHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "bronze";
			break;
		case 2:
			Constants.helmetHealth = 4;
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Silver/SilverHelmet");
			helmet.transform.parent = transform.FindChild("06_character");
			helmet.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);
			
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Silver/SilverHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x, helmet.transform.localPosition.y, 0);
			helmet.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.GetChild(16).GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("06_character").FindChild("SilverHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Silver";
			break;
		case 3:
			Constants.helmetHealth = 5;
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Gold/GoldHelmet");
			helmet.transform.parent = transform.FindChild("06_character");
			helmet.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);

			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Gold/GoldHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x, helmet.transform.localPosition.y, 0);
			helmet.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.GetChild(16).GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("06_character").FindChild("GoldHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Gold";
			break;
		case 4:
			Constants.helmetHealth = 6;
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Iron/IronHelmet");
			helmet.transform.parent = transform.FindChild("06_character");
			helmet.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);
			
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Iron/IronHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x, helmet.transform.localPosition.y, 0);
			helmet.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.GetChild(16).GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("06_character").FindChild("IronHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Iron";
			break;
		}

		blade1 = transform.GetChild(3).gameObject;
		blade2 = transform.GetChild(4).gameObject;
		blade3 = transform.GetChild(5).gameObject;
		reduceHealth = transform.GetChild(7).GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
		// The full-size bars are saved before any change, because every later resize is a
		// percentage of these dimensions.
		originalHealthBar = reduceHealth.dimensions;
		if(reduceHelmetHelath != null)
			originalHelmetHealthBar = reduceHelmetHelath.dimensions;
		reward = transform.GetChild(10).gameObject;
		rewardStars = transform.GetChild(11).gameObject;
		spriteRendererReward = reward.GetComponent<SpriteRenderer>();
		txtScore = transform.GetChild(8).GetChild(2).gameObject.GetComponent<TextMesh>();
		txtCoins = transform.GetChild(8).GetChild(4).gameObject.GetComponent<TextMesh>();
		countDown = transform.GetChild(9).gameObject;
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		txtCoins.text = Constants.coins.ToString();
		bloodBg = transform.GetChild(12).gameObject;
		dimensionY = reduceHealth.dimensions.y;
		textRewardAnimation = transform.GetChild(14).gameObject;
		if(txtRewardAnimation == null)
		{
			txtRewardAnimation = textRewardAnimation.GetComponent<tk2dTextMesh>();
		}
		
		helmetHealth = Constants.helmetHealth;
		characterHealth = Constants.characterHealth;
		// Health powers 1 to 4 add 2, 3, 6 or 8 to Constants.characterHealth, so health can start
		// above what the bar shows as full.
		switch(Constants.current_health_power)
		{
		case 1:
			characterHealth += 2;
			break;
		case 2:
			characterHealth += 3;
			break;
		case 3:
			characterHealth += 6;
			break;
		case 4:
			characterHealth += 8;
			break;
		}

		instructions = transform.GetChild(13).gameObject;
		// Starts endless ping-pong tweens on two instruction children. They run until the
		// instructions are hidden.
		iTween.RotateTo(instructions.transform.GetChild(5).gameObject, iTween.Hash("z", 30, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.MoveBy(instructions.transform.GetChild(6).gameObject, iTween.Hash("x", -0.2f, "y",0.2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		mCharacterBlood = transform.GetChild(15).gameObject;
		Constants.bannerAd = transform.root.FindChild("BannerAd").gameObject;
	}
	
	/// <summary>
	/// Starts one fall. The speed comes from bladeSpeedFun using the count before this fall. The
	/// blade is one of three, since Range(1,4) yields 1 to 3. It tweens to bladeFallY and then
	/// calls bladeReverseAnimation. successCount counts falls, not survived ones; even counts show
	/// a reward and odd counts hide it.
	/// </summary>
	void bladeFallAnimation(){
		fingerNotCut = true;
		// Entry 3 of the mode statistics counts every fall; its success_attempt counts falls
		// without a cut.
		Gamedata_Manager.mlist_modeDetails[3].total_attempt++;
		if(Constants.SOUND_STATUS == 0)
		{
			audio.PlayOneShot(audioBladeFall);	
		}
		bladeSpeedFun();
		int bladePos = UnityEngine.Random.Range(1,4);
		switch(bladePos){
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
		iTween.MoveTo(blade, iTween.Hash("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear,"onComplete", "bladeReverseAnimation", "oncompletetarget", gameObject));
		successCount++;
		if(successCount%2 == 0)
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
	/// Fall duration in seconds, chosen at random within a tier set by the fall count: under 4
	/// falls 0.7 to 0.9, under 8 falls 0.6 to 0.7, under 12 falls 0.4 to 0.6, under 15 falls 0.2 to
	/// 0.4, and after that 0.15 to 0.18.
	/// </summary>
	void bladeSpeedFun()
	{
		if(successCount < 4)
		{
			bladeSpeed = UnityEngine.Random.Range(0.7f,0.9f);
		}
		else if(successCount < 8)
		{
			bladeSpeed = UnityEngine.Random.Range(0.6f,0.7f);	
		}
		else if(successCount < 12)
		{
			bladeSpeed = UnityEngine.Random.Range(0.4f,0.6f);
		}
		else if(successCount < 15)
		{
			bladeSpeed = UnityEngine.Random.Range(0.2f,0.4f);
		}
		else
		{
			bladeSpeed = UnityEngine.Random.Range(0.15f,0.18f);
		}
	}
	/// <summary>
	/// Every 12th fall gives a health pickup if health is below the base maximum. Otherwise the
	/// reward is a random coin type: 1 silver, 2 gold or 3 ruby.
	/// </summary>
	void generateReward()
	{
		if(successCount%12 == 0 && characterHealth < Constants.characterHealth)
		{
			coinsType = 4;
			spriteRendererReward.sprite = spriteHealth;	
		}
		else
		{
			coinsType = UnityEngine.Random.Range(1,4);
			switch(coinsType)
			{
			case 1: spriteRendererReward.sprite = spriteSilver;
				break;

			case 2: spriteRendererReward.sprite = spriteGold;
				break;
			case 3: spriteRendererReward.sprite = spriteRuby;
				break;
			}
		}
		// Places the reward away from the character. From the centre band (-0.7, 0.5) it goes
		// left, between -0.8 and minPos. From the left it goes right, between 0 and maxPos. From
		// the right it goes left, between 0 and minPos. Other x values leave it at 0.
		float pos=0;
		if(mCharacter.transform.position.x > -0.7f && mCharacter.transform.position.x < 0.5f){
			pos = UnityEngine.Random.Range(-0.8f,minPos);
		}
		else if(mCharacter.transform.position.x > minPos && mCharacter.transform.position.x < -0.8){
			pos = UnityEngine.Random.Range(0f,maxPos);
		}
		else if(mCharacter.transform.position.x < maxPos && mCharacter.transform.position.x > 0.6f){
			pos = UnityEngine.Random.Range(0f,minPos);
		}
		reward.transform.position = new Vector3(pos , reward.gameObject.transform.position.y, reward.gameObject.transform.position.z);
		reward.SetActive(true);
		iTween.Stop(reward);
		iTween.RotateTo(reward, iTween.Hash("z", 30, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
	}
	
	/// <summary>
	/// Counts the score up in growing steps every 0.1 s. Example: from 0 to a total of 300, the
	/// step is 10, and the score reads 0, 10, 30, 60, 100, 150, 210, 280, 360. The loop then ends,
	/// and the final assignment sets it to 300.
	/// </summary>
	IEnumerator scoreUpdate()
	{
		int totalScore = score + Constants.calculateScore(bladeSpeed);
		int incrementalValue = System.Math.Max(totalScore/30, 1);
		int j = 0;
		while(score < totalScore)
		{
			score += j;
			txtScore.text = score.ToString();
			yield return new WaitForSeconds(0.1f);
			j = j + incrementalValue;	
		}
		score = totalScore;
		txtScore.text = score.ToString();
		// The best score is compared against and written to PlayerPrefs on every update that beats
		// it.
		if(PlayerPrefs.GetInt("SurvivalBestScore",0) < score)
		{
			bestScore = score;
			PlayerPrefs.SetInt("SurvivalBestScore", score);
		}
	} 
	/// <summary>
	/// The same return step as bladeReverseAnimation, entered from reduceCharacterHealth with sound
	/// optional.
	/// </summary>
	void bladeReverseAnimation_1(bool allowSound)
	{
		if(Constants.SOUND_STATUS == 0 && allowSound)
		{
			audio.PlayOneShot(audioBladeReverse);
		}
		// Every third fall lowers the rest height by 0.1 while it is at or above bladeStopDown.
		// With the defaults, it goes from 7.27 down to about 5.37 and stays there.
		if(successCount%3 == 0 && successCount != 0)
		{
			if(bladeYPosition >= bladeStopDown){
				bladeYPosition = bladeYPosition -0.1f;
			}
			// While the character is alive, the return chains into the get-ready slide. That slide
			// starts the next fall directly, without the survival delay.
			if(characterHealth > 0 && allowGetReady){
				iTween.MoveTo(blade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear,"onComplete", "getReadyAnimation", "oncompletetarget", gameObject));
			}
			else{
				// The skipped get-ready is rearmed here, so only one slide is suppressed.
				allowGetReady = true;
				iTween.MoveTo(blade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			}
		}
		else
		{
			// Other falls wait Constants.survival_dealy through beforeBladefall, unless death has
			// cleared allowBladeFall.
			if(allowBladeFall)
			{
				iTween.MoveTo(blade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear,"onComplete", "beforeBladefall", "oncompletetarget", gameObject));
			}
			else
			{
				iTween.MoveTo(blade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));	
			}
		}
		// Score is added only while the character is alive, cut or not.
		if(characterHealth > 0)
		{
			StartCoroutine("scoreUpdate");
		}
		// A survived fall plays the next laugh in the 1 to 3 cycle and counts a success.
		if(fingerNotCut)
		{
			if(Constants.SOUND_STATUS == 0 && allowSound)
			{
				audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh"+fingooSound);
				audio.PlayOneShot(audioFingooHappy);
			}
			fingooSound++;
			if(fingooSound > 3)
			{
				fingooSound = 1;
			}
			Gamedata_Manager.mlist_modeDetails[3].success_attempt++;
		}
	}
	/// <summary>
	/// The onComplete target of every fall, so it runs when a blade reaches bladeFallY. It keeps
	/// the same rules as bladeReverseAnimation_1, with sound always allowed.
	/// </summary>
	void bladeReverseAnimation()
	{
		if(Constants.SOUND_STATUS == 0)
		{
			audio.PlayOneShot(audioBladeReverse);
		}
		if(successCount%3 == 0 && successCount != 0)
		{
			if(bladeYPosition >= bladeStopDown){
				bladeYPosition = bladeYPosition -0.1f;
			}
			if(characterHealth > 0 && allowGetReady){
				iTween.MoveTo(blade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear,"onComplete", "getReadyAnimation", "oncompletetarget", gameObject));
			}
			else{
				allowGetReady = true;
				iTween.MoveTo(blade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			}
		}
		else
		{
			if(allowBladeFall)
			{
				iTween.MoveTo(blade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear,"onComplete", "beforeBladefall", "oncompletetarget", gameObject));
			}
			else
			{
				iTween.MoveTo(blade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));	
			}
		}
		if(characterHealth > 0)
		{
			StartCoroutine("scoreUpdate");
		}
		if(fingerNotCut)
		{
			if(Constants.SOUND_STATUS == 0)
			{
				audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh"+fingooSound);
				audio.PlayOneShot(audioFingooHappy);
			}
			fingooSound++;
			if(fingooSound > 3)
			{
				fingooSound = 1;
			}
			Gamedata_Manager.mlist_modeDetails[3].success_attempt++;
		}
	}

	/// <summary>
	/// Gap between a blade's return and the next fall.
	/// </summary>
	IEnumerator beforeBladefall()
	{
		yield return new WaitForSeconds(Constants.survival_dealy);
		bladeFallAnimation();
	}

	/// <summary>
	/// Slides the get-ready sprite in from x 7 to 0 in 0.25 s, then hands on to
	/// getReadyEndAnimation.
	/// </summary>
	void getReadyAnimation()
	{
		spriteRendererCountDown.sprite = spriteGetReady;
		countDown.SetActive(true);
		countDown.transform.localPosition = new Vector3(7, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		iTween.MoveBy(countDown, iTween.Hash("x", -7, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Plays the cue, waits 0.25 s and slides the sprite off to x -7, then starts the next fall.
	/// </summary>
	void getReadyEndAnimation()
	{
		if(Constants.SOUND_STATUS == 0)
		{
			gameObject.audio.PlayOneShot(audioGetReady);	
		}
		iTween.MoveBy(countDown, iTween.Hash("x", -7, "time", 0.25f, "easeType", iTween.EaseType.linear, "delay", 0.25f, "onComplete", "bladeFallAnimation", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Started by name in startCountDown, so StopCoroutine("Timer") at death can stop it.
	/// </summary>
	IEnumerator Timer(){
		while(true)
		{
			yield return new WaitForSeconds(1);
			seconds++;
		}
	}

}
