/*
 * Runs one blade-dodging round: the player drags a character sideways while pairs of blades drop
 * and rise again. The round starts when the character is first touched. That touch runs a
 * countdown (startCountDown → endCountDown → nextAnimation, repeated), then goAnimation and
 * startBladeFall. Each fall's tween completion calls bladeReverseAnimation, which raises the
 * blades, starts scoreUpdate and chains either into getReadyAnimation (every third drop) or into
 * beforeBladefall for the next fall. The public reduceCharacterHealth takes a hit on the helmet
 * first, then on the character. When health reaches zero it leads to either a second-chance offer
 * or the game-over window. Most scene objects are fetched by child index in Start, so the child
 * order of this object must stay fixed.
 */
using UnityEngine;
using System.Collections;

public class RapidFireMode : MonoBehaviour {

	/// <summary>
	/// True while a touch on the character should start the countdown; the first touch clears it
	/// and reaching zero health sets it again.
	/// </summary>
	private bool checkAnimationStarted = true;
	/// <summary>
	/// Gates dragging, touches on the character, banner and pause button; cleared on pause and at
	/// zero health, restored by resumeGamePlay, restartGamePlay and resetGamePlayAfterSecondChance.
	/// </summary>
	private bool allowTouch = true;
	/// <summary>
	/// Set true at the start of every fall and cleared by reduceCharacterHealth, so only the first
	/// hit during one fall is counted.
	/// </summary>
	private bool fingerCutDone = true;
	/// <summary>
	/// Stays true through a fall with no hit; the blade reversal then counts a success and plays a
	/// laugh clip.
	/// </summary>
	private bool fingerNotCut = true;
	/// <summary>
	/// When false, the next third-drop reversal skips the get-ready banner once and sets this back
	/// to true.
	/// </summary>
	private bool allowGetReady = true;
	[HideInInspector] public bool allowPauseScreen = true;

	/// <summary>
	/// True between a touch down and a touch up on the character; onDraggingE moves the character
	/// only while it is set.
	/// </summary>
	private bool allowMoveFingoo;
	/// <summary>
	/// Set when the first fall starts; while true, each blade reversal chains into the next fall
	/// through beforeBladefall.
	/// </summary>
	private bool allowBladeFall;
	/// <summary>
	/// Reward kind chosen by generateReward: 1, 2 and 3 give 500, 2000 and 5000 coins, and 4 gives
	/// 2 health.
	/// </summary>
	private int coinsType;
	/// <summary>
	/// Hits the helmet absorbs before the character takes damage; 0 means no helmet is active.
	/// </summary>
	private int helmetHealth;
	[HideInInspector] public int score;
	[HideInInspector] public int bestScore;
	[HideInInspector] public int successCount;
	/// <summary>
	/// 0 until the second-chance window has been offered, then 1; nothing in this class sets it
	/// back to 0.
	/// </summary>
	[HideInInspector] public int onceShown;
	private float dimensionY;
	/// <summary>
	/// Health as a whole percentage; it is computed with integer division before being stored, so
	/// fractions are dropped.
	/// </summary>
	private float reducePercent;
	/// <summary>
	/// Random pause of 0 to 1.8 seconds before "Go" is played, chosen on the first touch of the
	/// character.
	/// </summary>
	private float playTime;

	private GameObject blade1, blade2, blade3, blade_Fall_1, blade_Fall_2, countDown, reward, rewardStars, mCharacter, bloodBg, instructions,
	 textRewardAnimation, mCharacterBlood;
	private tk2dSlicedSprite reduceHealth, reduceHelmetHelath;
	private tk2dSprite mHelmet;
	private Vector2 originalHealthBar, originalHelmetHealthBar;
	private TextMesh txtScore, txtCoins;
	private tk2dTextMesh txtRewardAnimation;
	private Ray ray;
	private RaycastHit hit;
	private SpriteRenderer spriteRendererCountDown, spriteRendererReward, spriteRendererCharacter;
	public Sprite spriteThree, spriteTwo, spriteOne, spriteGo, spriteGetReady, spriteGold, spriteSilver, spriteRuby, spriteHealth;
	private string helmetName;
	private GameObject baseObject, helmetLeftHalf, helmetRightHalf;

	/// <summary>
	/// Start overwrites this with Constants.characterHealth plus any health power bonus.
	/// </summary>
	private int characterHealth = 2;

	public AudioClip audioThree, audioTwo, audioOne, audioGo, audioGetReady, audioBladeReverse, audioBladeFall ,
	 audioGetCoins;
	private AudioClip audioFingooCut, audioFingooHappy, audioGameOver_1, audioGameOver_2, audioHelmetCollide;

	/// <summary>
	/// Index 1 to 3 of the laugh clip to play next; it wraps back to 1 after 3.
	/// </summary>
	private int fingooSound = 1;
	/// <summary>
	/// Incremented once a second by Timer; reset to 1 when the countdown begins.
	/// </summary>
	[HideInInspector] public int seconds = 1;

	/// <summary>
	/// Seconds for one countdown digit: half to shrink and half to grow back while fading.
	/// </summary>
	private float countDownTime = 0.5f;
	private float bladeSpeed = 1f;
	/// <summary>
	/// World y that falling blades tween down to.
	/// </summary>
	private float bladeFallY = 1.14f;
	/// <summary>
	/// While bladeYPosition is at or above this height, each get-ready step lowers the blades' rest
	/// height by 0.1.
	/// </summary>
	private float bladeStopDown = 5.4f;
	
	/// <summary>
	/// Handlers are added here and removed in OnDisable, so a disabled object gets no input.
	/// Mouse-button events go to the same methods as touches. The banner's z is set to -0.1 while
	/// this is enabled and to 8.9 when it is disabled.
	/// </summary>
	void OnEnable () {
		Gesture.onTouchDownE += new Gesture.TouchDownHandler (onTouchDownE); // Method is called when click/touch down
		Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler (onTouchDownE);
		Gesture.onTouchUpE += new Gesture.TouchUpHandler (touchUp); // Method is called all a touch and mouse click
		Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler (touchUp); // Method is called all a touch and mouse click
		
		Gesture.onDraggingE += new Gesture.DraggingHandler (onDraggingE);
		
		//banner position managment
		GameObject bannerSprite = GameObject.Find ("BannerAd");
		if (bannerSprite != null) {
			bannerSprite.transform.position = new Vector3 (bannerSprite.transform.position.x, bannerSprite.transform.position.y, -0.1f);
		}

	}
	
