/*
 * Runs a single-finger reflex round. The player holds a finger on the target collider while a
 * 3-2-1 countdown plays. After a random delay a go cue appears and the blade drops. Lifting or
 * sliding off the target during the countdown ends the game. Keeping the finger down when the
 * blade lands cuts it, and lifting it after the cue scores. Steps are chained through iTween
 * onComplete callbacks and coroutines named by string, and they share touchStarted, fingerDown,
 * allowTouch and counter, so a renamed method silently breaks the chain.
 */
using UnityEngine;
using System.Collections;
using System;
public class Guillitone : MonoBehaviour
{

		
		/// <summary>
		/// Shared by onTouchDownE, touchUp and Update; each raycast overwrites them.
		/// </summary>
		private Ray ray ;
		private RaycastHit hit ;
	
	
		
		/// <summary>
		/// True from the moment a finger lands on the target until goAnimation's random wait ends.
		/// While it is true, losing the finger from the target calls gameOver.
		/// </summary>
		private bool touchStarted = false;
		
		/// <summary>
		/// Most of these objects are found by child index in Start, so the order of the children in
		/// the scene matters.
		/// </summary>
		private GameObject countDown;
		private GameObject blade;
		private GameObject instructions;
		private GameObject pauseButton;
		private GameObject dust;
		
		private GameObject redCircle;
		
		private TextMesh txtScore;
		private TextMesh txtBestScore;
		
	[HideInInspector]
	public	int score = 0;
	[HideInInspector]
	public int bestScore = 0;
	[HideInInspector]
	public	int successCount = 0;
	[HideInInspector]
	public int  gameOverFingerCut = 0;
	[HideInInspector]
	public    int onceShown = 0;
	
	
		
		
		
		
		/// <summary>
		/// Countdown step: 0, 1 and 2 show the three digits and 3 starts the go cue. startCountDown
		/// increments it after every call.
		/// </summary>
		private int counter = 0;
		
		public AudioClip audioThree;
		public AudioClip audioTwo;
		public AudioClip audioOne;
		public AudioClip audioGo;
		public AudioClip audioGetReady;
		public AudioClip audioBladeCollide;
		public AudioClip audioPlayAgainSound;
		public AudioClip audioFingerCut_1;
		public AudioClip audioFingerCut_2;
	
		/// <summary>
		/// Read by bladeBounceAnimation when the blade arrives: true means the finger was still on
		/// the target and is cut. touchUp and Update clear it.
		/// </summary>
		private bool fingerDown = true;
		/// <summary>
		/// Input gate. It is cleared when a round starts or pause is tapped, and set again by
		/// enableClick, startTouch, resetGamePlay or restartGamePlay.
		/// </summary>
		private bool allowTouch = true;
		
		public Sprite spriteThree;
		public Sprite spriteTwo;
		public Sprite spriteOne;
		public Sprite spriteGo;
		public Sprite spriteGetReady;
		
		private SpriteRenderer spriteRendererCountDown;
	
		/// <summary>
		/// Each digit shrinks over half of this and grows back over the other half.
		/// </summary>
		private float countDownTime = 0.5f;
		/// <summary>
		/// Random wait in seconds between the last digit and the go cue, picked per round in
		/// onTouchDownE.
		/// </summary>
		private float playTime = 0.2f; 
		/// <summary>
		/// Duration in seconds of the drop tween, so a smaller value means a faster blade.
		/// </summary>
		private float bladeSpeed = 0.5f;
		
		
		
		
	
		/// <summary>
		/// Starts at 1 and is incremented by each restart. Instructions are shown while it stays
		/// below 4.
		/// </summary>
		private  int helpCounter = 1;
		
	
	
		private GameObject blood;
		
		private GameObject unlockBanner;
		
		private float buttonEffectTime = 0.3f;
		
		/// <summary>
		/// Starting height of the blade, restored on a cut or restart.
		/// </summary>
		private float originalBladePosition = 6.84f;
		
		/// <summary>
		/// Height the blade returns to after a safe round; bladeStop lowers it as successCount
		/// grows.
		/// </summary>
		private float bladeYPosition = 6.84f;
		
		/// <summary>
		/// Counts bounce completions; bladeBounceComplete reverses the blade on the fifth one.
		/// </summary>
		private int bladeStopCount = 0 ;
		
		/// <summary>
		/// Id of the touch that started the round; touchUp ignores lifts by any other finger.
		/// </summary>
		private int fingerId = 0;
	
	
		/// <summary>
		/// Set to 1 on a pause tap so further taps are ignored until resetAllowTouch clears it.
		/// </summary>
		private int allowPauseButtonClick = 0 ;
		
