/*
 * Runs a dodge round in which a blade on a wheeled carriage sweeps left and right and drops at
 * random moments while the player drags a character sideways to stay clear. Touching the character
 * starts a 3-2-1-Go countdown. From then on each step is scheduled by the one before it, through
 * iTween onComplete callbacks and coroutines: startCountDown, goAnimation, startBladeFall,
 * bladeFallAnimation and bladeReverseAnimation, which loops back through moveBladeAndFall,
 * sometimes after a slide-in message. Each drop reopens a one-hit window that
 * reduceCharacterHealth uses, spending helmet points before character health. Landed drops raise
 * the score and attempt count, even success counts show a pickup that giveReward pays out, and a
 * fatal hit halts the blade and leads to a second-chance or game over window.
 */
using System.Collections;
using UnityEngine;

public class wrecklessMode : MonoBehaviour {

	[HideInInspector]
	public int seconds = 1;
	/// <summary>
	/// Parent of the blade: its y is tweened down to bladeFallY for a drop and back up to 2.66 for
	/// the lift, while blade itself slides along x inside it.
	/// </summary>
	GameObject bladeFall;
	GameObject blade, wheel_1, wheel_2, wheel_3, wheel_4, mCharacter, countDown;
	GameObject baseObject,helmetLeftHalf, helmetRightHalf,bloodBg;
	GameObject reward, rewardStars, textRewardAnimation, instructions, mCharacterBlood;
	/// <summary>
	/// coinsType 1, 2, 3 and 4 select spriteSilver, spriteGold, spriteRuby and spriteHealth for the
	/// pickup.
	/// </summary>
	public Sprite spriteThree, spriteTwo, spriteOne, spriteGo, spriteGetReady,spriteGold,spriteSilver, spriteRuby,spriteHealth;
	public AudioClip audioThree, audioTwo, audioOne, audioGo, audioGetReady,audioFingooCut,audioFingooHappy;
	public AudioClip audioBladeFall, audioBladeReverse, audioGetCoins;
	/// <summary>
	/// Loaded from Resources in Start only when sound is on, and audioCollideHelmet only when a
	/// helmet is equipped; otherwise they stay null.
	/// </summary>
	AudioClip audioComeOn,audioIgotIt,audioNice,audioHighScore,audioCollideHelmet;
	public AudioSource audioWheelRotation;
	SpriteRenderer spriteRendererCharacter, spriteRendererCountDown,spriteRendererReward;
	/// <summary>
	/// minPos and maxPos are the open x bounds for dragging and the anchors for pickup placement.
	/// playTime is reused as a random wait, first before Go and then between sweeps. bladeSpeed is
	/// the drop duration in seconds set by getBladeSpeed, so a smaller value means a faster drop.
	/// </summary>
	float playTime = 0.5f, minPos = -2.86f, maxPos = 2.87f,buttonEffectTime=0.5f, bladeSpeed = 0.5f;
	/// <summary>
	/// Each countdown digit spends half of countDownTime growing in and half shrinking and fading
	/// out; degree and startDegree are z angles for the wheel tweens.
	/// </summary>
	float countDownTime = 0.5f, bladeFallY = -1.83f, degree = 1000f, startDegree = 500f;
	/// <summary>
	/// reducePercent receives an integer division before widening to float, so health bars move in
	/// whole percents.
	/// </summary>
	float reducePercent, dimensionY;
	/// <summary>
	/// countCountDown indexes countdown steps 0 to 3 and is cleared after Go. coinsType remembers
	/// the last pickup for rewardGiven. consecutiveSuccessCount drops to 0 on any hit while
	/// successCount does not. fingooSound starts at 0 and then cycles 1, 2, 3.
	/// </summary>
	int countCountDown, characterHealth, helmetHealth, coinsType, consecutiveSuccessCount,fingooSound;
	
	[HideInInspector]
	public int score,bestScore, successCount, onceShown;
	
	tk2dSlicedSprite reduceHealth,reduceHelmetHelath;
	tk2dSprite mHelmet;
	string helmetName;
	TextMesh txtScore, txtAttempts,txtCoins;
	tk2dTextMesh txtRewardAnimation;

	/// <summary>
	/// allowTouch gates input and is cleared by the pause button and by a fatal hit.
	/// checkAnimationStarted is true while a touch on the character may start a countdown.
	/// fingerCutOnce limits reduceCharacterHealth to one hit per drop, and fingeNotCut records
	/// whether that drop hit; bladeFallAnimation resets both. allowMoveFingoo is set by touching
	/// the character and cleared by releasing over it.
	/// </summary>
	bool allowTouch = true, checkAnimationStarted = true, fingeNotCut = true, fingerCutOnce=true,allowMoveFingoo,showHighScoreAnimation;
	[HideInInspector]
	public bool allowPauseScreen = true;
	/// <summary>
	/// Full-size bar dimensions captured in Start; every health display scales their y.
	/// </summary>
	Vector2 originalHealthBar, originalHelmetHealthBar;
	Ray ray;
	RaycastHit hit;
	
	/// <summary>
	/// 0 selects the get-ready voice, and 1 to 3 select both the success image and the matching
	/// voice in getReadyEndAnimation.
	/// </summary>
	int getReadyMsg;
	GameObject unlockBanner;
	
	/// <summary>
	/// Subscribes the input handlers. OnDisable can remove them with new delegates because
	/// delegates built from the same method on the same instance compare equal. An existing
	/// BannerAd is brought to z -0.1 while this mode is enabled and returned to 8.9 when it is
	/// disabled.
	/// </summary>
	void OnEnable()
	{
		Gesture.onTouchDownE += new Gesture.TouchDownHandler(onTouchDownE);
		Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(onTouchDownE);
		Gesture.onTouchUpE += new Gesture.TouchUpHandler(touchUp);
        Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler(touchUp);
		Gesture.onDraggingE += new Gesture.DraggingHandler(onDraggingE);
		
		if(GameObject.Find("BannerAd")!=null)
			GameObject.Find("BannerAd").transform.position = new Vector3(GameObject.Find("BannerAd").transform.position.x,GameObject.Find("BannerAd").transform.position.y,-0.1f);
	}
	