	/// <summary>
	/// Removing a newly made delegate works because delegates compare equal when their target and
	/// method match.
	/// </summary>
	void OnDisable () {
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler (onTouchDownE); // Method is called when click/touch down
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler (onTouchDownE);
		Gesture.onTouchUpE -= new Gesture.TouchUpHandler (touchUp); // Method is called all a touch and mouse click
		Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler (touchUp); // Method is called all a touch and mouse click
		
		Gesture.onDraggingE -= new Gesture.DraggingHandler (onDraggingE);
		
		
		
		//banner position managment
		GameObject bannerSprite = GameObject.Find ("BannerAd");
		if (bannerSprite != null) {
					bannerSprite.transform.position = new Vector3 (bannerSprite.transform.position.x, bannerSprite.transform.position.y, 8.9f);
				}
		}
		
		/// <summary>
		/// World-x limits for dragging the character; generateReward also uses them as the bounds
		/// for reward placement.
		/// </summary>
		private float minPos = -2.35f, maxPos = 1.97f;
		/// <summary>
		/// Converts the drag point to world space and moves only the character's x. Points outside
		/// the limits are ignored rather than clamped, so the character stays at its last position
		/// inside them.
		/// </summary>
		private void onDraggingE (DragInfo dragInfo) {
		if(allowMoveFingoo && allowTouch && !Constants.isGamePaused){
			Vector3 tempPos = Camera.main.ScreenToWorldPoint (dragInfo.pos);
			if(tempPos.x > minPos && tempPos.x < maxPos){
		mCharacter.transform.position = new Vector3(tempPos.x, mCharacter.transform.position.y, mCharacter.transform.position.z);
			}
		}
	}
	
	/// <summary>
	/// Starts rewardGiven by its string name.
	/// </summary>
	public void giveReward(){
		StartCoroutine("rewardGiven");
	}
	
	/// <summary>
	/// After a 0.1 second delay, credits coins or heals, then plays the star burst. Healing is
	/// capped only for display: with a maximum of 4 and health 3, health becomes 5, and the bar and
	/// sprite are shown as full, but characterHealth keeps the 5.
	/// </summary>
	IEnumerator rewardGiven(){
		int animationCoins = 0;
		
		if(Constants.SOUND_STATUS == 0)
		audio.PlayOneShot(audioGetCoins);
	
		yield return new WaitForSeconds (0.1f);
		// For a health reward animationCoins stays 0, so the coin total below is unchanged.
		if(coinsType == 1){
			animationCoins = 500;
		}else if(coinsType == 2){
			animationCoins = 2000;
		}else if(coinsType == 3){
			animationCoins = 5000;
		}else if(coinsType == 4){// health
			
			characterHealth += 2;
		
			if(characterHealth <= Constants.characterHealth){
				// Example: health 2 of 3 gives 200 / 3 = 66, so the bar becomes 66% of its
				// original height.
				reducePercent = (characterHealth * 100) / Constants.characterHealth;
				reduceHealth.dimensions = new Vector2 (reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent/100f));
				changeDamageCharacter(characterHealth);
			}else{
				reduceHealth.dimensions = originalHealthBar;
				changeDamageCharacter(Constants.characterHealth);
			}
		}
	
		
		reward.SetActive (false);
		