		/// <summary>
		/// Mouse button events go to the same handlers as touches. The banner is moved to z -0.1
		/// here, and OnDisable returns it to 8.9.
		/// </summary>
		void OnEnable()
		{
			Screen.autorotateToPortrait = true;
			Gesture.onTouchDownE += onTouchDownE;
			Gesture.onMouse1DownE +=onTouchDownE;
			Gesture.onTouchUpE +=touchUp;
			Gesture.onMouse1UpE +=touchUp;
			
			GameObject bannerAd = GameObject.Find("BannerAd");
			if(bannerAd != null)
			{
				bannerAd.transform.position = new Vector3(bannerAd.transform.position.x,bannerAd.transform.position.y,-0.1f);
			}
			
		}
		/// <summary>
		/// Unsubscribes the same four handlers added in OnEnable, so the static Gesture events stop
		/// calling this component.
		/// </summary>
		void OnDisable()
		{
			
				if (unlockBanner != null)
				{
					Destroy(unlockBanner);
					
				}
			Gesture.onTouchDownE -= onTouchDownE;
			Gesture.onMouse1DownE -=onTouchDownE;
			Gesture.onTouchUpE -=touchUp;
			Gesture.onMouse1UpE -=touchUp;
			
			GameObject bannerAd = GameObject.Find("BannerAd");
			if(bannerAd != null)
			{
					bannerAd.transform.position = new Vector3(bannerAd.transform.position.x,bannerAd.transform.position.y,8.9f);
			}
			
		}
		/// <summary>
		/// Caches children by index: 0 blade, 1 countdown sprite, 2/1 red circle, 7/0 pause button,
		/// 7/2 and 7/4 score texts, 8 dust, 11 banner. Reordering the hierarchy breaks these
		/// lookups. The best score comes from PlayerPrefs and defaults to 0.
		/// </summary>
		void Start ()
		{
			
			if (Constants.SOUND_STATUS == 0)
				GameObject.Find("Guillitone").gameObject.audio.Play();
				
		blade = this.transform.GetChild (0).gameObject;
		countDown = this.transform.GetChild (1).gameObject;
		
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		
		instructions = GameObject.Find ("Instructions").gameObject;
		
		GameObject target =  instructions.transform.GetChild(0).gameObject;
		
		// Loops until onTouchDownE stops it when play begins.
		iTween.RotateTo(target,iTween.Hash("x", 30,"time", 1.0f,"easeType", iTween.EaseType.linear,"loopType",iTween.LoopType.pingPong));
		
		pauseButton =  this.transform.GetChild(7).GetChild(0).gameObject;
		
		dust = this.transform.GetChild(8).gameObject;
		
		
		redCircle = this.transform.GetChild(2).GetChild(1).gameObject;
		
		txtScore = this.transform.GetChild(7).GetChild(2).gameObject.GetComponent<TextMesh>();
	    txtBestScore = this.transform.GetChild(7).GetChild(4).gameObject.GetComponent<TextMesh>();
		
		
		bestScore = (PlayerPrefs.GetInt("classicBestScore",0));
		txtBestScore.text = bestScore.ToString();
		
		
		
		Constants.bannerAd = this.transform.GetChild(11).gameObject;

	
		}
	
		/// <summary>
		/// Called through Invoke by name from gameOver and directly from showBlood.
		/// </summary>
		public void setSecondChanceScreen ()
		{
			GameObject out_screen = GameController.instance.SpawnUIWindowFromResources ("Prefabs/secondChance");
			GameController.instance.PushWindow (out_screen);
		}
	