	void OnDisable(){
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler(onTouchDownE);
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(onTouchDownE);
		Gesture.onTouchUpE -= new Gesture.TouchUpHandler(touchUp);
        Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler(touchUp);
		Gesture.onDraggingE -= new Gesture.DraggingHandler(onDraggingE);
		// Destroys an unlock banner still sliding when the mode is disabled, so it does not remain
		// after the mode.
		if(unlockBanner!=null)
			Destroy(unlockBanner);
		if(GameObject.Find("BannerAd")!=null)
			GameObject.Find("BannerAd").transform.position = new Vector3(GameObject.Find("BannerAd").transform.position.x,GameObject.Find("BannerAd").transform.position.y,8.9f);
	}
	
	/// <summary>
	/// References are taken by child index, so the prefab's child order is a precondition. Child 1
	/// holds the texts, 2 the wheels (child 1) and the carriage (child 2), 3 the character, 5 the
	/// health bar, 6 the countdown image, 7 the blood background, 8 the pickup, 9 the stars, 10 the
	/// amount text, 11 the instructions, 12 the high-score object and 13 the character blood.
	/// </summary>
	void Start() {
		// A stored best score above zero arms the high-score animation, so with no stored best the
		// first record plays no animation.
		bestScore = PlayerPrefs.GetInt("WrecklessBestScore", 0);
		if(bestScore>0)
			showHighScoreAnimation = true;
		// SOUND_STATUS 0 gates the loading and playing of sounds throughout this class.
		if (Constants.SOUND_STATUS == 0)
		{
			transform.root.gameObject.audio.Play();
			audioHighScore = Resources.Load<AudioClip>("Sounds/FSS-Newmode-Highscore");
			audioIgotIt = Resources.Load<AudioClip>("Sounds/FSS-sound-IGotIt");
			audioComeOn = Resources.Load<AudioClip>("Sounds/FSS-sound-Comeon");
			audioNice = Resources.Load<AudioClip>("Sounds/FSS-sound-Nice");
		}
		bladeFall = transform.GetChild(2).GetChild(2).gameObject;
		blade = transform.GetChild(2).GetChild(2).GetChild(0).gameObject;
		wheel_1 = transform.GetChild(2).GetChild(1).GetChild(0).gameObject;
		wheel_2 = transform.GetChild(2).GetChild(1).GetChild(1).gameObject;
		wheel_3 = transform.GetChild(2).GetChild(1).GetChild(2).gameObject;
		wheel_4 = transform.GetChild(2).GetChild(1).GetChild(3).gameObject;
		if(Constants.SOUND_STATUS == 0)
			audioWheelRotation = transform.GetChild(2).GetChild(1).gameObject.audio;
		mCharacter = transform.GetChild(3).gameObject;
		
		// The spawned character is named 00_character, the name the touch raycasts match. Its
		// sprite starts at damage stage 0 and is also stored in Constants.damageCharacter.
		GameObject character = (GameObject) Instantiate(Resources.Load("Prefabs/Characters/00_character_0"));
		character.transform.parent = mCharacter.transform;
		character.name = "00_character";
		character.transform.localPosition = new Vector3(0f,0.1f,0f);
		spriteRendererCharacter = character.transform.GetComponent<SpriteRenderer>();
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character + "-" + 0);
		Constants.damageCharacter = spriteRendererCharacter.sprite;
		
		countDown = transform.GetChild(6).gameObject;
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		
		GameObject healthBar = transform.GetChild(5).GetChild(0).gameObject;
		// Shrinking the y of this sliced sprite's dimensions shows lost health.
		reduceHealth = transform.GetChild(5).GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
		originalHealthBar = reduceHealth.dimensions;
		dimensionY = reduceHealth.dimensions.y;
		