		// The star object was left faded and scaled up by its previous use, so its alpha, scale
		// and position are restored before it is shown again.
		rewardStars.transform.renderer.material.color = new Color(1, 1, 1, 1);
		rewardStars.transform.localScale = new Vector3(1,1, rewardStars.transform.localScale.z);
		rewardStars.transform.position = new Vector3(reward.transform.position.x, reward.transform.position.y, rewardStars.transform.position.z);
		rewardStars.SetActive (true);
		// Coin rewards chain into showAmountAnimation for the amount text; a health reward shows
		// only the stars.
		if(coinsType != 4)
		iTween.ScaleBy(rewardStars, iTween.Hash("x", 2f, "y", 2f, "time", 0.25f, "easeType", iTween.EaseType.linear, "OnComplete", "showAmountAnimation", "onCompleteTarget", gameObject));
		else
		iTween.ScaleBy(rewardStars, iTween.Hash("x", 2f, "y", 2f, "time", 0.25f, "easeType", iTween.EaseType.linear));
		iTween.FadeTo(rewardStars, 0, 0.3f);
		
		
		Constants.coins = Constants.coins + animationCoins;
		txtCoins.text = Constants.coins.ToString();
		
	
	}
	
	/// <summary>
	/// Hides the stars and shows the amount text. The text grows to 1.5 (here), shrinks to 0.5
	/// (endRewardAmountAnimation) and is then hidden (deactivateText).
	/// </summary>
	void showAmountAnimation(){
		
		rewardStars.SetActive (false);
		
	
		// Fetched on first use from child 14, the same object Start stores in textRewardAnimation.
		if(txtRewardAnimation == null){
		txtRewardAnimation = transform.GetChild (14).gameObject.GetComponent<tk2dTextMesh>();
		}
		
		// Each coin tier gets its own gradient index and label; Commit is what applies the tk2d
		// text changes. For type 4 this method is not reached.
		if(coinsType == 1){
			txtRewardAnimation.textureGradient = 0;
			txtRewardAnimation.text = "500+";
			txtRewardAnimation.Commit();
		}else if(coinsType == 2){
			txtRewardAnimation.textureGradient = 2;
			txtRewardAnimation.text = "2000+";
			txtRewardAnimation.Commit();
		}else if(coinsType == 3){
			txtRewardAnimation.textureGradient = 4;
			txtRewardAnimation.text = "5000+";
			txtRewardAnimation.Commit();
		}
		
		
		
	
		// Placed at the reward's x, with a y scaled by the camera aspect multiplier so it sits at
		// the same screen height on different aspect ratios.
		textRewardAnimation.transform.localPosition = new Vector3 (reward.transform.localPosition.x, -2.07f * CameraAspectSetter.CurrentCameraAspectMultiplier, textRewardAnimation.transform.localPosition.z);
		textRewardAnimation.SetActive (true);
		
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "endRewardAmountAnimation", "oncompletetarget", gameObject));
		
	}
	
	void endRewardAmountAnimation(){
	
		
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "deactivateText", "oncompletetarget", gameObject));
		
	}
	
	void deactivateText(){
		textRewardAnimation.SetActive (false);
		
	}
	
	/// <summary>
	/// A hit is ignored until the next fall resets fingerCutDone. With a helmet, only the helmet
	/// loses health. Without one, the character loses health and reaching zero ends play. In every
	/// counted case the blades are sent back up and the device vibrates. allowSound is false when
	/// resetGamePlayAfterSecondChance calls this.
	/// </summary>
	public void reduceCharacterHealth(bool allowSound){
		if(fingerCutDone){
			fingerNotCut = false;
			fingerCutDone = false;
			if(helmetHealth == 0){
				// no helmet
				StartCoroutine("characterBloodAnimation");
				
				// The cut clip is built from the selected character number, loaded once and
				// cached.
				if(Constants.SOUND_STATUS == 0  && allowSound){
					if(audioFingooCut == null){
						audioFingooCut = Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-"+Constants.character);
					}
					audio.PlayOneShot(audioFingooCut);
				}
				characterHealth--;
				
				// The bar shrinks only below the maximum, so extra health from a power leaves it
				// full until health drops under the maximum.
				if(characterHealth < Constants.characterHealth){
					reducePercent = (characterHealth * 100) / Constants.characterHealth;
					reduceHealth.dimensions = new Vector2 (reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent/100f));	
				}
				
				// On game over, the timer, touches and pause are stopped and the blades' rest
				// height is reset. The fall chain is turned off and the countdown is rearmed.
				// bloodAnimation waits one second and then calls gameOverAnimation.
				if(characterHealth == 0){
					
					if(Constants.SOUND_STATUS ==0  && allowSound){
					audio.PlayOneShot(audioGameOver_1);
					audio.PlayOneShot(audioGameOver_2);
					}
					StopCoroutine("Timer");
					allowTouch = false;
					allowPauseScreen = false;
					bloodBg.SetActive(true);
					reward.SetActive(false);
					StartCoroutine("bloodAnimation");
					bladeYPosition = originalBladePosition;
					allowBladeFall = false;
					checkAnimationStarted = true;
					allowMoveFingoo = false;
				}else{
					changeDamageCharacter(characterHealth);
				}
			}else{
				// With Helmet
				
				helmetHealth--;
				
				if(helmetHealth != 0){
					// Below 4 remaining hits, the helmet sprite switches to a damaged variant
					// named from helmetName plus the count, for example "Iron_2".
					if(helmetHealth < 4){
					// change on low helmet health
					mHelmet.spriteId = mHelmet.GetSpriteIdByName(helmetName+"_" + helmetHealth);
					}
					// Example: a gold helmet with 5 hits that drops to 4 gives 400 / 5 = 80%.
					reducePercent = (helmetHealth * 100) / Constants.helmetHealth;
					reduceHelmetHelath.dimensions = new Vector2 (reduceHelmetHelath.dimensions.x, originalHelmetHealthBar.y * (reducePercent/100f));
				}else{// helmet broke
					// On the last helmet hit, a base object is spawned at y -4.06 and the whole
					// helmet is hidden. The two halves are shown with gravity and physics enabled
					// and pushed apart by ±50 on x. deactivateHelmet then cleans them up.
					baseObject = (GameObject)Instantiate(Resources.Load("Prefabs/Helmets/Base"));
					helmetLeftHalf = transform.FindChild("06_character").GetChild(1).GetChild(0).gameObject;
					helmetRightHalf = transform.FindChild("06_character").GetChild(1).GetChild(1).gameObject;
					 baseObject.transform.position = new Vector3(baseObject.transform.position.x, -4.06f, transform.FindChild("06_character").GetChild(1).position.z);
					 transform.FindChild("06_character").GetChild(1).renderer.enabled = false;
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
				
				if(Constants.SOUND_STATUS == 0){
					audio.PlayOneShot(audioHelmetCollide);
				}
			}
			
		
		// The blades are sent back up after every counted hit, including the one that ends the
		// game.
		bladeReverseAnimation_1(allowSound);
		
		
		Constants.vibrate();
		}
	}
	
	/// <summary>
	/// Places the blood splash at the character's x and fades it out over 0.5 seconds. At 0.6
	/// seconds it is hidden and full alpha is restored, so the next use starts opaque.
	/// </summary>
	IEnumerator characterBloodAnimation(){
		mCharacterBlood.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, mCharacterBlood.transform.localPosition.y,
		mCharacterBlood.transform.localPosition.z);
		mCharacterBlood.SetActive(true);
		iTween.FadeTo(mCharacterBlood, 0, 0.5f);
		yield return new WaitForSeconds (0.6f);
		mCharacterBlood.SetActive(false);
		mCharacterBlood.transform.renderer.material.color = new Color(1, 1, 1, 1);
	}
	
	IEnumerator bloodAnimation(){
		yield return new WaitForSeconds (1f);
		gameOverAnimation();
	}
	
		/// <summary>
		/// A second chance is offered only once, only when the score beats
		/// Constants.RapidFireVideoScore, and only when a Vungle ad is available and cached.
		/// Otherwise the game-over window is pushed unless an object named ClassicGameOver already
		/// exists.
		/// </summary>
		private void gameOverAnimation(){
			
			if(score > Constants.RapidFireVideoScore && onceShown == 0 && Vungle.isAdvertAvailable() && Constants.isVungleAdCached){
				Invoke("setSecondChanceScreen", 0.5f);
			}else if(GameObject.Find("ClassicGameOver") == null){
			
			// The ClassicGameOver component is added after spawning, and the window is then pushed
			// onto the GameController window stack.
			GameObject  gameOverPopup = GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
			gameOverPopup.AddComponent<ClassicGameOver>();
			GameController.instance.PushWindow(gameOverPopup);
			}
	}
	
	/// <summary>
	/// Sets onceShown first, so a later game over goes straight to the game-over window.
	/// </summary>
	public void setSecondChanceScreen(){
		onceShown = 1;
		GameObject  secondPopup = GameController.instance.SpawnUIWindowFromResources("Prefabs/secondChance");
		GameController.instance.PushWindow(secondPopup);
	}
	
	/// <summary>
	/// Accepting closes the top window and resumes play; declining shows the same game-over window,
	/// with the same duplicate check as gameOverAnimation.
	/// </summary>
	public void secondChanceResult(bool result){
		if(result){
			Constants.isGamePlayMode = true;
			GameController.instance.OnCloseButtonPressed();
			resetGamePlayAfterSecondChance();
		}else{
			if(GameObject.Find("ClassicGameOver") == null){
			
			GameObject  gameOverPopup = GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
			gameOverPopup.AddComponent<ClassicGameOver>();
			GameController.instance.PushWindow(gameOverPopup);
			}
		}
	}
	
	
	
	/// <summary>
	/// Game over is only reached with helmetHealth at 0, so the forced hit below takes health from
	/// 2 to 1. That hit sends the blades back to the rest height reset at game over, silently.
	/// checkAnimationStarted is still true, so the next touch restarts the countdown.
	/// </summary>
	public void resetGamePlayAfterSecondChance(){
		allowTouch = true;
		reward.SetActive (false);
		iTween.Stop (reward);
		allowMoveFingoo = false;
		// When the blade reversal will land on a third drop, this suppresses the get-ready banner
		// once.
		if (successCount % 3 == 0) {
			allowGetReady = false;
		}
		// fingerCutDone must be true, or reduceCharacterHealth would ignore the call.
		fingerCutDone = true;
		characterHealth = 2;
		reduceCharacterHealth(false);
		// The hit set a damaged sprite; this puts back the undamaged one.
		spriteRendererCharacter.sprite = Resources.Load<Sprite> ("CharactersSprite/damagecharacter-" + Constants.character + "-" + 0);
		
		
		// The blood background is hidden with its alpha restored, then faded to 1 so it is opaque
		// the next time it is shown.
		if (bloodBg != null) {
			bloodBg.SetActive (false);
			bloodBg.transform.renderer.material.color = new Color (1, 1, 1, 1);
			iTween.FadeTo (bloodBg, 1, 0.1f);
		}

	}
	
	
	/// <summary>
	/// The parameter shadows the field of the same name. Sprite index = maximum − health, so with a
	/// maximum of 4 and health 1 this loads variant "-3". If Resources.Load returns null, the
	/// current sprite is kept.
	/// </summary>
	private void changeDamageCharacter(int characterHealth){
		
		Sprite damageCharacter = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+Constants.character+"-"+ (Constants.characterHealth-characterHealth));
		if(damageCharacter != null){
		spriteRendererCharacter.sprite = damageCharacter;
		Constants.damageCharacter = spriteRendererCharacter.sprite;
		}
		damageCharacter = null;
	}
	
	
	/// <summary>
	/// Resets score, drop count, health bar, health, sprite and blade heights for a new round.
	/// Health is set to the plain maximum, without the power bonus that Start adds.
	/// </summary>
	public void restartGamePlay(){
		score = 0;
		successCount = 0;
		
		reward.SetActive (false);
		txtScore.text = score.ToString ();
		iTween.Stop (reward);
		allowMoveFingoo = false;
		
		reduceHealth.dimensions = originalHealthBar;
		characterHealth = Constants.characterHealth;
	
		spriteRendererCharacter.sprite = Resources.Load<Sprite> ("CharactersSprite/damagecharacter-" + Constants.character + "-" + 0);
	
		
		
		// All three blades go back to the original rest height, 7.17.
		blade1.transform.position = new Vector3 (blade1.transform.position.x, originalBladePosition, blade1.transform.position.z);
		blade2.transform.position = new Vector3 (blade2.transform.position.x, originalBladePosition, blade2.transform.position.z);
		blade3.transform.position = new Vector3 (blade3.transform.position.x, originalBladePosition, blade3.transform.position.z);
		allowTouch = true;
		
		if (bloodBg != null) {
			bloodBg.SetActive (false);
			bloodBg.transform.renderer.material.color = new Color (1, 1, 1, 1);
			iTween.FadeTo (bloodBg, 1, 0.1f);
		}
		
	}
	
	/// <summary>
	/// At 0.8 seconds, the base's physics material is cleared and the halves get a second push
	/// apart. At 1.3 seconds, the halves are hidden, the base is destroyed, and the helmet holder
	/// and the "HelmetProgressBar" object named in Start are deactivated.
	/// </summary>
	IEnumerator deactivateHelmet(){
		yield return new WaitForSeconds (0.8f);
		baseObject.GetComponent<BoxCollider>().material = null;
		helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50f,0f,0f));
		helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50f,0f,0f));
		yield return new WaitForSeconds (0.5f);
		helmetLeftHalf.SetActive(false);
		helmetRightHalf.SetActive(false);
		Destroy(baseObject);
		transform.FindChild("06_character").GetChild(1).gameObject.SetActive(false);
		transform.FindChild("HelmetProgressBar").gameObject.SetActive(false);	
	}
	
	/// <summary>
	/// Casts a ray up to 20 units from the touch point. Any touch while the game is not paused
	/// hides the instructions, whether or not the ray hits. Objects are matched by substrings of
	/// their names.
	/// </summary>
	private void onTouchDownE (Vector2 pos) {
		ray = Camera.main.ScreenPointToRay (pos);
			if (Physics.Raycast (ray, out hit, 20f)) {

			
		if(instructions.activeSelf && !Constants.isGamePaused){
			instructions.SetActive(false);
		}

				// "00_character" is the name Start gives the spawned character. Only the first
				// touch per round starts the countdown, but every touch on it enables dragging.
				if(hit.transform.name.Contains("00_character") && allowTouch){
					if(checkAnimationStarted){
						checkAnimationStarted = false;
					playTime = Random.Range(0f, 1.8f);
						startCountDown();
				}
							allowMoveFingoo = true;
				
				}else if(hit.transform.name.Contains("00_pauseButton")){
					// Touch is locked at once, so repeated taps cannot open more pause windows;
					// the dialog opens after the 0.5 second button effect.
					if(allowTouch){
						allowTouch = false;
						if(Constants.SOUND_STATUS == 0){
									GameController.instance.OnBtnClickSound();
								} 
						
						GameController.instance.AddButtonTouchEffect(hit.transform.gameObject, buttonEffectTime);
						Invoke("showPauseDialog", 0.5f);
					}
			}else if(hit.transform.name.Contains("BannerAd") && allowTouch){
			Constants.onButtonClick(hit);
		}
			}else if(instructions.activeSelf && !Constants.isGamePaused){
		instructions.SetActive(false);
		}
	}
	
	/// <summary>
	/// Countdown step 0 to 3; startBladeFall resets it to 0 for the next round.
	/// </summary>
	private int countCountDown = 0;
	private float buttonEffectTime = 0.5f;
	/// <summary>
	/// Each call shows one step and advances the counter. Steps 0 to 2 show 3, 2 and 1: each
	/// shrinks to 0.9, then endCountDown grows it back while fading, then nextAnimation calls this
	/// again. Step 3 hands over to goAnimation.
	/// </summary>
	private void startCountDown(){
		// The rest height is reset on every step, so each round starts with blades at 7.17.
		bladeYPosition = originalBladePosition;
		
		countDown.transform.position = new Vector3 (0f, 0f, countDown.transform.position.z);
		
		// At step 3 the previous fade is left as it is and the object stays hidden; goAnimation
		// restores the alpha.
		if(countCountDown!=3)
		{
		countDown.transform.renderer.material.color = new Color (1, 1, 1, 1);
		countDown.SetActive (true);
		}
		
		// Only step 0 starts Timer and sets the large starting scale of 3.36 by 3.06; later steps
		// start from the scale endCountDown left.
		if(countCountDown == 0){
			seconds = 1;
			StartCoroutine("Timer");
		spriteRendererCountDown.sprite = spriteThree;
			countDown.transform.localScale = new Vector3 (3.36f, 3.06f, countDown.transform.localScale.z);
		if(Constants.SOUND_STATUS == 0)
		transform.gameObject.audio.PlayOneShot(audioThree);
		iTween.ScaleTo(countDown, iTween.Hash("x", 0.9f, "y", 0.9f, "time", countDownTime/2f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
		}else if(countCountDown == 1){
			
			if(Constants.SOUND_STATUS == 0)
		transform.gameObject.audio.PlayOneShot(audioTwo);
			
			spriteRendererCountDown.sprite = spriteTwo;
		
		iTween.ScaleTo(countDown, iTween.Hash("x", 0.9f, "y", 0.9f, "time", countDownTime/2f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
		}else if(countCountDown == 2){
		
		if(Constants.SOUND_STATUS == 0)
		transform.gameObject.audio.PlayOneShot(audioOne);
			
			spriteRendererCountDown.sprite = spriteOne;
		
		iTween.ScaleTo(countDown, iTween.Hash("x", 0.9f, "y", 0.9f, "time", countDownTime/2f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
		}else if(countCountDown == 3){
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = spriteGo;
			StartCoroutine("goAnimation");
		}
		// The counter advances after the step is set up, so nextAnimation sees 3 once digit "1"
		// has played.
		countCountDown++;
	}
	
	
	/// <summary>
	/// Grows back to the starting scale and fades to transparent over the same half-duration, then
	/// calls nextAnimation.
	/// </summary>
	private void endCountDown(){
		iTween.ScaleTo(countDown, iTween.Hash("x", 3.36f, "y", 3.06f, "time", countDownTime/2f, "easeType", iTween.EaseType.linear, "onComplete", "nextAnimation", "oncompletetarget", gameObject));
		iTween.FadeTo(countDown, 0, countDownTime/2f);
	}
	
	/// <summary>
	/// Waits 0.3 seconds between digits, but only 0.01 seconds before "Go".
	/// </summary>
	IEnumerator nextAnimation(){
		if(countCountDown == 3){
			yield return new WaitForSeconds(0.01f);
		}else{
			yield return new WaitForSeconds(0.3f);
		}
		startCountDown();
	}
	/// <summary>
	/// Restores alpha and sets the "Go" scale while the object is still hidden. After the random
	/// playTime, the clip plays; 0.1 seconds later the sprite appears and shrinks to 1, then
	/// startBladeFall runs.
	/// </summary>
	IEnumerator goAnimation(){
		iTween.FadeTo(countDown, 1, 0.01f);
		countDown.transform.localScale = new Vector3 (2.36f, 2.06f, countDown.transform.localScale.z);
		yield return new WaitForSeconds(playTime);

		if(Constants.SOUND_STATUS == 0)
		transform.gameObject.audio.PlayOneShot(audioGo);
			
		yield return new WaitForSeconds(0.1f);
		countDown.SetActive(true);
		
		
		iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "easeType", iTween.EaseType.linear, "onComplete", "startBladeFall", "oncompletetarget", gameObject));
	}
	/// <summary>
	/// Hides "Go", starts the first fall, enables the fall chain and rearms the countdown counter.
	/// </summary>
	private	void startBladeFall(){
		countDown.SetActive(false);
	
		bladeFallAnimation();
		
		allowBladeFall = true;
		countCountDown = 0;
		
		
		// Equipped powers are marked used and cleared in Constants and PlayerPrefs once the first
		// fall starts, so a later Start sees none; their bonuses were already applied in Start.
		if(Constants.current_health_power != 0){
			Gamedata_Manager.setCurrentPowerStatus(1,0,Constants.current_health_power);//backend
			Gamedata_Manager.setCurrentWeapon_usedStatus(1,Constants.current_health_power);//backend
			Constants.current_health_power = 0;//reset bye 
			PlayerPrefs.SetInt("current_health",0);
		}

		if(Constants.current_helmet_weapon != 0){
		Gamedata_Manager.setCurrentPowerStatus(0,0,Constants.current_helmet_weapon);//backend
		Gamedata_Manager.setCurrentWeapon_usedStatus(1,Constants.current_helmet_weapon);//backend
		Constants.current_helmet_weapon = 0;//reset bye 
		PlayerPrefs.SetInt("current_helmet",0);
		}
	}
	
	private void showPauseDialog(){
	
		GameObject mGameObject = 	GameController.instance.SpawnUIWindowFromResources("Prefabs/PauseDialog/PauseScreen");
		GameController.instance.PushWindow(mGameObject);
	}
	
	public void resumeGamePlay(){
		allowPauseScreen = true;
		allowTouch = true;
	}
	
	/// <summary>
	/// Releasing over the character stops dragging; releasing anywhere else leaves dragging
	/// enabled.
	/// </summary>
	private void touchUp(Vector2 pos){
		ray = Camera.main.ScreenPointToRay (pos);
		if (Physics.Raycast (ray, out hit, 20f)) {
			if(hit.transform.name.Contains("00_character")){
				allowMoveFingoo = false;
			}
		}
	}
	
	/// <summary>
	/// Builds the round from this object's children by fixed index. 3–5 are the blades, 6 holds the
	/// character, 7 is the health bar and 8 the score/coins panel. 9 is the countdown, 10 the
	/// reward, 11 the stars, 12 the blood background, 13 the instructions, 14 the reward text and
	/// 15 the character blood.
	/// </summary>
	void Start(){
		
		bestScore = PlayerPrefs.GetInt("RapidFireBestScore", 0);
		// When SOUND_STATUS is 0, the root's audio starts and the game-over clips are loaded;
		// otherwise both game-over clips stay unset.
		if(Constants.SOUND_STATUS == 0){

		transform.root.gameObject.audio.Play();
		audioGameOver_1 = Resources.Load<AudioClip>("Sounds/fcfinger_cut_scream");//important
		audioGameOver_2 = Resources.Load<AudioClip>("Sounds/soundfcfingercut");//important
		}


		mCharacter = transform.GetChild (6).gameObject;
		// The character prefab is placed under child 6 and renamed "00_character", the name the
		// touch handlers match on.
		GameObject character = (GameObject)Instantiate(Resources.Load("Prefabs/Characters/00_character_0"));
		character.transform.parent = mCharacter.transform;
		character.transform.name = "00_character";
		character.transform.localPosition = new Vector3(0, 0.1f, 0);
		spriteRendererCharacter = character.transform.GetComponent<SpriteRenderer>();
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+Constants.character+"-"+ 0);
		
		
		Constants.damageCharacter = spriteRendererCharacter.sprite;
		GameObject helmet = null;
		
		if(Constants.SOUND_STATUS == 0 && Constants.current_helmet_weapon > 0){
		audioHelmetCollide = Resources.Load<AudioClip>("Sounds/FSS-newmode-Collide-Helmet");
		}
		
		// Helmet types 1 to 4 give 3, 4, 5 and 6 hits. Each spawns its helmet under "06_character"
		// and a health bar under this object, renamed "HelmetProgressBar" for deactivateHelmet.
		switch(Constants.current_helmet_weapon){
			
			case 0:
				Constants.helmetHealth = 0;
			break;
			
			case 1 :
			
			Constants.helmetHealth = 3;
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Bronze/BronzeHelmet");
			helmet.transform.parent = transform.FindChild("06_character");
			helmet.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);	
			
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Bronze/BronzeHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x, helmet.transform.localPosition.y, 0);
			helmet.transform.name = "HelmetProgressBar";
			// Relies on the bar just parented being this object's last child.
			reduceHelmetHelath = transform.GetChild (transform.childCount-1).GetChild (0).gameObject.GetComponent<tk2dSlicedSprite> ();

			mHelmet = transform.FindChild("06_character").FindChild("BronzeHelmet").gameObject.GetComponent<tk2dSprite> ();
			
			// helmetName is the prefix used for the damaged helmet sprite names.
			helmetName = "bronze";

			
			break;
			
			case 2 :
			Constants.helmetHealth = 4;
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Silver/SilverHelmet");
			helmet.transform.parent = transform.FindChild("06_character");
			helmet.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);	
			
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Silver/SilverHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x, helmet.transform.localPosition.y, 0);
			helmet.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.GetChild (transform.childCount-1).GetChild (0).gameObject.GetComponent<tk2dSlicedSprite> ();

			mHelmet = transform.FindChild("06_character").FindChild("SilverHelmet").gameObject.GetComponent<tk2dSprite> ();
			helmetName = "Silver";
			break;
			
			case 3 :
			Constants.helmetHealth = 5;
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Gold/GoldHelmet");
			helmet.transform.parent = transform.FindChild("06_character");
			helmet.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);	
			
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Gold/GoldHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x, helmet.transform.localPosition.y, 0);
			helmet.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.GetChild (transform.childCount-1).GetChild (0).gameObject.GetComponent<tk2dSlicedSprite> ();
			
			mHelmet = transform.FindChild("06_character").FindChild("GoldHelmet").gameObject.GetComponent<tk2dSprite> ();
			helmetName = "Gold";
			break;
			
			case 4 :
			Constants.helmetHealth = 6;
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Iron/IronHelmet");
			helmet.transform.parent = transform.FindChild("06_character");
			helmet.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);	
			
			helmet = GameController.instance.SpawnUIWindowFromResources("Prefabs/Helmets/Iron/IronHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3(helmet.transform.localPosition.x, helmet.transform.localPosition.y, 0);
			helmet.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.GetChild (transform.childCount-1).GetChild (0).gameObject.GetComponent<tk2dSlicedSprite> ();

			mHelmet = transform.FindChild("06_character").FindChild("IronHelmet").gameObject.GetComponent<tk2dSprite> ();
			helmetName = "Iron";
			break;
			
		}
		// Without a helmet this stays unset and originalHelmetHealthBar keeps its default.
		if(reduceHelmetHelath != null)
			originalHelmetHealthBar = reduceHelmetHelath.dimensions;
		
		
		blade1 = transform.GetChild (3).gameObject;
		blade2 = transform.GetChild (4).gameObject;
		blade3 = transform.GetChild (5).gameObject;
		
		
		reduceHealth = transform.GetChild (7).GetChild (0).gameObject.GetComponent<tk2dSlicedSprite> ();
		originalHealthBar = reduceHealth.dimensions;
		reward = transform.GetChild (10).gameObject;
		rewardStars = transform.GetChild (11).gameObject;
		
		spriteRendererReward = reward.GetComponent<SpriteRenderer> ();
		txtScore = transform.GetChild (8).GetChild (2).gameObject.GetComponent<TextMesh> ();
		txtCoins = transform.GetChild (8).GetChild (4).gameObject.GetComponent<TextMesh> ();
		
		countDown = transform.GetChild (9).gameObject;
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer> ();
		txtCoins.text = Constants.coins.ToString ();
		
		dimensionY = reduceHealth.dimensions.y;
		
		helmetHealth = Constants.helmetHealth;
		characterHealth = Constants.characterHealth;
		
		
		
		// Health powers 1 to 4 add 2, 3, 6 and 8 health above the maximum; for example, with a
		// maximum of 4 and power 3, health starts at 10.
		switch(Constants.current_health_power){
			
			case 1 :
			characterHealth += 2;
			break;
			
			case 2 :
			characterHealth += 3;
			break;
			
			case 3 :
			characterHealth += 6;
			break;
			
			case 4 :
			characterHealth += 8;
			break;
			
		}
		
		
		bloodBg = transform.GetChild (12).gameObject;
		
		instructions = transform.GetChild (13).gameObject;
		// Instruction children 5 and 6 loop back and forth with a ping-pong rotation and move.
		iTween.RotateTo(instructions.transform.GetChild (5).gameObject, iTween.Hash("z", 30, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.MoveBy(instructions.transform.GetChild (6).gameObject, iTween.Hash("x", -0.2f, "y", 0.2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		
		
		textRewardAnimation = transform.GetChild (14).gameObject;
		mCharacterBlood = transform.GetChild (15).gameObject;
		
		
	}
	
	/// <summary>
	/// Height the blades rise back to. It is reset to 7.17 at each countdown step and at game over,
	/// and drops by 0.1 on each get-ready step while at or above 5.4: 7.17, 7.07, … 5.47, 5.37,
	/// where it stops.
	/// </summary>
	private float bladeYPosition;
	private float originalBladePosition = 7.17f;
	
	private void bladeFallAnimation(){
		
		// Rearms the hit flags for this fall and adds one attempt to mode entry 4.
		fingerCutDone = true;
		fingerNotCut = true;
		//down performece attempt
		Gamedata_Manager.mlist_modeDetails[4].total_attempt++;
		
		if(Constants.SOUND_STATUS == 0){
		audio.PlayOneShot(audioBladeFall);
		}
		// The speed is chosen before successCount is incremented, so the first fall uses the 0–3
		// bracket.
		bladeSpeedFun();
		// The integer Random.Range excludes 4, so i is 1, 2 or 3; each case drops two blades and
		// leaves one up: blade1, blade2 and blade3 respectively.
		int i = Random.Range (1, 4);
		switch (i) {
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

		// Only the first blade's tween carries the completion callback, so the reversal starts
		// once per fall.
		iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear, "onComplete", "bladeReverseAnimation", "oncompletetarget", gameObject));
		
		iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear));
		
		
		
		
		// A reward appears on every second drop and is hidden on the others.
		successCount++;
		if (successCount % 2 == 0) {
			generateReward ();
		} else {
			reward.SetActive (false);
			iTween.Stop (reward);
		}
	}
	
	/// <summary>
	/// Fall duration in seconds, shortened as drops accumulate: 0.8–0.9 seconds for counts 0–3,
	/// falling to 0.25–0.4 seconds from count 15 on.
	/// </summary>
	void bladeSpeedFun(){
		if (successCount < 4)
			bladeSpeed = Random.Range(0.8f, 0.9f);
		else if (successCount < 8)
			bladeSpeed = Random.Range(0.7f, 0.8f);
		else if (successCount < 12)
			bladeSpeed = Random.Range(0.6f, 0.7f);
		else if (successCount < 15)
			bladeSpeed = Random.Range(0.5f, 0.6f);//time before blade fall onto Fingo
		else
			bladeSpeed = Random.Range(0.25f, 0.4f);
	}
	
	
	
	
	
	
	
	/// <summary>
	/// On every 12th drop with health below the maximum the reward is health; otherwise it is a
	/// coin tier from 1 to 3.
	/// </summary>
	private void generateReward(){
		if(successCount % 12 == 0 && characterHealth < Constants.characterHealth){
			coinsType = 4;
			spriteRendererReward.sprite = spriteHealth;
		}else{
		
		coinsType = Random.Range(1,4);
		
		switch(coinsType){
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
		float newXPosition = 0f;
		
		// The reward is placed away from the character. Middle band (-0.7 to 0.5): placed left.
		// Left band: placed between 0 and maxPos. Right band: placed between minPos and 0.
		// Positions in the gaps, such as -0.75 or 0.55, keep x at 0.
		if(mCharacter.transform.position.x > -0.7f && mCharacter.transform.position.x < 0.5f){
			newXPosition = Random.Range (-0.8f, minPos);
		}else if(mCharacter.transform.position.x > minPos && mCharacter.transform.position.x < -0.8){
		newXPosition = Random.Range (0f, maxPos);
		
		}else if(mCharacter.transform.position.x < maxPos && mCharacter.transform.position.x > 0.6f){
		newXPosition = Random.Range (0f, minPos);
		
		}
		
		reward.transform.position = new Vector3 (newXPosition, reward.gameObject.transform.position.y, reward.gameObject.transform.position.z);
		reward.SetActive (true);
		// Earlier tweens on the reward are stopped before the looping rotation starts.
		iTween.Stop (reward);
		
		iTween.RotateTo(reward, iTween.Hash("z", 30, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
	}
	
	
	/// <summary>
	/// Counts the score up in 0.1 second ticks. The step i grows by incrementalValue each tick and
	/// is added to score each time. Example: score 0 with a gain of 60 gives an increment of 2, so
	/// the score shows 0, 2, 6, 12, 20, 30, 42, 56, 72, which is then clamped to 60.
	/// </summary>
	private IEnumerator scoreUpdate () {
		int totalScore = score + Constants.calculateScore(bladeSpeed);
		// The increment is based on the new total, not the gain, and is at least 1, so the loop
		// always ends.
		int incrementalValue = System.Math.Max(totalScore / 30, 1);
		
		for (int i = 0; score<totalScore; ) {
			score += i;
			txtScore.text = (score).ToString ();
			yield return new WaitForSeconds (.1f);
			i +=  incrementalValue;
		}
		
		score = totalScore;
		txtScore.text = (score).ToString ();
		// The stored best score is compared and updated once the final score is set.
		if(PlayerPrefs.GetInt("RapidFireBestScore", 0) < score){
			bestScore = score;
			PlayerPrefs.SetInt("RapidFireBestScore", score);
		}
		}
		
		// function is used to reverse blade directiom

		private void bladeReverseAnimation_1(bool allowSound){




		

				// Same as bladeReverseAnimation, except sounds also depend on allowSound;
				// reduceCharacterHealth uses this version.
				if(Constants.SOUND_STATUS == 0 && allowSound){
						audio.PlayOneShot(audioBladeReverse);
						}
						
		// Every third drop (never drop 0) lowers the rest height and, while alive and allowed,
		// shows the get-ready banner, which then starts the next fall itself.
		if(successCount % 3 == 0 && successCount != 0){
			// get ready
			if(bladeYPosition >= bladeStopDown){
			bladeYPosition -= 0.1f;
			}
			if(characterHealth > 0 && allowGetReady){
				iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyAnimation", "oncompletetarget", gameObject));
				iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			}else{
				allowGetReady = true;
				iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			}
		}else if (allowBladeFall) {

		
			
			// Otherwise, while the fall chain is on, the first blade reaching the top starts
			// beforeBladefall.
			iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "beforeBladefall", "oncompletetarget", gameObject));
			iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			
			
		}else{
			iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
		}
		
		
		// Score is added only while the character is alive.
		if(characterHealth > 0){
			StartCoroutine("scoreUpdate");
		}
		// No hit happened during this fall: the laugh clip cycles 1→2→3→1 and a success is added
		// to mode entry 4.
		if(fingerNotCut){
			
			if(Constants.SOUND_STATUS == 0  && allowSound){
			audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh"+fingooSound);
			audio.PlayOneShot(audioFingooHappy);
			}
			fingooSound++;
			if(fingooSound > 3){
				fingooSound = 1;
			}
			
			//upload the succes attempts
			Gamedata_Manager.mlist_modeDetails[4].success_attempt++;
		}
	}
	
	/// <summary>
	/// Completion callback of the fall tween. It does the same steps as bladeReverseAnimation_1,
	/// with sound controlled only by SOUND_STATUS.
	/// </summary>
	private void bladeReverseAnimation(){

				if(Constants.SOUND_STATUS == 0){
						audio.PlayOneShot(audioBladeReverse);
						}
						
		if(successCount % 3 == 0 && successCount != 0){
			// get ready
			if(bladeYPosition >= bladeStopDown){
			bladeYPosition -= 0.1f;
			}
			if(characterHealth > 0 && allowGetReady){
				iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyAnimation", "oncompletetarget", gameObject));
				iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			}else{
				allowGetReady = true;
				iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			}
		}else if (allowBladeFall) {

		
			
			iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "beforeBladefall", "oncompletetarget", gameObject));
			iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			
			
		}else{
			iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
		}
		
		
		if(characterHealth > 0){
			StartCoroutine("scoreUpdate");
		}
		if(fingerNotCut){
			
			if(Constants.SOUND_STATUS == 0){
			audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh"+fingooSound);
			audio.PlayOneShot(audioFingooHappy);
			}
			fingooSound++;
			if(fingooSound > 3){
				fingooSound = 1;
			}
			
			//upload the succes attempts
			Gamedata_Manager.mlist_modeDetails[4].success_attempt++;
		}
	}
	
	/// <summary>
	/// Waits Constants.rapid_fireDelay seconds between the blades reaching the top and the next
	/// fall.
	/// </summary>
	IEnumerator beforeBladefall(){
	
	yield return	new WaitForSeconds(Constants.rapid_fireDelay);
	bladeFallAnimation();
	}
	
	/// <summary>
	/// Slides the get-ready banner from x 7 to its centre; getReadyEndAnimation plays the clip,
	/// holds it for 0.25 seconds, slides it off to the left and then starts the next fall.
	/// </summary>
	void getReadyAnimation(){
		
		spriteRendererCountDown.sprite = spriteGetReady;
		
		countDown.SetActive (true);
		countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		iTween.MoveBy(countDown, iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", gameObject));
	}
	
	void getReadyEndAnimation(){
		
		if(Constants.SOUND_STATUS == 0)
		audio.PlayOneShot(audioGetReady);
		
		iTween.MoveBy(countDown, iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "delay", 0.25f, "onComplete", "bladeFallAnimation", "oncompletetarget", gameObject));
	}
		/// <summary>
		/// Counts whole seconds while a round runs; started at countdown step 0 and stopped by name
		/// at game over.
		/// </summary>
		IEnumerator Timer () {
		while (true) {
			yield return new WaitForSeconds(1);
			seconds++;
		}
	}
}