	    /// <summary>
	    /// If the score is above the video threshold, no offer has been made yet and an ad is
	    /// ready, it offers a second chance. Otherwise it opens the game over window, and only when
	    /// none exists yet. Both branches stop the countdown tweens and the coroutines started by
	    /// name, and clear touchStarted so further touch events cannot end the game again.
	    /// </summary>
	    private void gameOver (bool playSound)
		{
			
			GameController.isbackButtonAvailable = true;
			
			if(score > Constants.GuillitoneVideoScore && onceShown == 0 &&  Vungle.isAdvertAvailable() && Constants.isVungleAdCached)
			{
				onceShown = 1;
				
					redCircle.SetActive(false);
					iTween.Stop (countDown);
					StopCoroutine ("goAnimation");
					StopCoroutine ("nextAnimation");
					StopCoroutine ("bladeBounceAnimation");
					touchStarted = false;
					countDown.SetActive (false);
					pauseButton.SetActive (true);
					 // The half second delay lets the click sound and cleanup run before the
					 // window appears.
					 Invoke("setSecondChanceScreen",0.5f);
					if (Constants.SOUND_STATUS == 0 && playSound)
						this.transform.gameObject.audio.PlayOneShot (audioPlayAgainSound);
			}
			else
			{
			
				if (GameObject.Find ("ClassicGameOver") == null) {
					GameObject obj = GameController.instance.SpawnUIWindowFromResources ("Prefabs/GameOver/ClassicGameOver");
					
					obj.AddComponent<ClassicGameOver>();
					GameController.instance.PushWindow (obj);
	
				}
			
				if (Constants.SOUND_STATUS == 0 && playSound)
					this.transform.gameObject.audio.PlayOneShot (audioPlayAgainSound);
					
			redCircle.SetActive(false);
						
				bladeYPosition = originalBladePosition;
				iTween.Stop (countDown);
				StopCoroutine ("goAnimation");
				StopCoroutine ("nextAnimation");
				StopCoroutine ("bladeBounceAnimation");
				touchStarted = false;
				countDown.SetActive (false);
				pauseButton.SetActive (true);
			}
			
		}
	
		/// <summary>
		/// Reacts only when exactly one touch is active and it is the finger that started the
		/// round. A lift over the target during the countdown is an early release and ends the
		/// game. fingerDown is cleared wherever the finger lifts.
		/// </summary>
		private void touchUp (Vector2 pos){
			
			
		
			if(Input.touchCount ==1)
			{
				
				if(fingerId == Input.GetTouch(0).fingerId)
				{
			ray = Camera.main.ScreenPointToRay (pos);
			
			if(Physics.Raycast (ray, out hit, 20.0f))
			{	
			
				if(hit.transform.name == "02_FingerPlaceCollision")
				{
					if(touchStarted)
					{
						gameOver (true);
					}
					redCircle.SetActive(false);	
					
				}
				
				
			}
				fingerDown = false;
			
	
			}
			}
		}
		