		GameObject helmet = null ;
		if(Constants.SOUND_STATUS == 0 && Constants.current_helmet_weapon>0)
		{
			audioCollideHelmet = Resources.Load<AudioClip>("Sounds/FSS-newmode-Collide-Helmet");
		}
		// Helmet levels 1 to 4 give 3, 4, 5 or 6 helmet points, parent a helmet sprite under
		// 03_character and add a HelmetProgressBar at the root. The bar is found as the root's
		// last child, which holds only because it was just appended; level 0 leaves helmetHealth
		// at 0.
		switch (Constants.current_helmet_weapon) {
		case 0:
			Constants.helmetHealth = 0;
			break;
		case 1:
			Constants.helmetHealth = 3;
			helmet = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Helmets/Bronze/BronzeHelmet");
			helmet.transform.parent = transform.FindChild ("03_character");
			helmet.transform.localPosition = new Vector3 (0.03f, 0.62f, -0.3f);
			helmet = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Helmets/Bronze/BronzeHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3 (healthBar.transform.position.x, helmet.transform.localPosition.y, 0.1f);
			helmet.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.GetChild(transform.childCount-1).GetChild (0).gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("03_character").FindChild("BronzeHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "bronze";
			break;
		case 2:
			Constants.helmetHealth = 4;
			helmet = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Helmets/Silver/SilverHelmet");
			helmet.transform.parent = transform.FindChild ("03_character");
			helmet.transform.localPosition = new Vector3 (0.03f, 0.62f, -0.3f);
			helmet = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Helmets/Silver/SilverHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3 (healthBar.transform.position.x, helmet.transform.localPosition.y, 0.1f);
			helmet.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.GetChild(transform.childCount-1).GetChild (0).gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("03_character").FindChild("SilverHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Silver";
			break;
		case 3:
			Constants.helmetHealth = 5;
			helmet = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Helmets/Gold/GoldHelmet");
			helmet.transform.parent = transform.FindChild ("03_character");
			helmet.transform.localPosition = new Vector3 (0.03f, 0.62f, -0.3f);
			helmet = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Helmets/Gold/GoldHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3 (healthBar.transform.position.x, helmet.transform.localPosition.y, 0.1f);
			helmet.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.GetChild(transform.childCount-1).GetChild (0).gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("03_character").FindChild("GoldHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Gold";
			break;
		case 4:
			Constants.helmetHealth = 6;
			helmet = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Helmets/Iron/IronHelmet");
			helmet.transform.parent = transform.FindChild ("03_character");
			helmet.transform.localPosition = new Vector3 (0.03f, 0.62f, -0.3f);
			helmet = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Helmets/Iron/IronHelmetHealth");
			helmet.transform.parent = transform;
			helmet.transform.localPosition = new Vector3 (healthBar.transform.position.x, helmet.transform.localPosition.y, 0.1f);
			helmet.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.GetChild(transform.childCount-1).GetChild (0).gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("03_character").FindChild("IronHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Iron";
			break;
		}
		// Without a helmet, reduceHelmetHelath stays null and is not read, because helmetHealth 0
		// sends every hit to the character branch.
		if(reduceHelmetHelath != null)
			originalHelmetHealthBar = reduceHelmetHelath.dimensions;
		helmetHealth = Constants.helmetHealth;
		characterHealth = Constants.characterHealth;
		// Health power adds 2, 3, 6 or 8 over the base. With a base of 10 and power 3, the round
		// starts at 16. Above the base the bar stays full until health falls back into range.
		switch(Constants.current_health_power){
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
		txtScore = transform.GetChild(1).GetChild(2).gameObject.GetComponent<TextMesh>();
		txtCoins = transform.GetChild(1).GetChild(4).gameObject.GetComponent<TextMesh>();
		txtCoins.text = Constants.coins.ToString();
		
		txtAttempts = transform.GetChild(1).GetChild(5).GetChild(0).gameObject.GetComponent<TextMesh>();
		
		reward = transform.GetChild(8).gameObject;
		spriteRendererReward = reward.GetComponent<SpriteRenderer>();
		rewardStars = transform.GetChild(9).gameObject;
		
		instructions = transform.GetChild(11).gameObject;
		// The instruction hand rocks to z 30 and back endlessly until the first touch hides it.
		iTween.RotateTo (instructions.transform.GetChild(0).gameObject, iTween.Hash ("z", 30, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		mCharacterBlood = transform.GetChild(13).gameObject;
	}

	/// <summary>
	/// Follows the finger's x only while a touch that began on the character is held, input is
	/// allowed and the game is not paused. Positions outside minPos to maxPos are ignored rather
	/// than clamped, so the character stays where it last was.
	/// </summary>
	void onDraggingE(DragInfo dragInfo){
		if (allowMoveFingoo && allowTouch && !Constants.isGamePaused)
		{
			Vector3 touchPosition = Camera.main.ScreenToWorldPoint(dragInfo.pos);
			if (touchPosition.x>minPos && touchPosition.x<maxPos)   {
				mCharacter.transform.position = new Vector3(touchPosition.x, mCharacter.transform.position.y, mCharacter.transform.position.z);
			}
		}
	}

	/// <summary>
	/// Only a release that raycasts onto the character stops dragging; a release elsewhere leaves
	/// allowMoveFingoo set.
	/// </summary>
	void touchUp(Vector2 pos){
		ray = Camera.main.ScreenPointToRay (pos);
		if (Physics.Raycast (ray, out hit, 20)) {
			if (hit.transform.name.Contains ("00_character"))
				allowMoveFingoo = false;
		}		
	}
	/// <summary>
	/// Raycasts up to 20 units. The first touch on the character hides the instructions, picks a
	/// random 0 to 1.8 second wait before Go, and starts both the countdown and the idle sweep. It
	/// then clears checkAnimationStarted, so later touches only re-enable dragging.
	/// </summary>
	void onTouchDownE(Vector2 pos){
		ray = Camera.main.ScreenPointToRay (pos);
		if (Physics.Raycast (ray, out hit, 20)) {
			if (hit.transform.name.Contains ("00_character") && allowTouch) {
				instructions.SetActive(false);
				if (checkAnimationStarted) {
					checkAnimationStarted = false;
					playTime = Random.Range(0f,1.8f);
					startCountDown ();
					if (Constants.SOUND_STATUS == 0) 
						transform.GetChild (2).GetChild (1).gameObject.audio.Play();
					StartCoroutine ("moveBlade");
				}
				allowMoveFingoo = true;
			}
			else if(hit.transform.name.Contains("00_pauseButton")){
				// Blocks input until resumeGamePlay sets allowTouch again, and opens the pause
				// window after 0.5 seconds, the same length as the button effect.
				if(allowTouch){
					allowTouch = false;
					if(Constants.SOUND_STATUS == 0)
						GameController.instance.OnBtnClickSound();
					
					GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime);
					Invoke("showPauseDialog",0.5f);
				}
			}
			else if(hit.transform.name.Contains("BannerAd") && allowTouch==true && PlayerPrefs.GetInt("AnyInAppDone",0)==0)
			{
				Constants.onButtonClick(hit);
			}
		}			
		else if(instructions.activeSelf && !Constants.isGamePaused)
			instructions.SetActive(false);
	}

	/// <summary>
	/// Shows one step per call and then advances countCountDown. Step 0 starts Timer and shows 3,
	/// steps 1 and 2 show 2 and 1, and step 3 hides the image and hands over to goAnimation. Each
	/// digit shrinks to 0.9 over 0.25 seconds, then endCountDown grows and fades it over 0.25, and
	/// nextAnimation calls back here, so about 0.8 seconds pass between digits.
	/// </summary>
	void startCountDown() {
		countDown.transform.position = new Vector3(0f, 0f, countDown.transform.position.z);
		// Steps 0 to 2 restore full opacity because endCountDown faded the previous digit out.
		if (countCountDown != 3) {
			countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
			countDown.SetActive(true);
		}
		if (countCountDown == 0) {
			seconds = 1;
			StartCoroutine("Timer");
			spriteRendererCountDown.sprite = spriteThree;
			countDown.transform.localScale = new Vector3(3.36f, 3.06f, countDown.transform.localScale.z);
			if (Constants.SOUND_STATUS == 0) 
				gameObject.audio.PlayOneShot(audioThree);
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.9, "y", 0.9, "time", countDownTime / 2, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
		} else if (countCountDown == 1) {
			if (Constants.SOUND_STATUS == 0) 
				gameObject.audio.PlayOneShot(audioTwo);
			spriteRendererCountDown.sprite = spriteTwo;
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.9, "y", 0.9, "time", countDownTime / 2, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
		} else if (countCountDown == 2) {
			if (Constants.SOUND_STATUS == 0) 
				gameObject.audio.PlayOneShot(audioOne);
			spriteRendererCountDown.sprite = spriteOne;
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.9, "y", 0.9, "time", countDownTime / 2, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
		} else if (countCountDown == 3) {
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = spriteGo;
			StartCoroutine("goAnimation");
		}
		countCountDown++;
	}
	
	/// <summary>
	/// Restores opacity and sets the Go size, waits the random playTime, plays the Go sound, and
	/// waits 0.1 seconds more. Go then grows to scale 1 over 0.3 seconds, so the first drop starts
	/// about playTime plus 0.4 seconds after the countdown ends.
	/// </summary>
	IEnumerator goAnimation() {
		iTween.FadeTo (countDown, 1f, 0.01f);
		countDown.transform.localScale = new Vector3(2.36f, 2.06f, countDown.transform.localScale.z);
		yield return new WaitForSeconds(playTime);
		if (Constants.SOUND_STATUS == 0) 
			gameObject.audio.PlayOneShot(audioGo);
		yield return new WaitForSeconds(0.1f);
		countDown.SetActive(true);
		iTween.ScaleTo(countDown, iTween.Hash("x", 1.0, "y", 1.0, "time", 0.3, "easeType", iTween.EaseType.linear, "onComplete", "startBladeFall","oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Starts the first drop and sets countCountDown to 0 for a later countdown. It marks any
	/// equipped health power and helmet as used and clears both selections in Constants and
	/// PlayerPrefs, after Start has already applied their bonuses.
	/// </summary>
	void startBladeFall() {
		countDown.SetActive(false);
		bladeFallAnimation();
		countCountDown = 0; 
		if(Constants.current_health_power!=0)
		{
			Gamedata_Manager.setCurrentPowerStatus(1,0,Constants.current_health_power);
			Gamedata_Manager.setCurrentWeapon_usedStatus(1,Constants.current_health_power);
			Constants.current_health_power = 0;
			PlayerPrefs.SetInt("current_health", 0);
		}
		if(Constants.current_helmet_weapon!=0)
		{
			Gamedata_Manager.setCurrentPowerStatus(0,0,Constants.current_helmet_weapon);
			Gamedata_Manager.setCurrentWeapon_usedStatus(1,Constants.current_helmet_weapon);
			Constants.current_helmet_weapon = 0;
			PlayerPrefs.SetInt("current_helmet", 0);
		}
	}

	void endCountDown() {
		iTween.ScaleTo(countDown, iTween.Hash("x", 3.36, "y", 3.06, "time", countDownTime / 2, "easeType", iTween.EaseType.linear, "onComplete", "nextAnimation", "oncompletetarget", gameObject));
		iTween.FadeTo(countDown, 0f, countDownTime / 2);
	}
	
	/// <summary>
	/// countCountDown has already been advanced, so 3 here means the 1 has just finished and Go
	/// follows after 0.01 seconds; the earlier digits wait 0.3.
	/// </summary>
	IEnumerator nextAnimation() {
		if (countCountDown == 3)
			yield return new WaitForSeconds(0.01f);
		else
			yield return new WaitForSeconds(0.3f);
		startCountDown();
	}
	
	/// <summary>
	/// Idle sweep before the first drop: the wheels turn to startDegree and the blade heads for x
	/// 2.47. After 0.5 seconds the wheels and blade switch to endless ping-pong tweens, which keep
	/// running until bladeFallAnimation stops them.
	/// </summary>
	IEnumerator moveBlade() {
		if (Constants.SOUND_STATUS == 0) 
			transform.GetChild(2).GetChild(1).gameObject.audio.Play();
		iTween.Stop(wheel_1,true);
		iTween.Stop(wheel_2,true);
		iTween.Stop(wheel_3,true);
		iTween.Stop(wheel_4,true);
		iTween.RotateTo(wheel_1, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_2, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_3, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_4, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.MoveTo(blade, iTween.Hash("x", 2.47, "time", 1, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.RotateTo(wheel_1, iTween.Hash("z", degree, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_2, iTween.Hash("z", degree, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_3, iTween.Hash("z", degree, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_4, iTween.Hash("z", degree, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.MoveTo(blade, iTween.Hash("x", -2.41, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
	}
	
	/// <summary>
	/// Same sweep as moveBlade, with the blade's first leg taking 0.5 seconds. It is followed by
	/// the next drop, so every lift returns here.
	/// </summary>
	IEnumerator moveBladeAndFall() {
		if (Constants.SOUND_STATUS == 0) 
			transform.GetChild(2).GetChild(1).gameObject.audio.Play();
		iTween.Stop(wheel_1,true);
		iTween.Stop(wheel_2,true);
		iTween.Stop(wheel_3,true);
		iTween.Stop(wheel_4,true);
		iTween.RotateTo(wheel_1, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_2, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_3, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_4, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.MoveTo(blade, iTween.Hash("x", 2.47, "time", 0.5f, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.RotateTo(wheel_1, iTween.Hash("z", degree, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_2, iTween.Hash("z", degree, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_3, iTween.Hash("z", degree, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_4, iTween.Hash("z", degree, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.MoveTo(blade, iTween.Hash("x", -2.41, "time", 1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		// This random 1 to 4 seconds is the time between a lift and the next drop.
		playTime = Random.Range(1f, 4f);
		yield return new WaitForSeconds(playTime);
		bladeFallAnimation();
	}
	
	/// <summary>
	/// Begins one drop. It reopens the one-hit window, counts an attempt in mode slot 2, freezes
	/// the wheels and blade where they are, and tweens the carriage down to bladeFallY over
	/// bladeSpeed seconds, with bladeReverseAnimation as the completion step.
	/// </summary>
	void bladeFallAnimation() {
		fingerCutOnce = true;
		fingeNotCut = true;
		Gamedata_Manager.mlist_modeDetails[2].total_attempt++; // wreckless running
		if (Constants.SOUND_STATUS == 0) 
			gameObject.audio.PlayOneShot(audioBladeFall);
		getBladeSpeed();
		if (Constants.SOUND_STATUS == 0) 
			transform.GetChild(2).GetChild(1).gameObject.audio.Stop();
		iTween.Stop(wheel_1,true);
		iTween.Stop(wheel_2,true);
		iTween.Stop(wheel_3,true); 
		iTween.Stop(wheel_4,true);
		iTween.Stop(blade,true);
		iTween.MoveTo(bladeFall, iTween.Hash("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear, "onComplete", "bladeReverseAnimation", "onCompleteTarget", gameObject));
	}
	
	/// <summary>
	/// Drop time shrinks as successCount grows: under 4 gives 0.6 to 0.8 seconds, 4 to 11 gives 0.5
	/// to 0.6, 12 to 24 gives 0.3 to 0.5, and 25 or more gives 0.15 to 0.25. For example,
	/// successCount 12 lands in the third band.
	/// </summary>
	void getBladeSpeed() {
		if (successCount < 4)
			bladeSpeed = Random.Range(0.6f, 0.8f);
		else if (successCount >= 4 && successCount <= 11)
			bladeSpeed = Random.Range(0.5f, 0.6f);
		else if (successCount > 11 && successCount < 25)
			bladeSpeed = Random.Range(0.3f, 0.5f);
		else
			bladeSpeed = Random.Range(0.15f, 0.25f);
	}
	
	/// <summary>
	/// Runs when a drop lands. While health remains the drop counts toward successCount and the
	/// score; fingeNotCut only decides the laugh and the success statistic.
	/// </summary>
	void bladeReverseAnimation() {
		if (Constants.SOUND_STATUS == 0) 
			gameObject.audio.PlayOneShot(audioBladeReverse);
		if (characterHealth > 0) {
			consecutiveSuccessCount++;
			successCount++;
			StartCoroutine("scoreUpdate");
		}
		// An even count shows a new pickup and the next odd count hides it, so a pickup stays up
		// through one following drop.
		if (successCount % 2 == 0) {
			generateReward();
		} else {
			reward.SetActive(false);
		}
		// Multiples of 3 come first, so at successCount 15 with a streak of 5 the get-ready path
		// runs and the success message is skipped. All three branches lift the carriage to 2.66
		// over 0.5 seconds.
		if (successCount % 3 == 0)
			iTween.MoveTo(bladeFall, iTween.Hash("y", 2.66, "time", 0.5, "easeType", iTween.EaseType.linear, "onComplete", "getReadyAnimation", "onCompleteTarget", gameObject));
		else if(consecutiveSuccessCount!=0 && consecutiveSuccessCount%5==0)
			iTween.MoveTo(bladeFall, iTween.Hash("y", 2.66, "time", 0.5, "easeType", iTween.EaseType.linear, "onComplete", "nonStopSuccessCount", "onCompleteTarget", gameObject));
		else
			iTween.MoveTo(bladeFall, iTween.Hash("y", 2.66, "time", 0.5, "easeType", iTween.EaseType.linear, "onComplete", "moveBladeAndFall", "onCompleteTarget", gameObject));
		// Still true only if no hit landed since this drop began.
		if(fingeNotCut)
		{
			if(Constants.SOUND_STATUS==0)
			{
				// The clip name takes the current fingooSound value, so the first drop uses 0 and
				// later ones cycle 1 to 3.
				audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh"+fingooSound);
				gameObject.transform.audio.PlayOneShot(audioFingooHappy);
			}
			fingooSound++;
			if(fingooSound>3)
				fingooSound=1;
			Gamedata_Manager.mlist_modeDetails[2].success_attempt++; // wreckless success attempt from once run +1
		}
	}
	
	/// <summary>
	/// Random.Range with int bounds excludes the maximum, so this picks success image 1, 2 or 3.
	/// The image slides in from a local x of 7.
	/// </summary>
	void nonStopSuccessCount(){
		countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		countDown.SetActive(true);
		getReadyMsg = Random.Range(1,4);
		spriteRendererCountDown.sprite = Resources.Load<Sprite>("OtherMsgImg/successmsg-"+getReadyMsg);
		iTween.MoveBy(countDown, iTween.Hash("x", -7, "time", 0.25, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Message 0 pairs the get-ready image with the get-ready voice in getReadyEndAnimation.
	/// </summary>
	void getReadyAnimation () {
		getReadyMsg = 0;
		spriteRendererCountDown.sprite = spriteGetReady;
		countDown.SetActive(true);
		countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		iTween.MoveBy(countDown, iTween.Hash("x", -7, "time", 0.25, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Plays the voice for getReadyMsg, holds for 0.25 seconds, then after another 0.25 second
	/// delay moves the image 7 more units left. After that the sweep resumes through
	/// moveBladeAndFall. The voice clips for 1 to 3 are loaded in Start under the same sound check.
	/// </summary>
	IEnumerator getReadyEndAnimation() {
		if(Constants.SOUND_STATUS==0)
		{
			switch(getReadyMsg)
			{
			case 0:
				gameObject.transform.audio.PlayOneShot(audioGetReady);
				break;
			case 1:
				gameObject.transform.audio.PlayOneShot(audioComeOn);
				break;
			case 2:
				gameObject.transform.audio.PlayOneShot(audioIgotIt);
				break;
			case 3:
				gameObject.transform.audio.PlayOneShot(audioNice);
				break;
			}
		}
		yield return new WaitForSeconds(0.25f);
		iTween.MoveBy(countDown, iTween.Hash("x", -7f, "time", 0.25, "easeType", iTween.EaseType.linear, "delay", 0.25, "onComplete", "moveBladeAndFall", "oncompletetarget", gameObject));
	}
	
	void showPauseDialog() {
		GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/PauseDialog/PauseScreen"));
	}

	/// <summary>
	/// Never exits on its own and relies on StopCoroutine("Timer") at a fatal hit, which matches
	/// because it was started by name.
	/// </summary>
	IEnumerator Timer() {
		while (true) {
			yield return new WaitForSeconds(1);
			seconds++;
		}
	}

	/// <summary>
	/// Reopens input after the pause button cleared allowTouch.
	/// </summary>
	public void resumeGamePlay() {
		allowTouch = true;
	}

	/// <summary>
	/// On every 12th success, if health is below the base, the pickup is health (coinsType 4).
	/// Otherwise a random 1 to 3 picks silver, gold or ruby. The pickup is placed away from the
	/// character: from the middle band it goes left, from the left side to the right, and from the
	/// right side to between 0 and minPos.
	/// </summary>
	void generateReward() {
		if (successCount % 12 == 0 && characterHealth<Constants.characterHealth) 
		{
			coinsType = 4;
			spriteRendererReward.sprite = spriteHealth;	
		}
		else
		{
			coinsType = Random.Range(1, 4);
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
		}
		float randomPosition = 0f;
		// A character in none of these bands, for example at x -0.75 or 0.55, leaves
		// randomPosition at 0.
		if (mCharacter.transform.position.x > -0.7f && mCharacter.transform.position.x < 0.5f) 
			randomPosition = (Random.Range(-0.8f , minPos));
		else if(mCharacter.transform.position.x > minPos && mCharacter.transform.position.x < -0.8)
			randomPosition = (Random.Range(0f, maxPos));
		else if(mCharacter.transform.position.x < maxPos && mCharacter.transform.position.x > 0.6f)
			randomPosition = (Random.Range(0f, minPos));
		
		reward.transform.position = new Vector3(randomPosition, reward.gameObject.transform.position.y, reward.gameObject.transform.position.z);
		reward.SetActive (true);
		// Stops the previous sway before starting a new ping-pong so two rotations do not run at
		// once.
		iTween.Stop (reward);
		iTween.RotateTo(reward, iTween.Hash("z", 30, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
	}
	
	
	/// <summary>
	/// Adds this drop's score, which Constants.calculateWrecklessScore derives from bladeSpeed, and
	/// counts the display up in 0.1 second ticks. It then shows attempts and checks the best score
	/// and the unlock threshold.
	/// </summary>
	IEnumerator scoreUpdate() {
		int totalScore = score + Constants.calculateWrecklessScore(bladeSpeed);
		// Integer division, at least 1 so that a total under 30 still ends the loop. A total of 90
		// gives steps of 3, so the display climbs 0, 3, 9, 18 and so on.
		int incrementalValue = System.Math.Max(totalScore / 30, 1);
		
		int i = 0;
		
		// The step added each tick keeps growing, so score can pass totalScore; the assignment
		// after the loop sets it to the exact total.
		while (score < totalScore) {
			score = score + i;
			txtScore.text  = score.ToString();
			yield return new WaitForSeconds(0.1f);
			i = i + incrementalValue;
		}
		
		score = totalScore;
		txtScore.text  = score.ToString();
		txtAttempts.text = successCount.ToString();
		// Compares against the stored preference rather than bestScore. The animation plays once,
		// until restartGamePlay or a second chance sets showHighScoreAnimation again.
		if (PlayerPrefs.GetInt("WrecklessBestScore", 0) < score) {			
			bestScore = score;
			PlayerPrefs.SetInt("WrecklessBestScore", score);
			if(showHighScoreAnimation){
				transform.audio.PlayOneShot(audioHighScore);
				showHighScoreAnimation=false;
				StartCoroutine("highScoreAnimation");
			}
		}
		// Unlocks once score reaches Constants.unlockFingooMode while mode slot 3 has status 0 or
		// less. The null check precedes the index so an absent list is not read.
		if(score>=Constants.unlockFingooMode && Gamedata_Manager.mlist_modeDetails!=null && Gamedata_Manager.mlist_modeDetails[3].status<=0) // 3 is index
		{
			unlockMode();
		}
	}
	
	

	/// <summary>
	/// Shows child 12 with its four coins spinning and moving toward y -2.92 on loops. After 0.5
	/// seconds it moves the whole object toward that y and hides it 0.25 seconds later, before that
	/// 0.5 second move finishes.
	/// </summary>
	IEnumerator highScoreAnimation() {
		GameObject coins1 = null, coins2 = null, coins3 = null,coins4=null,highScoreObject = null;
		highScoreObject = transform.GetChild(12).gameObject;
		highScoreObject.SetActive(true);
		coins1 = highScoreObject.transform.GetChild (1).gameObject;
		coins2 = highScoreObject.transform.GetChild (2).gameObject;
		coins3 = highScoreObject.transform.GetChild (3).gameObject;
		coins4 = highScoreObject.transform.GetChild (4).gameObject;
		coins1.SetActive (true);
		coins2.SetActive (true);
		coins3.SetActive (true);
		coins4.SetActive (true);
		iTween.RotateTo(coins1, iTween.Hash("z", 180, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		iTween.RotateTo(coins2, iTween.Hash("z", 180, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		iTween.RotateTo(coins3, iTween.Hash("z", 180, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		iTween.RotateTo(coins4, iTween.Hash("z", 180, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		iTween.MoveTo(coins1,iTween.Hash("y", -2.92, "time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		iTween.MoveTo(coins2,iTween.Hash("y", -2.92, "time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		iTween.MoveTo(coins3,iTween.Hash("y", -2.92, "time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		iTween.MoveTo(coins4,iTween.Hash("y", -2.92, "time",0.5f,"easeType",iTween.EaseType.linear,"loopType",iTween.LoopType.loop));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo (highScoreObject, iTween.Hash ("y", -2.92, "time", 0.5f, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.25f);
		highScoreObject.SetActive(false);
	}
	
	/// <summary>
	/// Spawns the banner with its text, logs the event, slides it to 4.41 times the camera aspect
	/// multiplier, and has the UI camera's Gamedata_Manager unlock the mode.
	/// completeUnlockAnimation then waits 1 second, moves the banner to 6.02 scaled, and
	/// destroyBanner removes it.
	/// </summary>
	void unlockMode(){
		unlockBanner = GameController.instance.SpawnUIWindowFromResources("Prefabs/Unlock/UnlockBanner");
		TextMesh txt = unlockBanner.transform.FindChild("02_Text").gameObject.GetComponent<TextMesh>();
		txt.fontSize = 93;
		txt.text = "Unlocked Play With Fingoo Mode";
		GameController.logFlurryEvent("Game_Play_Modes","4_Unlock_Play_With_Fingoo",""+Constants.unlockFingooMode+"+Score");
		iTween.MoveTo(unlockBanner,iTween.Hash("y", 4.41f * CameraAspectSetter.CurrentCameraAspectMultiplier,"time",1f,"easeType",iTween.EaseType.linear,"onComplete","completeUnlockAnimation","onCompleteTarget",gameObject));
		GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_fingoo_mode("Score");
	}
	void completeUnlockAnimation(){
		iTween.MoveTo(unlockBanner,iTween.Hash("y", 6.02 * CameraAspectSetter.CurrentCameraAspectMultiplier,"time",0.5f,"delay",1f,"easeType",iTween.EaseType.linear,"onComplete","destroyBanner","onCompleteTarget",gameObject));
	}
	
	void destroyBanner(){
		Destroy(unlockBanner);
	}
	
	/// <summary>
	/// Applies at most one hit per drop, because only bladeFallAnimation resets fingerCutOnce. A
	/// hit ends the streak and marks the drop as cut. Helmet points absorb it first; without them
	/// the character loses 1 for a half hit or 2 for a full one. Constants.vibrate runs in either
	/// case.
	/// </summary>
	public void reduceCharacterHealth(bool reduceHalfHealth) {
		if (fingerCutOnce) {
			fingerCutOnce = false;
			fingeNotCut = false;
			consecutiveSuccessCount = 0;
			if (helmetHealth == 0) {
				if (Constants.SOUND_STATUS == 0)  {
					if (audioFingooCut == null)
						audioFingooCut = Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-" + Constants.character);
					gameObject.transform.audio.PlayOneShot(audioFingooCut);
				}
				if (reduceHalfHealth)
					characterHealth -= 1;
				else
					characterHealth -= 2;
				
				// The bar moves only for health from 0 to the base: with a base of 10, health 7
				// gives 70 percent of the original height. Health of -1, after a full hit at 1,
				// leaves the bar at its last height.
				if (characterHealth < Constants.characterHealth + 1 &&characterHealth >= 0) {
					reducePercent = (characterHealth * 100) / Constants.characterHealth;
					reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent / 100f));
				}
				// A fatal hit disables input and pausing, and sets checkAnimationStarted again so
				// a later touch can start a new countdown. It stops the timer and blade tweens and
				// lifts the carriage with no completion step, which ends the drop loop; the game
				// over step follows 1 second later.
				if (characterHealth <= 0) {
					StopCoroutine("Timer");
					allowPauseScreen = false;
					allowTouch = false;
					checkAnimationStarted = true;
					allowMoveFingoo = false;
					iTween.Stop(blade,true);
					iTween.Stop(bladeFall,true);
					StopCoroutine("moveBladeAndFall");
					iTween.MoveTo(bladeFall, iTween.Hash("y", 2.66, "time", 0.5, "easeType", iTween.EaseType.linear));
					
					if(bloodBg==null)
						bloodBg = transform.GetChild(7).gameObject;
					bloodBg.SetActive(true);
					
					StartCoroutine("bloodAnimation");
				} else{
					// A non-fatal hit shows the blood splash at the character's x and loads the
					// damage sprite for the remaining health.
					StartCoroutine("characterBloodAnimation");
					changeDamageCharacter(characterHealth);
				}
			} else {
				helmetHealth--;
				if (helmetHealth != 0) {
					// The worn helmet sprite, such as the level name followed by _2, appears only
					// below 4 points, so a fresh iron or gold helmet keeps its full sprite for its
					// first hits. The bar shrinks against the starting points.
					if (helmetHealth < 4)
						mHelmet.spriteId = mHelmet.GetSpriteIdByName(helmetName+"_"+helmetHealth);
					// Integer percent against the starting helmet value: 2 of 5 gives 40, of the
					// bar's original height.
					reducePercent = (helmetHealth * 100) / Constants.helmetHealth;
					reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x, originalHelmetHealthBar.y * (reducePercent / 100f));
				} else {
					baseObject = (GameObject) Instantiate(Resources.Load("Prefabs/Helmets/Base"));
					helmetLeftHalf = transform.FindChild("03_character").GetChild (1).GetChild (0).gameObject;
					helmetRightHalf = transform.FindChild("03_character").GetChild (1).GetChild (1).gameObject;
					baseObject.transform.position = new Vector3(baseObject.transform.position.x,-4.06f,transform.FindChild("03_character").GetChild (1).position.z);
					transform.FindChild("03_character").GetChild (1).renderer.enabled = false;
					
					helmetLeftHalf.SetActive(true);
					helmetRightHalf.SetActive(true);
					
					helmetLeftHalf.GetComponent<Rigidbody>().useGravity = true;
					helmetRightHalf.GetComponent<Rigidbody>().useGravity = true;
					
					helmetLeftHalf.GetComponent<Rigidbody>().isKinematic = false;
					helmetRightHalf.GetComponent<Rigidbody>().isKinematic = false;
					
					helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50f,0f,0f));
					helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50f, 0f, 0f));
					StartCoroutine("deactivateHelmet");
				}
				if(Constants.SOUND_STATUS==0)
					transform.audio.PlayOneShot(audioCollideHelmet);
			}
			Constants.vibrate();
		}
	}
	/// <summary>
	/// Places the splash at the character's x and fades it over 0.5 seconds. At 0.6 seconds it
	/// hides it and restores opaque white so the next splash starts visible.
	/// </summary>
	IEnumerator characterBloodAnimation(){
		mCharacterBlood.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x,mCharacterBlood.transform.localPosition.y,mCharacterBlood.transform.localPosition.z);
		mCharacterBlood.SetActive(true);
		iTween.FadeTo(mCharacterBlood, 0f, 0.5f);
		yield return new WaitForSeconds(0.6f);
		mCharacterBlood.SetActive(false);
		mCharacterBlood.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
	}
	
	IEnumerator bloodAnimation() {
		yield return new WaitForSeconds(1f);
		gameOverAnimation();
	}

	/// <summary>
	/// Offers a second chance only while onceShown is 0, the score exceeds
	/// Constants.WrecklessVideoScore, and Vungle reports an advert available and Constants marks it
	/// cached. Otherwise it pushes the game over window unless GameObject.Find already finds
	/// ClassicGameOver.
	/// </summary>
	void gameOverAnimation() {
		if (score > Constants.WrecklessVideoScore && onceShown == 0 && Vungle.isAdvertAvailable() && Constants.isVungleAdCached ) {
			Invoke("setSecondChanceScreen", 0.5f);
		} else if (GameObject.Find("ClassicGameOver") == null) {
			GameObject gameOver=GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
			gameOver.AddComponent<ClassicGameOver>();
			GameController.instance.PushWindow(gameOver);
		}
	}

	public void setSecondChanceScreen() {
		onceShown = 1;
		GameObject secondChance = GameController.instance.SpawnUIWindowFromResources("Prefabs/secondChance");
		GameController.instance.PushWindow(secondChance);
	}

	/// <summary>
	/// true closes the top window and resumes with 2 health; false takes the same game over path as
	/// gameOverAnimation.
	/// </summary>
	public void secondChanceResult(bool result) {
		if (result) {
			Constants.isGamePlayMode = true;
			GameController.instance.OnCloseButtonPressed();
			resetGamePlayAfterSecondChance();
		} else {
			if (GameObject.Find("ClassicGameOver") == null) {
				GameObject gameOver=GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
				gameOver.AddComponent<ClassicGameOver>();
				GameController.instance.PushWindow(gameOver);
			}
		}
	}

	/// <summary>
	/// Keeps score and successCount but sets health to 2, so with a base of 10 the bar shows 20
	/// percent while the sprite returns to undamaged stage 0. Play does not restart here: the next
	/// touch on the character runs a new countdown, because the fatal hit set
	/// checkAnimationStarted. The blood background is hidden and faded back to opaque for its next
	/// use.
	/// </summary>
	void resetGamePlayAfterSecondChance() {
		
		showHighScoreAnimation=true;
		allowTouch = true;
		reward.SetActive(false);
		iTween.Stop(reward);
		allowMoveFingoo = false;
		characterHealth = 2;
		reducePercent = (characterHealth * 100) / Constants.characterHealth;
		reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent / 100f));
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character + "-" + 0);
		if (bloodBg != null) {
			bloodBg.SetActive(false);
			iTween.FadeTo(bloodBg, 1f, 0.1f);
		}
	}

	/// <summary>
	/// Chooses the sprite by health lost, base minus health: with a base of 10 and health 6 it
	/// loads stage 4. A missing sprite leaves the current one. The parameter hides the field of the
	/// same name.
	/// </summary>
	void changeDamageCharacter(int characterHealth) {
		Sprite sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character + "-" + (Constants.characterHealth - characterHealth));
		if (sprite != null)
		{
			spriteRendererCharacter.sprite = sprite;
			Constants.damageCharacter = spriteRendererCharacter.sprite;
		}
		sprite = null;
	}
	
	/// <summary>
	/// After 0.8 seconds it clears the base collider's physics material and pushes the halves apart
	/// again. After 0.5 seconds more it hides them, destroys the base, and disables the helmet
	/// sprite and HelmetProgressBar.
	/// </summary>
	IEnumerator deactivateHelmet() {
		yield return new WaitForSeconds(0.8f);
		baseObject.GetComponent<BoxCollider>().material = null;
		helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50f, 0f, 0f));
		helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50f, 0f, 0f));
		yield return new WaitForSeconds(0.5f);
		helmetLeftHalf.SetActive(false);
		helmetRightHalf.SetActive(false);
		Destroy(baseObject);
		transform.FindChild("03_character").GetChild (1).gameObject.SetActive(false);
		transform.FindChild("HelmetProgressBar").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Starts a new run from the base health with no power bonus, a full bar, the undamaged sprite
	/// and zeroed score and attempts.
	/// </summary>
	public void restartGamePlay() {
		showHighScoreAnimation = true;
		score = 0;
		successCount = 0;
		allowTouch = true;
		reward.SetActive(false);
		iTween.Stop(reward);
		allowMoveFingoo = false;
		reduceHealth.dimensions = originalHealthBar;
		characterHealth = Constants.characterHealth;
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + Constants.character + "-" + 0);
		txtAttempts.text = "0";
		txtScore.text = score.ToString();
		if (bloodBg != null) {
			bloodBg.SetActive(false);
			iTween.FadeTo(bloodBg, 1f, 0.1f);
		}
	}
	
	public void giveReward() {
		StartCoroutine("rewardGiven");
	}
	
	/// <summary>
	/// Coin pickups add 500, 2000 or 5000 to Constants.coins. Stars then burst at the pickup's
	/// position and fade over 0.3 seconds, and the coin total is refreshed.
	/// </summary>
	IEnumerator rewardGiven() {
		if (Constants.SOUND_STATUS == 0) 
			gameObject.transform.audio.PlayOneShot(audioGetCoins);
		yield return new WaitForSeconds(0.1f);
		if (coinsType == 1)
			Constants.coins += 500;
		else if (coinsType == 2)
			Constants.coins += 2000;
		else if (coinsType == 3) 
			Constants.coins += 5000;
		else if (coinsType == 4)
		{
			// A health pickup adds 2 and the damage sprite is reloaded; above the base the bar is
			// shown full and the sprite is the undamaged one.
			characterHealth +=2;
			// With a base of 10 and health 9, a pickup gives 11 and takes the else branch; health
			// itself is not capped.
			if(characterHealth <= Constants.characterHealth)
			{
				reducePercent = (characterHealth * 100) / Constants.characterHealth;
				reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent / 100f));
				changeDamageCharacter(characterHealth);
			}
			else{
				reduceHealth.dimensions = originalHealthBar;
				changeDamageCharacter(Constants.characterHealth);
			}
		}
		reward.SetActive(false);
		rewardStars.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
		rewardStars.transform.localScale = new Vector3(1f, 1f, rewardStars.transform.localScale.z);
		rewardStars.transform.position =  new Vector3(reward.transform.position.x,reward.transform.position.y, rewardStars.transform.position.z);
		rewardStars.SetActive(true);
		// Only coin pickups continue to the amount text; a health pickup ends with the star burst.
		if(coinsType!=4)
			iTween.ScaleBy(rewardStars, iTween.Hash("x", 2, "y", 2, "time", 0.25, "easeType", iTween.EaseType.linear, "OnComplete", "showAmountAnimation", "onCompleteTarget", gameObject));
		else
			iTween.ScaleBy(rewardStars, iTween.Hash("x", 2, "y", 2, "time", 0.25, "easeType", iTween.EaseType.linear));
		iTween.FadeTo(rewardStars, 0f, 0.3f);
		txtCoins.text = Constants.coins.ToString();
	}
	
	/// <summary>
	/// Gradients 0, 2 and 4 with texts 500+, 2000+ and 5000+ match coinsType 1 to 3. The text
	/// appears at the pickup's x and at a height scaled by the camera aspect multiplier. It grows
	/// to 1.5, then endRewardAmountAnimation shrinks it to 0.5 and deactivateText hides it.
	/// </summary>
	void showAmountAnimation() {
		rewardStars.SetActive(false);
		if(textRewardAnimation==null)
		{
			textRewardAnimation = transform.GetChild(10).gameObject;
			txtRewardAnimation = textRewardAnimation.GetComponent<tk2dTextMesh>();
		}
		if(coinsType ==1)
		{
			txtRewardAnimation.textureGradient = 0;
			txtRewardAnimation.text = "500+";
			txtRewardAnimation.Commit();
		}
		else if(coinsType ==2)
		{
			txtRewardAnimation.textureGradient = 2;
			txtRewardAnimation.text = "2000+";
			txtRewardAnimation.Commit();
		}
		else if(coinsType ==3)
		{
			txtRewardAnimation.textureGradient = 4;
			txtRewardAnimation.text = "5000+";
			txtRewardAnimation.Commit();
		}
		textRewardAnimation.transform.localPosition = new Vector3(reward.transform.localPosition.x , -2.07f*CameraAspectSetter.CurrentCameraAspectMultiplier , textRewardAnimation.transform.localPosition.z);
		textRewardAnimation.SetActive(true);
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 1.5, "y", 1.5, "time", 0.25, "easeType", iTween.EaseType.linear, "onComplete", "endRewardAmountAnimation", "oncompletetarget", gameObject));
	}
	
	void endRewardAmountAnimation() {
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 0.5, "y", 0.5, "time", 0.25, "easeType", iTween.EaseType.linear, "onComplete", "deactivateText", "oncompletetarget", gameObject));
	}
	
	void deactivateText() {
		textRewardAnimation.SetActive(false);
	}
}
