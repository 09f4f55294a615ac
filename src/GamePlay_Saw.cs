/*
 * Runs a reflex round in which the player presses and holds a finger area while a 3-2-1 countdown
 * plays, then releases after "go" before a falling blade lands. A press on the area calls
 * StartGamePlay, and startCountDown runs four steps, each chained through the iTween callback
 * endCountDown and the coroutine nextAnimation. After the last step, goAnimation waits a random
 * time, picks the speed through getBladeSpeed and drops the blade. On landing,
 * bladeBounceAnimation reads fingerDown: a held finger shows blood and leads to gameOver, while a
 * released one scores, bounces, returns the blade and starts the next round through
 * getReadyAnimation. The flags touchStarted, fingerDown and allowTouch, plus counter and
 * successCount, are shared state that the gesture handlers and these callbacks read and write.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using System.Xml.Serialization;
using Mono.Data.Sqlite;
using System;

public class GamePlay_Saw : MonoBehaviour
{
	public static GamePlay_Saw instance;//Singleton Class
	/// <summary>
	/// Indexed by counter 0 to 3 in startCountDown, so it needs at least four entries;
	/// Bloodsprites321Go is used in its place once RetryBloodFlag is set.
	/// </summary>
	public Sprite[] sprites321Go;
	public Sprite[] Bloodsprites321Go;
	public Sprite SpriteCountGetReady;
	public Sprite BloodSpriteCountGetReady;

	/// <summary>
	/// Set only when the blade lands on a held finger (bladeBounceAnimation) and cleared only in
	/// Start, so blood sprites and backgrounds stay for every retry after the first cut.
	/// </summary>
	private bool RetryBloodFlag = false;

////////////////////////////////////////////////////////////////////////////////////
	public SpriteRenderer img321Go;
	public GameObject countDown;
	public GameObject imgBlade;
	public GameObject redCircle;
	public GameObject blood;
	public GameObject saw;
	public GameObject wielding;
	public GameObject highScoreRibbonFall;
	public GameObject highScoreRibbonFall2;
	public GameObject highScoreRibbonFall3;
	public GameObject img_BGBlood;
	public GameObject img_SawBlood;
	public EasyFontTextMesh txtScore;
	public EasyFontTextMesh txtBestScore;
	
	public int Score;
	public int BestScore;
	
	[HideInInspector]public int score = 0;
	[HideInInspector]public int bestScore = 0;
	/// <summary>
	/// Rounds survived since the last retry; it drives the difficulty steps in getBladeSpeed, the
	/// rest height lowering in bladeStop and the achievement check.
	/// </summary>
	[HideInInspector]public int successCount = 0;

	public float Speed321GoAnimation = 1.0f;
	/// <summary>
	/// Bounds in seconds of the random wait between the end of the countdown and "go".
	/// </summary>
	private float GoAnimRandomDelay_Min = 0.0f;
	private float GoAnimRandomDelay_Max = 3.0f;
	/// <summary>
	/// Gate for presses on the finger area and the pause button; opened by enableClick and
	/// getReadyAnimation, closed on play start, pause and retry.
	/// </summary>
	private bool allowTouch = false;
	/// <summary>
	/// True from the press that starts a round until "go" is shown; while it is true, a release or
	/// a drag off the area counts as too early and ends the round.
	/// </summary>
	private bool touchStarted = false;
	/// <summary>
	/// Countdown step 0 to 3, incremented at the end of every startCountDown call, so nextAnimation
	/// sees the value of the next step.
	/// </summary>
	private int counter = 0;
	/// <summary>
	/// Duration in seconds of the blade drop tween, so a smaller value means a faster blade; also
	/// passed to calculateScore.
	/// </summary>
	private float bladeFallSpeed = 1.0f;
	/// <summary>
	/// Seconds between "go" and the start of the blade drop.
	/// </summary>
	private float delayspeed = 0.15f;

	public int fingerId = -1;
	private SpriteRenderer spriteRendererCountDown;

	
	public bool isSuperStarMode = false;
	private float bladeFallSuperSpeed = 1.0f;
	/// <summary>
	/// Counts bladeBounceComplete callbacks; the blade is sent back on the fourth.
	/// </summary>
	private int bladeStopCount = 0;
	
	/// <summary>
	/// Blade rest height in local y. bladeYPosition is where the blade returns after a dodge and
	/// drops by 0.2 every second success, as traced in bladeStop.
	/// </summary>
	private float originalBladePosition = 2.7f;
	private float bladeYPosition = 2.7f;
	
	/// <summary>
	/// True while the finger is held since the starting press; read when the blade lands to decide
	/// cut or dodge.
	/// </summary>
	private bool fingerDown = true;
	
	private float countDownTime = 0.4f;
	/// <summary>
	/// Random.Range with ints excludes the maximum, so BR_No is 2 or 3 and LoweR_No is 4 or 5; both
	/// are used as moduli on successCount in getBladeSpeed.
	/// </summary>
	private int BR_No = 2;
	private int LoweR_No = 4;
	/// <summary>
	/// Lets the high-score ribbons and sound play at most once per run.
	/// </summary>
	private bool highScoreRibbonFallFlag = true;
	public AudioClip audioHighScore;
	public AudioClip audioThree;
	public AudioClip audioTwo;
	public AudioClip audioOne;
	public AudioClip audioGo;
	public AudioClip audioSparkSound;
	public AudioClip audioGetReady;
	public AudioClip audioSawStart;
	public AudioClip audioSawEnd;
	public AudioClip audioFingerCut_1;
	public AudioClip audioFingerCut_2;
	public AudioClip audioPlayAgain;
	
	public tk2dSprite top_Button_1;
	public tk2dSprite top_Button_2;
	public tk2dSprite top_Button_3;
	public tk2dSprite top_Button_4;
	public tk2dSprite top_Button_5;
	
	/// <summary>
	/// Collider under the finger at the press; the drag handler compares against it to detect the
	/// finger leaving the area.
	/// </summary>
	private Transform thisUIElement;
	public bool missingChanse = false;
	private GameObject unlockBanner;
	
	
	/// <summary>
	/// Difficulty bounds are kept as strings and parsed with the invariant culture on every use;
	/// Start and retryGame reload them from Constants.
	/// </summary>
	private string BSpeedMin = Constants.BSpeedMin;
	private string SawBSpeedMax = Constants.SawBSpeedMax;
	private string GoMin = Constants.GoMin;
	private string SawGoMax = Constants.SawGoMax;
	
	void Awake(){
		// Only the first instance survives; any later copy destroys its own GameObject and returns
		// before touching instance.
		if (instance != null){
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.SAW_MODE;
	}
	void Start(){
		img_BGBlood.SetActive(false);
		img_SawBlood.SetActive(false);
		RetryBloodFlag = false;
			highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
		BSpeedMin = Constants.BSpeedMin;
		SawBSpeedMax = Constants.SawBSpeedMax;
		GoMin = Constants.GoMin;
		SawGoMax = Constants.SawGoMax;
		// Picks a fresh difficulty rhythm each session: with BR_No 3 and LoweR_No 4, successes 3,
		// 6 and 9 tighten the limits, and 4 and 8 force the minimum speed.
		BR_No = UnityEngine.Random.Range(2,4);
		LoweR_No = UnityEngine.Random.Range(4,6);
		Score = 0;
		// The key is the game mode enum's name, set to SAW_MODE in Awake, which is why Awake must
		// run first.
		BestScore = PlayerPrefs.GetInt(GamePlayController.CurrentGameMode.ToString());
		
		// Banner ads only when ads are not removed; the first available network wins, in the order
		// Facebook, MoPub, then the GameController fallback.
		if(GameController.RemoveAds == 0){
			BannerController.instance.Start_Session(0);
			if(FBAdNetworkManager.instance.isBannerAvaiable){
				FBAdNetworkManager.instance.ShowBanner();
			}else if(MoPubAdManager.instance.isBannerAvaiable){
				MoPubAdManager.instance.ShowBanner();
			}else{
				GameController.instance.BannerAdShow(0.1f);
			}
		}
		// The help window opens half a second after the scene starts.
		Invoke("instructionShow",0.5f);
		if(GameController.instance.isMusicEnabled == true){
			transform.GetComponent<AudioSource>().Play();
		}
		// Touch opens 0.5 s after start, so a tap that closes the help window does not also start
		// a round.
		StartCoroutine("enableClick");
	}
	
	void OnEnable(){
		// Mouse and touch events share the same handlers; OnDisable removes each of these
		// subscriptions so a disabled object gets no more input or banner callbacks.
		Gesture.onMouse1DownE += OnTouchDownEvent;
		Gesture.onTouchDownE += OnTouchDownEvent;

		Gesture.onMouse1UpE += OnTouchUpEvent;
		Gesture.onTouchUpE += OnTouchUpEvent;
		
		Gesture.onDraggingE += OnTouchDraggingEvent;
		
		//Additional's FBAd Event Listener
		BannerController.onBannerLoadResponse += onBannerLoadResponse;
		
		GameController.instance.isGamePlay = true;
	
		bestScore = PlayerPrefs.GetInt("SawBestScore", 0);
		// The PlayerPrefs value read just above is replaced by the field stored at level index 2
		// in GameDataManager, which scoreUpdate also writes; int.Parse throws a FormatException if
		// that field is not an integer string.
		bestScore = int.Parse(GameDataManager.instance.getlevelDataField(2, "bestScore"));
		txtBestScore.text = bestScore.ToString();
	}
	
	void OnDisable(){
		Gesture.onMouse1DownE -= OnTouchDownEvent;
		Gesture.onTouchDownE -= OnTouchDownEvent;

		Gesture.onMouse1UpE -= OnTouchUpEvent;
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onDraggingE -= OnTouchDraggingEvent;
		
		BannerController.instance.HideBanner();
		BannerController.instance.Stop_Session();
		BannerController.onBannerLoadResponse -= onBannerLoadResponse;
		GameController.instance.isGamePlay = false;
	}

	/// <summary>
	/// When a banner loads, existing banners are removed and one is shown again by the same
	/// priority as Start, with Amazon added before the fallback.
	/// </summary>
	void onBannerLoadResponse(){
		if(GameController.RemoveAds == 0){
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
	
	void OnTouchDownEvent (Vector2 pos)
	{
		// Acts only when exactly one touch is on screen, so a mouse press with no touch does
		// nothing here; the finger id is kept so the release can be matched.
		if (Input.touchCount == 1) {
			fingerId = Input.GetTouch (0).fingerId;
			Ray r = Camera.main.ScreenPointToRay (pos);
			RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 10);
			if(hit.collider != null){
				
				if(hit.transform.name == "img-fingerputarea" && allowTouch == true && GameController.instance.isGamePaused == false){
					// From here only one touch is reported, so a second finger cannot change the
					// round.
					Input.multiTouchEnabled = false;
					thisUIElement = hit.transform;
					StartGamePlay();
				}else if(hit.collider.name == "btn_pause" && allowTouch == true && GameController.instance.isGamePaused == false){
					allowTouch = false;
					GameController.instance.isTouchAvailable = true;
					StartCoroutine("enableClick");
					// Input stays blocked for 1.5 s while the pause dialog opens after 0.5 s.
					GameController.instance.DisableTouchForDelay(0.5f + 1,true);
					GameController.instance.AddButtonTouchEffect(hit.transform);
					
					Invoke("showPauseDialog",0.5f);
				}
			}
		}
	}

	void OnTouchUpEvent (Vector2 pos)
	{
		if (Input.touchCount == 1 ) {
			// Ignores releases by any finger other than the one that pressed; thisUIElement must
			// also be set, meaning the press began on the finger area.
			if(fingerId == Input.GetTouch(0).fingerId){
				Ray r = Camera.main.ScreenPointToRay (pos);
				RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 10);
				if(hit.collider != null && thisUIElement != null){
					
					// The second area name counts only during the countdown, where a release there
					// is also an early release.
					if(hit.transform.name == "img-fingerputarea" || (touchStarted==true && hit.transform.name == "img-fingerputarea1")){
						
						thisUIElement = hit.transform;
						
						if(touchStarted == true){
							// Releasing before "go" marks the chance as missed and ends the round
							// at once.
							missingChanse = true;
							gameOver();
						}
						redCircle.SetActive(false);
						// After "go", clearing fingerDown is what makes the landing blade count as
						// a dodge.
						fingerDown = false;
					}
				}
				thisUIElement = null;
			}
		}
	}
	
	void OnTouchDraggingEvent(DragInfo dragInfo){
		Ray r = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 10);
		// Sliding off the pressed collider is treated like a release: game over during the
		// countdown, a dodge after "go".
		if(thisUIElement != null){
			if(hit.collider == null || (hit.collider != null && hit.collider.name != thisUIElement.name)){
				thisUIElement = null;
				if(touchStarted == true){
					gameOver();
				}
				redCircle.SetActive(false);
				fingerDown = false;
			}
		}
	}
	
	public void HideBlood(){
		blood.SetActive(false);
	}

	/// <summary>
	/// A revive (Rescue): the round starts again as on retry, keeping the score reached.
	/// </summary>
	public void RescueGame(){
		// retryGame zeroes score, so it is saved first and put back; successCount still resets, so
		// difficulty starts over.
		int rescuedScore = score;
		retryGame();
		score = rescuedScore;
		txtScore.text = score.ToString();
	}

	public void retryGame(){
		iTween.Stop(imgBlade);
		// After a cut, the blood backgrounds appear from the first retry on.
		if(RetryBloodFlag == true){
			img_BGBlood.SetActive(true);
			img_SawBlood.SetActive(true);
		}
		missingChanse = false;
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
		BSpeedMin = Constants.BSpeedMin;
		SawBSpeedMax = Constants.SawBSpeedMax;
		GoMin = Constants.GoMin;
		SawGoMax = Constants.SawGoMax;
		// Rerolled so every run gets a new difficulty rhythm.
		BR_No = UnityEngine.Random.Range(2,4);
		LoweR_No = UnityEngine.Random.Range(4,6);
		bladeStopCount = 0;
		successCount = 0;
		score = 0;
		fingerId = 0;

		originalBladePosition = 2.7f;
		bladeYPosition = 2.7f;
		txtBestScore.text = bestScore.ToString();
		
		txtScore.text = score.ToString();
		// Only y is reset; x and z stay.
		imgBlade.transform.localPosition = new Vector3(imgBlade.transform.localPosition.x,bladeYPosition, imgBlade.transform.localPosition.z);
		blood.SetActive(false);
		allowTouch = false;
		// getReadyAnimation reopens touch after one second.
		StartCoroutine("getReadyAnimation");
	}
	
     //Stop all animation And Showgame Over Screen.
	void gameOver(){
		// gameOver is reached from the release, drag, blood and pause paths; the window is spawned
		// only when no object named gameOver_Ios is found.
		if(GameObject.Find("gameOver_Ios") == null){
			showgameOverScreen();
		}
		iTween.Stop(saw);
		img321Go.GetComponent<Animator>().SetBool("StopAll", true);
		img321Go.GetComponent<Animator>().ResetTrigger("ScaleAnim");
		
		// The replay sound plays only when no blood is showing, so a cut round stays without it.
		if(GameController.instance.isSoundEnabled  == true  && blood.activeInHierarchy == false){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioPlayAgain);
		}
		redCircle.SetActive(false);
		bladeYPosition = originalBladePosition;
		iTween.Stop(img321Go.gameObject);
		iTween.Stop(countDown);
		// StopCoroutine with a string stops only coroutines started by the same name string, which
		// is how this class starts them all.
		StopCoroutine("goAnimation");
		StopCoroutine("nextAnimation");
		StopCoroutine("bladeBounceAnimation");
		countDown.SetActive(false);
		if(GameController.instance.isSoundEnabled == true){
			saw.transform.GetComponent<AudioSource>().Stop();
		}
		StopCoroutine("Start321goAnimation");
		StopCoroutine("Animate321");
		StopCoroutine("bladeBounceAnimation");

		// Hands touch back to the shared controller and clears the countdown flag so later
		// releases are no longer early.
		GameController.instance.isTouchAvailable = true;
		touchStarted = false;
	}
	
	private void instructionShow(){
		GameObject helpViewObj = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help_Saw");
		GameController.instance.PushWindow(helpViewObj);
	}
	
	public void showgameOverScreen(){
		GameObject gameOverWindow = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
		// Placed first among its siblings before it is pushed.
		gameOverWindow.transform.SetSiblingIndex(0);
		GameController.instance.PushWindow(gameOverWindow);
	}

	private void showPauseDialog(){
		
		 // No pause dialog while blood is showing after a cut.
		 if(blood.activeInHierarchy == false){
			GameObject pauseWindow = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Pause");
			GameController.instance.PushWindow(pauseWindow);
		 }
	}
	
	void StartGamePlay()
	{	
			// The countdown renderer is cached here on the first press and reused by
			// startCountDown and getReadyAnimation.
			spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
			redCircle.SetActive(true);
			allowTouch = false;
			GameController.instance.isTouchAvailable = false;
			touchStarted = true;
			fingerDown = true;
			if(GameController.instance.isSoundEnabled == true){
				saw.transform.GetComponent<AudioSource>().Play();
			}
			// The saw spins a full turn every 0.2 s, looping until a later iTween.Stop(saw).
			iTween.RotateAdd(saw,iTween.Hash("z",360,"EaseType","linear","loopType","loop","time",0.2f));
			StartCoroutine("Start321goAnimation");
		
	}
	
	private IEnumerator Start321goAnimation(){
		// Waits one frame before iTween.Init and the first countdown step.
		yield return 0;
		iTween.Init(img321Go.gameObject);
		img321Go.gameObject.SetActive(true);
		counter = 0;
		wielding.SetActive(false);
		startCountDown();
	}
	
	private IEnumerator startTouch(){
		yield return new WaitForSeconds(0.75f);
		allowTouch = true;
	}
	private IEnumerator enableClick(){
			yield return new WaitForSeconds(0.5f);
			allowTouch = true;
	}
	private void startCountDown(){
		// Steps 0 to 2 reset the countdown to opaque white; step 3 shows nothing here and starts
		// goAnimation instead.
		if(counter != 3 && touchStarted == true){
			countDown.transform.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,1f);
			countDown.SetActive(true);
		}
		// Step 0 runs even without touchStarted. Its tweens shrink for 0.3 s, then grow and fade
		// for 0.3 s, and the last tween calls endCountDown at 0.6 s.
		if(counter == 0){
			countDown.transform.localPosition = new Vector3(0, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(1f, 1f, countDown.transform.localScale.z);
			if(RetryBloodFlag == true){
				spriteRendererCountDown.sprite = Bloodsprites321Go[counter];
			}else{
				spriteRendererCountDown.sprite = sprites321Go[counter];
			}
			
			if(GameController.instance.isSoundEnabled == true){
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioThree);
			}
			iTween.ScaleTo(countDown,iTween.Hash("x",0.5f,"y",0.5f,"time",0.3f,"easeType", iTween.EaseType.linear));
			// Only the final ScaleTo of each step names endCountDown, so the chain advances once
			// per step; iTween finds the callback by its name on this GameObject.
			iTween.ScaleTo(countDown,iTween.Hash("x",2f,"y",2f,"time",0.3f,"delay",0.3f,"easeType", iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo(countDown,iTween.Hash("alpha",0f,"time",0.3f,"delay",0.3f));
			
		}else if(counter == 1  && touchStarted == true){
			countDown.transform.localPosition = new Vector3(0, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,0f);
			if(RetryBloodFlag == true){
				spriteRendererCountDown.sprite = Bloodsprites321Go[counter];
			}else{
				spriteRendererCountDown.sprite = sprites321Go[counter];
			}
			iTween.ScaleTo(countDown,iTween.Hash("x",1f,"y",1f,"time",0.2f,"easeType", iTween.EaseType.linear));
			iTween.FadeTo(countDown,iTween.Hash("alpha",1f,"time",0.2f));
			if(GameController.instance.isSoundEnabled == true){
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioTwo);
			}
			
			iTween.ScaleTo(countDown,iTween.Hash("x",0.5f,"y",0.5f,"time",0.3f,"delay",0.2f,"easeType", iTween.EaseType.linear));
			iTween.ScaleTo(countDown,iTween.Hash("x",2f,"y",2f,"time",0.3f,"delay",0.5f,"easeType", iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo(countDown,iTween.Hash("alpha",0f,"time",0.3f,"delay",0.5f));
				
		}else if(counter == 2 && touchStarted == true){
			countDown.transform.localPosition = new Vector3(0, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,0f);
			
			countDown.transform.localScale = new Vector3(0f, 0f, countDown.transform.localScale.z);
			if(RetryBloodFlag == true){
				spriteRendererCountDown.sprite = Bloodsprites321Go[counter];
			}else{
				spriteRendererCountDown.sprite = sprites321Go[counter];
			}
			
			if(GameController.instance.isSoundEnabled == true){
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioOne);
			}
			iTween.ScaleTo(countDown,iTween.Hash("x",1f,"y",1f,"time",0.2f,"easeType", iTween.EaseType.linear));
			iTween.FadeTo(countDown,iTween.Hash("alpha",1f,"time",0.2f));
			iTween.ScaleTo(countDown,iTween.Hash("x",2f,"y",2f,"time",0.3f,"delay",0.3f,"easeType", iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo(countDown,iTween.Hash("alpha",0f,"time",0.3f,"delay",0.3f));
				
		}else if(counter == 3 && touchStarted == true){
			countDown.SetActive(false);
			if(RetryBloodFlag == true){
				spriteRendererCountDown.sprite = Bloodsprites321Go[counter];
			}else{
				spriteRendererCountDown.sprite = sprites321Go[counter];
			}
			StartCoroutine("goAnimation");
			
		}
		// Incremented even when no branch ran, so nextAnimation sees the next step's number.
		counter ++;
	}
	
	private void endCountDown(){
		StartCoroutine("nextAnimation");
	}
	
	private IEnumerator nextAnimation(){
		
		// counter is already incremented, so 3 means the "go" step is next and follows almost at
		// once; other steps pause 0.2 s.
		if(counter == 3){
			yield return new WaitForSeconds(0.01f);
		}
		else{
			yield return new WaitForSeconds(0.2f);
		}
		startCountDown();
	}
	
	private IEnumerator goAnimation(){
		
		// Random.Range with floats includes both ends, so "go" comes 0 to 3 s after the countdown.
		float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);
		yield return new WaitForSeconds(randomDelay);
		// From "go" on, a release is a dodge rather than an early release.
		touchStarted = false;
		countDown.SetActive(true);
		if(GameController.instance.isSoundEnabled == true){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGo);
		}
		countDown.transform.localPosition = new Vector3(0, 0.57f, countDown.transform.localPosition.z);

		// Below 30 fps the "go" sprite starts half visible instead of fully clear.
		if(GameDataManager.instance.fps < 30){
			countDown.transform.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,0.5f);
		}else{
			countDown.transform.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,0.0f);
		}
		
		countDown.transform.localScale = new Vector3(2f, 2f, countDown.transform.localScale.z);
		iTween.ScaleTo(countDown,iTween.Hash("x",1f,"y",1f,"time",0.1f,"easeType", iTween.EaseType.linear));
		iTween.FadeTo(countDown,iTween.Hash("alpha",1f,"time",0.1f));
		

		// getBladeSpeed assigns delayspeed each round, so the 0.2 s low-fps extra never adds up
		// across rounds; for example 0.3 becomes 0.5.
		getBladeSpeed();
		if(GameDataManager.instance.fps < 30){
			delayspeed = delayspeed+0.2f;
		}
		// Hides "go" after the shrink; the blade drop is scheduled separately by delayspeed.
		iTween.ScaleTo(countDown,iTween.Hash("x",0.5f,"y",0.5f,"time",0.15f,"delay",0.1f,"easeType", iTween.EaseType.linear,"onComplete","bladeFallAnimation1","oncompletetarget",gameObject));
		Invoke("bladeFallAnimation",delayspeed);
	}
	
	private void bladeFallAnimation1(){
		countDown.SetActive(false);
	}
	
	private IEnumerator Animate321(){
		img321Go.GetComponent<Animator>().SetBool("StopAll", false);
		img321Go.GetComponent<Animator>().ResetTrigger("Stop");
		print("bladeFallSpeed : " + bladeFallSpeed);
		int count = 0;
		// Steps through the sprites while the finger stays down and breaks as soon as fingerDown
		// is cleared.
		while(count < 3){
			if(fingerDown == true){
				if(RetryBloodFlag == true){
					img321Go.sprite = Bloodsprites321Go[counter];
				}else{
					img321Go.sprite = sprites321Go[counter];
				}
				img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");
				yield return new WaitForSeconds(img321Go.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0).Length);
				img321Go.GetComponent<Animator>().SetTrigger("Stop");
				if(count == 2 && fingerDown == true){
					
					float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);
					yield return new WaitForSeconds(randomDelay);
					img321Go.sprite = sprites321Go[count+1];
					img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");
					touchStarted = false;
					yield return new WaitForSeconds(.2f);
					StartCoroutine("bladeFallAnimation");
				}
			}else{
				break;
			}
			count ++;
		}
	}
	
	private void bladeFallAnimation(){
		if(GameController.instance.isSoundEnabled == true){
			imgBlade.GetComponent<AudioSource>().Play();
		}
		// The blade moves to y -4 over bladeFallSpeed seconds, slow at first, then calls
		// bladeBounceAnimation to judge the landing.
		iTween.MoveTo(imgBlade,iTween.Hash("y",-4f,"time",bladeFallSpeed,"oncomplete","bladeBounceAnimation","oncompletetarget",gameObject,"easetype",iTween.EaseType.easeInQuart));
	}
	
	private void getBladeSpeed(){
		
		// For the first two rounds the minimums are forced to 0.18 and 0.16, while the maximums
		// come from the current strings.
		if(successCount < 2){
			BSpeedMin = "0.18";
			GoMin = "0.16";
			bladeFallSpeed = UnityEngine.Random.Range(float.Parse(BSpeedMin, CultureInfo.InvariantCulture),float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture));
			delayspeed = UnityEngine.Random.Range(float.Parse(GoMin, CultureInfo.InvariantCulture),float.Parse(SawGoMax, CultureInfo.InvariantCulture));
		}else{
			 // At the third round the minimums return to the Constants values and stay there.
			 if(successCount == 2){
				BSpeedMin = Constants.BSpeedMin;
				GoMin = Constants.GoMin;
			}
			bladeFallSpeed = UnityEngine.Random.Range(float.Parse(BSpeedMin, CultureInfo.InvariantCulture),float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture));
			delayspeed = UnityEngine.Random.Range(float.Parse(GoMin, CultureInfo.InvariantCulture),float.Parse(SawGoMax, CultureInfo.InvariantCulture));
		}
		
		int randomValue = UnityEngine.Random.Range(0,3);
		bool checkNumerOne = true;
		bool checkNumerTwo = true;
		// When successCount is a multiple of both moduli, for example 4 with BR_No 2 and LoweR_No
		// 4, a coin flip lets only one of the two rules below apply.
		if(successCount > 0 && successCount % BR_No == 0 && successCount % LoweR_No == 0 ){
			int randomNumberForOperator = UnityEngine.Random.Range(0,2);
			if(randomNumberForOperator == 0){
				checkNumerTwo = false;
			}else{
				checkNumerOne = false;
			}
		}
		
		// The successCount greater than 0 check keeps round 0 out, since 0 is a multiple of every
		// modulus.
		if(successCount > 0 && successCount % BR_No == 0 && checkNumerOne == true){
			// Case 0 lowers the blade maximum if it is above its floor, otherwise the go maximum;
			// case 1 does the reverse; case 2 lowers each one that is above its floor. A lower
			// maximum means shorter drops and waits in later rounds.
			switch(randomValue){
			case 0:
				if(float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.SawBSpeedMaxToMin, CultureInfo.InvariantCulture)){
					// Written back with the invariant culture so the next float.Parse reads a
					// decimal point on any device locale.
					SawBSpeedMax = (float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture) - Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
				}else if(float.Parse(SawGoMax, CultureInfo.InvariantCulture) > float.Parse(Constants.SawGoMaxToMin, CultureInfo.InvariantCulture)){
					SawGoMax  = (float.Parse(SawGoMax, CultureInfo.InvariantCulture) - Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
				}
				break;
			case 1:
				if(float.Parse(SawGoMax, CultureInfo.InvariantCulture) > float.Parse(Constants.SawGoMaxToMin, CultureInfo.InvariantCulture)){
					SawGoMax  = (float.Parse(SawGoMax, CultureInfo.InvariantCulture) - Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
				}else if(float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.SawBSpeedMaxToMin, CultureInfo.InvariantCulture)){
					SawBSpeedMax = (float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture) - Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
					
				}
				
				break;
			case 2:
				if(float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.SawBSpeedMaxToMin, CultureInfo.InvariantCulture)){
					SawBSpeedMax = (float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture) - Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
				}	
				if(float.Parse(SawGoMax, CultureInfo.InvariantCulture) > float.Parse(Constants.SawGoMaxToMin, CultureInfo.InvariantCulture)){
					SawGoMax  = (float.Parse(SawGoMax, CultureInfo.InvariantCulture) - Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
				}
				break;
			}
		}
		// Every LoweR_No-th success forces the fastest drop and shortest wait for this round,
		// overriding the random picks above.
		if(successCount > 0 && successCount % LoweR_No == 0 && checkNumerTwo == true){
			bladeFallSpeed = float.Parse(BSpeedMin, CultureInfo.InvariantCulture);
			delayspeed = float.Parse(GoMin, CultureInfo.InvariantCulture);
		}
	}
	
	private IEnumerator bladeBounceAnimation(){
		
		redCircle.SetActive(false);
		// The finger was still down on landing: this is a cut.
		if(fingerDown == true){
			RetryBloodFlag = true;
			bladeYPosition = originalBladePosition;
			StartCoroutine("showBlood");
			iTween.MoveBy(imgBlade,iTween.Hash("y",5f,"time",0.5f,"easeType", iTween.EaseType.linear,"onComplete","disableDust","oncompletetarget",gameObject));
			GamePlayController.instance.vibrate();
			if(GameController.instance.isSoundEnabled == true){
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingerCut_1);
				yield return new WaitForSeconds(0.1f);
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioFingerCut_2);
				yield return new WaitForSeconds(0.1f);
			}
		}else{
			
			if(GameController.instance.isSoundEnabled == true){
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioSparkSound);
			}
			// successCount is incremented later in bladeStop, so this fires on the fifth dodge in
			// a run.
			if(successCount == 4){
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID",true);
			}
			
			wielding.SetActive(true);
			StartCoroutine("scoreUpdate");
			// A zero-distance ping-pong move used as a repeating 0.2 s timer for
			// bladeBounceComplete.
			iTween.MoveBy(imgBlade,iTween.Hash("y",0f,"time",0.2f,"loopType",iTween.LoopType.pingPong,"onComplete","bladeBounceComplete","oncompletetarget",gameObject));
		}
	}
	
	private IEnumerator showBlood(){
		
		blood.SetActive(true);
		// Blood stays visible for one second before gameOver.
		yield return new WaitForSeconds(1f);
		if(GameObject.Find("gameOver_Ios") == null){
			gameOver();
		}
	}
	
	
	private IEnumerator scoreUpdate(){
		// The gain comes from calculateScore on this round's fall duration and is added to the
		// running score.
		int TotalScore = score+GamePlayController.instance.calculateScore(bladeFallSpeed);
		// Step size for the counting animation, at least 1.
		int incrementValue = Math.Max(TotalScore/30, 1);
		
		if(bestScore < TotalScore){
			// The ribbons and sound play once per run and never when the previous best was 0; a
			// first best only clears the flag.
			if(highScoreRibbonFallFlag == true && bestScore != 0){
				if(GameController.instance.isSoundEnabled == true){
					GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioHighScore);
				}
				highScoreRibbonFallFlag = false;
				highScoreRibbonFall.SetActive(true);
				highScoreRibbonFall2.SetActive(true);
				highScoreRibbonFall3.SetActive(true);
			}else if(bestScore == 0){
				highScoreRibbonFallFlag = false;
			}
			
			bestScore = TotalScore;
			PlayerPrefs.SetInt("SawBestScore",bestScore);
			// Saved both to PlayerPrefs and to GameDataManager level index 2, the one OnEnable
			// reads.
			GameDataManager.instance.setlevelDataField("bestScore",2,bestScore);
		}
		int i = 0;
		
		// Counts up in growing steps. Example: score 0 and TotalScore 90 give a step of 3, and the
		// label shows 0, 3, 9, 18, 30, 45, 63, 84 at 0.1 s intervals, then 90.
		while(score < TotalScore){
			
			score += i;
			txtScore.text = score.ToString();
			if(score+i >= TotalScore)
			{
				txtScore.text = (score+i).ToString();
				break;
			}
			
			yield return new WaitForSeconds(0.1f);
			i += incrementValue;
		}
		// Always ends on the exact total.
		score = TotalScore;
		txtScore.text = score.ToString();
		txtBestScore.text = bestScore.ToString();
	}
	
	void unlockMode(){
		
	}
	
	void completeUnlockAnimation(){
		// Moves the banner by 0.62 scaled by the aspect multiplier after 0.5 s, then destroyBanner
		// removes it.
		iTween.MoveBy(unlockBanner,iTween.Hash("y",0.62f * UIAspectManager.instance.AspectMultiplier_Y,"time",0.5f,"delay",0.5f,"easeType", iTween.EaseType.linear,"onComplete","destroyBanner","onCompleteTarget",gameObject));
	}
	
	void destroyBanner(){
		Destroy (unlockBanner);
		unlockBanner = null;
	}
	
	void bladeBounceComplete(){
		
		// The count goes 0 to 1 to 2 to 3 on the first three callbacks, and the fourth sends the
		// blade back and resets it.
		if(bladeStopCount%3 == 0 && bladeStopCount != 0){
			bladeStopCount = 0;
			bladeReverseAnimation();
		}else{
			bladeStopCount ++;
		}
	}
	
	private void bladeReverseAnimation(){
		if(GameController.instance.isSoundEnabled == true){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioSawEnd);
			saw.transform.GetComponent<AudioSource>().Stop();
		}
		// The blade returns to bladeYPosition in 0.5 s, then calls bladeStop; the saw stops
		// looping and makes one 30 degree turn over a second.
		iTween.MoveTo(imgBlade,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType", iTween.EaseType.linear,"onComplete","bladeStop","oncompletetarget",gameObject));
		iTween.Stop(saw);
		iTween.RotateBy(saw,iTween.Hash("z",30,"EaseType","linear","time",1f));
	}
	
	
	private void bladeStop(){
		iTween.Stop(imgBlade);
		
		// The next round's "get ready" starts before successCount rises.
		StartCoroutine("getReadyAnimation");
		successCount++;
		// Every second success lowers the rest height by 0.2 while it is at least 0.23: 2.7, 2.5,
		// 2.3 and so on down to about 0.1, where it stays.
		if(successCount % 2 == 0 && successCount != 0 && bladeYPosition >= .23f){
			bladeYPosition  = bladeYPosition -0.2f;
		}
	}
	
	IEnumerator getReadyAnimation(){
		
		if(GameController.instance.isSoundEnabled == true){
			GameController.instance.GetComponent<AudioSource>().PlayOneShot(audioGetReady);
		}
		if(RetryBloodFlag == true){
			spriteRendererCountDown.sprite = BloodSpriteCountGetReady;
		}else{
			spriteRendererCountDown.sprite = SpriteCountGetReady;
		}
		countDown.SetActive(true);
			// Slides in from x 7 to its place in 0.25 s, then out by the same distance after 0.5
			// s.
			countDown.transform.localPosition = new Vector3(7f,countDown.transform.localPosition.y,countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(1, 1, countDown.transform.localScale.z);
			countDown.transform.GetComponent<Renderer>().material.color = new Color(countDown.transform.GetComponent<Renderer>().material.color.r, countDown.transform.GetComponent<Renderer>().material.color.g, countDown.transform.GetComponent<Renderer>().material.color.b, 1f);
			iTween.MoveBy(countDown,iTween.Hash("x",-7f,"time",0.25f,"easeType", iTween.EaseType.linear,"onComplete","getReadyEndAnimation","oncompletetarget",gameObject,"ignoreTimeScale",true));
			iTween.MoveBy(countDown,iTween.Hash("x",-7f,"time",0.25f,"easeType", iTween.EaseType.linear,"delay",0.5f));
		// Touch opens one second after "get ready" starts.
		yield return new WaitForSeconds(1f);
		allowTouch = true;
		GameController.instance.isTouchAvailable = true;
		
		iTween.Stop(saw);
		iTween.RotateBy(saw,iTween.Hash("z",30,"EaseType","linear","time",1f));
		iTween.Stop(saw);
	}
	
	private void OnOpacityUpdate(float opacity) {
        // Tints img321Go white with the given alpha, replacing any earlier colour.
        img321Go.color = new Color(1.0f, 1.0f, 1.0f, opacity);
    }

	private IEnumerator lightsOnAnimation(){
		yield return new WaitForSeconds(1.4f);
	}
	
	
		
	void OnApplicationPause(bool pause){
		// Going to background during the countdown ends the round; Invoke runs it 0.1 s later.
		if(pause == true && touchStarted == true){
				Invoke("gameOver",0.1f);
		}else if(pause == true && allowTouch == true && GameController.instance.isGamePaused == false){
				if(GameObject.Find("Pause") == null && GameObject.Find("gameOver_Ios") == null){
					if(allowTouch == true){
							allowTouch = false;
							GameController.instance.isTouchAvailable = true;
							StartCoroutine("enableClick");
							GameController.instance.DisableTouchForDelay(0.5f + 1,true);
							Invoke("showPauseDialog",0.5f);
					}
				}
			}
		}
	
}