		/// <summary>
		/// Lets the pause button accept a tap again.
		/// </summary>
		public  void resetAllowTouch()
		{
			
				allowPauseButtonClick = 0 ;

		}
		
		
		/// <summary>
		/// With one active touch, the collider under it picks the action: the target starts a
		/// round, the pause button opens the pause dialog, and a banner hit is forwarded. A miss
		/// hides the instructions unless the game is paused.
		/// </summary>
		private void onTouchDownE (Vector2 pos){
		
		
		if(Input.touchCount ==1)
		{
		
		fingerId = Input.GetTouch(0).fingerId;
			
			ray = Camera.main.ScreenPointToRay (pos);
			
			if(Physics.Raycast (ray, out hit, 20.0f))
			{	
			
				if(hit.transform.name == "02_FingerPlaceCollision" && allowTouch)
				{
					if(instructions.activeSelf && helpCounter<4 && !Constants.isGamePaused)
					{
					instructions.SetActive(false);
					iTween.Stop(instructions,true);
					}
					
					redCircle.SetActive(true);	
					pauseButton.SetActive(false);	
					
					allowTouch = false;
					fingerDown = true;
					touchStarted = true;
					
				
					// Float range, so any delay from 0 to 3 seconds.
					playTime = UnityEngine.Random.Range(0.0f,3.0f);
					
					bladeSpeed = getBladeSpeed();
					iTween.Stop(countDown);
					counter = 0;
					// Same size endCountDown grows back to, so each digit starts large and shrinks
					// to 0.9.
					countDown.transform.localScale = new Vector3(3.36f,3.06f,countDown.transform.localScale.z);
					
					startCountDown();
					
					
					
				}
				else if(hit.transform.name == "00_pauseButton" && allowTouch && allowPauseButtonClick == 0)
				{
					
					// Blocks touches for 0.5 s through enableClick, and allowPauseButtonClick
					// holds until resetAllowTouch.
					allowTouch = false;
					allowPauseButtonClick = 1;
					StartCoroutine("enableClick");
					
					if (Constants.SOUND_STATUS == 0)
							GameController.instance.OnBtnClickSound ();
							
					GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime);
					Invoke("showPauseDialog",0.5f);
					
					
				}
				else if(hit.transform.name.Contains("BannerAd") && allowTouch)
				{
					
					Constants.onButtonClick(hit);
				}
				
				
				
				
				
			}
			else
			{
				
				if(instructions != null && !Constants.isGamePaused)
					{
				instructions.SetActive(false);
				iTween.Stop(instructions,true);
					}
					
			}
			
		}
	
	}


	/// <summary>
	/// Started by name from the pause tap; reopens input after half a second.
	/// </summary>
	private IEnumerator enableClick()
	{
			yield return new WaitForSeconds(0.5f);
		allowTouch = true;
		
	}

	
		/// <summary>
		/// Polls the single touch each frame. If it moves or ends with the ray on any collider
		/// other than the target, the finger counts as off, and during the countdown the game ends.
		/// If the ray hits nothing, nothing changes.
		/// </summary>
		void Update()
		{
			if(Input.touchCount ==1)
			{
				
			Touch touch = Input.touches[0];
			
			if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended)
			{
				
			ray = Camera.main.ScreenPointToRay (touch.position);
			
			if(Physics.Raycast (ray, out hit, 20.0f))
			{	
			
					if(!hit.transform.name.Contains("02_FingerPlaceCollision"))
					{
						fingerDown = false;
						if(touchStarted)
						{
							gameOver (true);
						}
					}
				
			}
			
			}			
	
			}
				
		}
		
		
	
		/// <summary>
		/// Faster bands as safe rounds add up. For example, successCount 4 gives a drop of 0.15–0.2
		/// s, and 8 or more gives 0.03–0.08 s.
		/// </summary>
		private float getBladeSpeed (){
		
	
			if(successCount <3)
				return UnityEngine.Random.Range(0.2f,0.25f);
			else if(successCount <5)
				return UnityEngine.Random.Range(0.15f,0.2f);
			else if(successCount <8)
				return UnityEngine.Random.Range(0.12f,0.15f);
			else
				return UnityEngine.Random.Range(0.03f,0.08f);
		}
	private void showPauseDialog()
		{
		
			GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/PauseDialog/PauseScreen"));
			
		}
	
		/// <summary>
		/// Runs one countdown step per call. A digit's ScaleTo ends in endCountDown, whose
		/// grow-back ends in nextAnimation, which calls this again. Step 0 runs even if
		/// touchStarted is already false. Later steps start nothing once it is false, which ends
		/// the chain. Every call blocks touches for one second through GameController.
		/// </summary>
		private void startCountDown (){
		
			
			// Restores full opacity because endCountDown faded the sprite to 0.
			if(counter !=3 && touchStarted)
			{
				
		countDown.transform.renderer.material.color = new Color(1.0f,1.0f,1.0f,1.0f);
		countDown.SetActive(true);	
			}
		
		GameController.instance.DisableTouchForDelay(1f, true);
		
		if(counter == 0)
		{
			// Height is multiplied by the camera aspect factor so the digit keeps its place on
			// different screens.
			countDown.transform.localPosition = new Vector3(0,0.57f*CameraAspectSetter.CurrentCameraAspectMultiplier,countDown.transform.localPosition.z);
				
				spriteRendererCountDown.sprite = spriteThree;
				if(Constants.SOUND_STATUS == 0)
					this.transform.gameObject.audio.PlayOneShot(audioThree);
			
				iTween.ScaleTo(countDown,iTween.Hash("x", 0.9f,"y", 0.9f,"time", countDownTime/2,"easeType", iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
		}
		else if(counter == 1 && touchStarted)
		{
			countDown.transform.localPosition = new Vector3(0,0.57f*CameraAspectSetter.CurrentCameraAspectMultiplier,countDown.transform.localPosition.z);
			if(Constants.SOUND_STATUS == 0)
					this.transform.gameObject.audio.PlayOneShot(audioTwo);
				spriteRendererCountDown.sprite = spriteTwo;
		
		iTween.ScaleTo(countDown,iTween.Hash("x", 0.9f,"y", 0.9f,"time", countDownTime/2,"easeType", iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
		}
		else if (counter ==2 && touchStarted)
		{
			countDown.transform.localPosition = new Vector3(0,0.57f*CameraAspectSetter.CurrentCameraAspectMultiplier,countDown.transform.localPosition.z);
				
			if(Constants.SOUND_STATUS == 0)
					this.transform.gameObject.audio.PlayOneShot(audioOne);
			spriteRendererCountDown.sprite = spriteOne;
		
			iTween.ScaleTo(countDown,iTween.Hash("x", 0.9f,"y", 0.9f,"time", countDownTime/2,"easeType", iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
		}
		else if (counter ==3 && touchStarted)
		{
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = spriteGo;
			
			StartCoroutine("goAnimation"); 
		}
		
		
		
		counter ++;
		
		}
		
		/// <summary>
		/// Grows the digit back to its starting size while fading it out, then hands off to
		/// nextAnimation.
		/// </summary>
		private void endCountDown (){
			
			
			iTween.ScaleTo(countDown,iTween.Hash("x", 3.36f,"y", 3.06f,"time", countDownTime/2,"easeType", iTween.EaseType.linear,"onComplete","nextAnimation","oncompletetarget",gameObject));
		iTween.FadeTo(countDown,  0.0f,countDownTime/2);
		}
		
		/// <summary>
		/// counter has already been incremented, so 3 here means the last digit just finished and
		/// only a 0.01 s pause precedes the go step.
		/// </summary>
		private IEnumerator nextAnimation()
		{
			
			
		if(counter ==3)
				yield return new WaitForSeconds(0.01f);
			else
				yield return new WaitForSeconds(0.3f);
			
			
			startCountDown();
		}
		
		
		/// <summary>
		/// After the random wait, touchStarted goes false, so lifting the finger from here on
		/// scores instead of ending the game. The go sprite then pops to scale 1 in 0.15 s and
		/// triggers the blade drop.
		/// </summary>
		private IEnumerator goAnimation ()
		{
		countDown.transform.renderer.material.color = new Color(1.0f,1.0f,1.0f);
		countDown.transform.localScale = new Vector3(2.36f,2.06f,countDown.transform.localScale.z);
		
		
		yield return new WaitForSeconds(playTime);
		
			if(Constants.SOUND_STATUS == 0)
						this.transform.gameObject.audio.PlayOneShot(audioGo);
		
		touchStarted = false;
		countDown.SetActive(true);	
		iTween.FadeTo(countDown,  1.0f,0.01f);
			
		iTween.ScaleTo(countDown,iTween.Hash("x", 1.0f,"y", 1.0f,"time",  0.15f,"easeType", iTween.EaseType.linear,"onComplete","bladeFallAnimation","oncompletetarget",gameObject));
		
		}
		
		/// <summary>
		/// Counts an attempt in the first mode's stats, then drops the blade to y 1.13 over
		/// bladeSpeed seconds.
		/// </summary>
		private void bladeFallAnimation (){
		
			Gamedata_Manager.mlist_modeDetails[0].total_attempt++;
			
			if(Constants.SOUND_STATUS == 0)
				blade.audio.Play();
			countDown.SetActive(false);
		iTween.MoveTo(blade,iTween.Hash("y", 1.13f,"time",  bladeSpeed,"easeType", iTween.EaseType.linear,"onComplete","bladeBounceAnimation","oncompletetarget",gameObject));
		
		}
		
		/// <summary>
		/// The outcome is decided by fingerDown at the moment the blade lands.
		/// </summary>
		private IEnumerator bladeBounceAnimation ()
		{
			redCircle.SetActive(false);
		// Cut branch: the height is reset, blood appears, the blade lifts 5.4 and the two cut
		// sounds play 0.1 s apart.
		if(fingerDown)
		{
			bladeYPosition = originalBladePosition;
			StartCoroutine("showBlood");
			iTween.MoveBy(blade,iTween.Hash("y", 5.4f,"time",  1.0f,"easeType", iTween.EaseType.linear));
			
			if(Constants.SOUND_STATUS == 0)
			{
				this.transform.gameObject.audio.PlayOneShot(audioFingerCut_1);
				yield return new WaitForSeconds(.1f);
				this.transform.gameObject.audio.PlayOneShot(audioFingerCut_2);
				yield return new WaitForSeconds(.1f);
				
				
			}
			
			Constants.vibrate();

			
			
			
		}
		else
		{
		
				// Safe branch: record the success, add score, and bounce the blade in a ping-pong
				// whose completions feed bladeBounceComplete. Dust rises at the same time.
				Gamedata_Manager.mlist_modeDetails[0].success_attempt++;
		if(Constants.SOUND_STATUS == 0)
				this.transform.gameObject.audio.PlayOneShot(audioBladeCollide);
				StartCoroutine("scoreUpdate");			
				iTween.MoveBy(blade,iTween.Hash("y", 0.2f,"time",  .2f,"easeType", iTween.EaseType.linear,"loopType",iTween.LoopType.pingPong,"onComplete","bladeBounceComplete","oncompletetarget",gameObject));
			
			dust.SetActive(true);
			
			iTween.MoveBy(dust,iTween.Hash("y", 2.33f,"time",  1.0f,"easeType", iTween.EaseType.linear,"onComplete","disableDust","oncompletetarget",gameObject));
			
			
			
	// successCount is still the pre-round value, because bladeStop increments it later. The check
	// for 2 therefore fires on the third safe landing.
	if(successCount == 10)
	PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_10",true);

	if(successCount == 5)
	PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_5",true);
			
			
			
	if(successCount == 2)
	PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_2",true);
		
	}
	}
	
	/// <summary>
	/// Accepting the second chance closes the window and resumes play with score and successCount
	/// kept. Declining opens the game over window unless one already exists.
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
			
			
			if (GameObject.Find ("ClassicGameOver") == null) 
			{
					GameController.isbackButtonAvailable = true;
					GameObject obj = GameController.instance.SpawnUIWindowFromResources ("Prefabs/GameOver/ClassicGameOver");
					
					obj.AddComponent<ClassicGameOver>();
					GameController.instance.PushWindow (obj);

			}
		}
		
	}
	
	/// <summary>
	/// Hides the blood and restores its opacity, then runs the get-ready slide with input blocked
	/// until startTouch or resetGamePlay reopen it.
	/// </summary>
	public void resetGamePlayAfterSecondChance()
	{

		if(blood != null)
		{
			blood.SetActive(false);
		blood.transform.renderer.material.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		
		allowTouch = false;
		getReadyAnimation();
	}
	
		
	
		/// <summary>
		/// Uses the same second chance condition as gameOver. The blood child (index 10) is looked
		/// up on first use, and the offer follows after 0.2 s while the game over window follows
		/// after 0.5 s.
		/// </summary>
		private IEnumerator showBlood(){
	gameOverFingerCut = 1;
	
	
	
	if(score > Constants.GuillitoneVideoScore && onceShown == 0 &&  Vungle.isAdvertAvailable() && Constants.isVungleAdCached )
	{
		
			onceShown = 1;
			if(blood == null)
			{
			blood = this.transform.GetChild(10).gameObject;
			
			}
			blood.SetActive(true);	
			yield return new WaitForSeconds(.2f);
			setSecondChanceScreen();
	}
	else
	{
			if(blood == null)
			{
			blood = this.transform.GetChild(10).gameObject;
			
			}
		blood.SetActive(true);	
		yield return new WaitForSeconds(.5f);
		GameController.isbackButtonAvailable = true;
		if (GameObject.Find ("ClassicGameOver") == null) {
			GameObject gameOverScreen = GameController.instance.SpawnUIWindowFromResources ("Prefabs/GameOver/ClassicGameOver");
			
			gameOverScreen.AddComponent<ClassicGameOver>();
			GameController.instance.PushWindow (gameOverScreen);

			
			
		}
		
		
	}
		
	}
	
	
	
	/// <summary>
	/// Puts the dust back at y -2.33 so the next 2.33 rise starts from the same place.
	/// </summary>
	private void disableDust (){
	dust.SetActive(false);
	
	dust.transform.position = new Vector3(dust.transform.position.x,-2.33f,dust.transform.position.z);
	
		
	}
	
	
		/// <summary>
		/// The target is the current score plus the round's score from calculateScore. The display
		/// climbs in growing steps, one every 0.1 s, and then shows the exact total. For example,
		/// from 0 to 90 the step is 3 and the display shows 0, 3, 9, 18, 30, 45, 63, 84 and then
		/// 90.
		/// </summary>
		private IEnumerator scoreUpdate (){
			int totalScore = score+Constants.calculateScore(bladeSpeed);
	// Integer division, at least 1: a totalScore under 30 would give 0, and then the loop would
	// never advance score.
	int incrementalValue = System.Math.Max(totalScore/30, 1);
	int i  =0;
	
								while(score <totalScore)	
								{
									score+=i;
									txtScore.text = score.ToString();
									if(score+i >=totalScore)
									{
										txtScore.text = (score+i).ToString();
										break;
									}
										
									
									yield return new WaitForSeconds(0.1f);
									i+=incrementalValue;
									
								}
	score =totalScore;
	txtScore.text = score.ToString();
	
	
	// A new best score is written to PlayerPrefs immediately.
	if(bestScore < score)
	{
							bestScore = score;
							txtBestScore.text = score.ToString();
							
							PlayerPrefs.SetInt("classicBestScore" , bestScore);
	}
	
	// A mode unlocks only when its status is 0 or below and the score reaches its threshold. Index
	// 1 is the saw mode and index 2 the other modes.
	if(score >= Constants.unlockSawModeScore && Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[1].status <= 0)
	{
		unlockMode(0);
	}
	if(score >= Constants.unlockWrecklessModeScore && Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[2].status <= 0)
	{
		unlockMode(1);
	}
		}
	
	
	/// <summary>
	/// Spawns a banner, slides it to 4.41 times the aspect factor, records the unlock through
	/// Gamedata_Manager and logs an event. completeUnlockAnimation and destroyBanner then remove
	/// the banner.
	/// </summary>
	private void unlockMode (int mode){
	
	switch(mode)
	{
	case 0:
	
		unlockBanner = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Unlock/UnlockBanner");
		TextMesh txtMode = unlockBanner.transform.FindChild("02_Text").gameObject.GetComponent<TextMesh>();
		txtMode.text = "Unlocked Saw Mode";
		
		iTween.MoveTo(unlockBanner,iTween.Hash("y", 4.41f*CameraAspectSetter.CurrentCameraAspectMultiplier,"time",  1.0f,"easeType", iTween.EaseType.linear,"onComplete","completeUnlockAnimation","onCompleteTarget",gameObject));
		
		GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_sawMode("Score");
		GameController.logFlurryEvent("Game_Play_Modes","2_Saw_Mode",""+Constants.unlockSawModeScore+"+Score");
		break;
	
	
	case 1:
	
		
		unlockBanner = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Unlock/UnlockBanner");
		txtMode = unlockBanner.transform.FindChild("02_Text").gameObject.GetComponent<TextMesh>();
		txtMode.text = "Unlocked Fun Mode";
		
		iTween.MoveTo(unlockBanner,iTween.Hash("y", 4.41f*CameraAspectSetter.CurrentCameraAspectMultiplier,"time",  1.0f,"easeType", iTween.EaseType.linear,"onComplete","completeUnlockAnimation","onCompleteTarget",gameObject));

		
		GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_other_mode("Score");
		GameController.logFlurryEvent("Game_Play_Modes","3_Unlock_Other_Modes",""+Constants.unlockWrecklessModeScore+"+Score");
		break;
	}
	
	
	
	}

	
	/// <summary>
	/// Holds the banner for 0.5 s, then slides it up to 6.02 times the aspect factor before
	/// destroying it.
	/// </summary>
	private void  completeUnlockAnimation (){
	
	iTween.MoveTo(unlockBanner,iTween.Hash("y", 6.02*CameraAspectSetter.CurrentCameraAspectMultiplier,"time",  0.5f,"delay",0.5f,"easeType", iTween.EaseType.linear,"onComplete","destroyBanner","onCompleteTarget",gameObject));

	
	}
	
	/// <summary>
	/// Clearing the field stops OnDisable from destroying the banner a second time.
	/// </summary>
	private void destroyBanner (){
	
		Destroy(unlockBanner);
		unlockBanner= null;
	}
	
		
		/// <summary>
		/// The first call raises the count from 0 to 1 and calls two to four raise it to 4. The
		/// fifth call sees 4, resets the count and sends the blade back up.
		/// </summary>
		private void bladeBounceComplete ()
		{
		if(bladeStopCount % 4 == 0 && bladeStopCount !=0)
		{
			bladeStopCount = 0;
			bladeReverseAnimation();
		}
		else
		{
			bladeStopCount++;
		}
		}
	
		/// <summary>
		/// Returns the blade to the current resting height over 0.5 s, and bladeStop follows.
		/// </summary>
		private void bladeReverseAnimation (){
		
		redCircle.SetActive(false);	
		
		iTween.MoveTo(blade,iTween.Hash("y", bladeYPosition,"time",  0.5f,"easeType", iTween.EaseType.linear,"onComplete","bladeStop","oncompletetarget",gameObject));
		
		}
		
		/// <summary>
		/// Stops every blade tween, including the ping-pong, and starts the next get-ready cue. On
		/// every even success the resting height drops by 0.2 while it is at least 4.13. For
		/// example, it goes from 6.84 to 6.64 after the second success, and after fourteen steps it
		/// settles near 4.04.
		/// </summary>
		private void bladeStop ()
		{
		
				iTween.Stop(blade);
				
				getReadyAnimation ();
				
				successCount ++;
				if(successCount % 2 ==0 && successCount !=0 &&  bladeYPosition >=4.13f)
					bladeYPosition-=0.2f;
		}
		
		/// <summary>
		/// Places the cue 7 units to the right and slides it to the centre in 0.25 s, ignoring
		/// Time.timeScale. getReadyEndAnimation then slides it off. Touch reopens after 0.75 s and
		/// the pause button returns after 0.6 s.
		/// </summary>
		private void getReadyAnimation (){
		
		StartCoroutine("startTouch");
		
		spriteRendererCountDown.sprite = spriteGetReady;
		countDown.SetActive(true);
		
		
		
		
					countDown.transform.localPosition = new Vector3(7,countDown.transform.localPosition.y,countDown.transform.localPosition.z);
					
					countDown.transform.localScale = new Vector3(1.0f,1.0f,countDown.transform.localScale.z);
					countDown.transform.renderer.material.color = new Color(countDown.transform.renderer.material.color.r,countDown.transform.renderer.material.color.g,countDown.transform.renderer.material.color.b,1.0f);
				iTween.MoveBy(countDown,iTween.Hash("x", -7.0f,"time",  0.25f,"easeType", iTween.EaseType.linear,"onComplete","getReadyEndAnimation","oncompletetarget",gameObject,"ignoreTimeScale",true));

			Invoke("enablePauseButton",0.6f);	
		}
		
		 private void enablePauseButton()
		{
				pauseButton.SetActive(true);
		}
		/// <summary>
		/// Slides the cue another 7 units left after a 0.25 s hold, then resetGamePlay hides it.
		/// </summary>
		private void  getReadyEndAnimation ()
		{
		if(Constants.SOUND_STATUS == 0)
				this.transform.gameObject.audio.PlayOneShot(audioGetReady);
		
			iTween.MoveBy(countDown,iTween.Hash("x", -7.0f,"time",  0.25f,"easeType", iTween.EaseType.linear,"onComplete","resetGamePlay","oncompletetarget",gameObject,"ignoreTimeScale",true,"delay",0.25f));

		
		}
		/// <summary>
		/// Started by name from getReadyAnimation; also makes the back button available again.
		/// </summary>
		private IEnumerator startTouch ()
		{
		yield return new WaitForSeconds(0.75f);
		allowTouch = true;
		GameController.isbackButtonAvailable = true;
			
		}
		/// <summary>
		/// Hides the cue, recentres its x and sets its width scale to 1.36 for the next countdown.
		/// </summary>
		private void resetGamePlay (){
		
		
				
					
					countDown.SetActive(false);
					
					countDown.transform.localPosition = new Vector3(0,countDown.transform.localPosition.y,countDown.transform.localPosition.z);
					
					countDown.transform.localScale = new Vector3(1.36f,countDown.transform.localScale.y,countDown.transform.localScale.z);
					
					
					
					
					
				allowTouch = true;

		}
		
	
	/// <summary>
	/// Resets the score, success count and blade height for a new game. The instructions return
	/// while helpCounter, after its increment, is 2 or 3. Otherwise the game goes straight to the
	/// get-ready slide.
	/// </summary>
	public void restartGamePlay()
	{
			if(blood != null)
		{
			blood.SetActive(false);
		blood.transform.renderer.material.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		score =0;
	
		
		txtScore.text = score.ToString();
		successCount = 0;
		
		bladeYPosition = originalBladePosition;
		blade.transform.localPosition = new Vector3(blade.transform.localPosition.x,originalBladePosition,blade.transform.localPosition.z);
		
		helpCounter ++;
		if(helpCounter < 4)
		{
			instructions.SetActive(true);
		
		tk2dSprite helpInstruction = instructions.transform.FindChild("01_HelpMsg").GetComponent<tk2dSprite>();
		// Picks the help sprite named by the counter, for example "help-2".
		helpInstruction.spriteId = helpInstruction.GetSpriteIdByName("help-"+helpCounter);
		
		allowTouch = true;
		
		GameObject helpObject =  instructions.transform.GetChild(0).gameObject;
		
		iTween.RotateTo(helpObject,iTween.Hash("x", 30,"time", 1.0f,"easeType", iTween.EaseType.linear,"loopType",iTween.LoopType.pingPong));
		}
		else
		{
		allowTouch = false;
		getReadyAnimation();
		}
	}
	
	
	/// <summary>
	/// Going to the background during the countdown ends the game. In every other case a visible
	/// countdown sprite is hidden.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if(pause && touchStarted)
		{
			
				gameOver(true);
			
		}
		else
		{
			if ( countDown!=null && countDown.activeSelf )
				countDown.SetActive(false);
		}
	}
	

}
