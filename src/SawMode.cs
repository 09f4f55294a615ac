/*
 * Runs a round in which the player holds a finger on a target while a saw blade drops, and must
 * lift it after the "Go" cue but before the blade lands. A touch on the finger collider starts a
 * chain of iTween completion callbacks and coroutines: startCountDown, endCountDown and
 * nextAnimation step through three, two and one, then goAnimation, bladeFallAnimation and
 * sawSparkAnimation decide between a cut and a success. The shared flags touchStarted, fingerDown
 * and allowTouch decide whether a lift or a slide ends the round, and countCountDown tracks the
 * countdown step. A success raises the score and the difficulty. A cut or an early lift leads to a
 * one-time second-chance screen or to the game over screen.
 */
using System;
using System.Collections;
using UnityEngine;

public class SawMode : MonoBehaviour
{
	private GameObject blade;

	private GameObject saw;

	private GameObject countDown;

	private GameObject redCircle;

	private GameObject sparkAnimation;

	private GameObject pauseButton;

	private GameObject sawBg;

	private GameObject instructions;

	private GameObject bloodbg;

	private TextMesh txtScore;

	private TextMesh txtBestScore;

	/// <summary>
	/// Stays true from the touch that starts a round until the finger leaves the target. If it is
	/// still true when the blade lands, the finger counts as cut.
	/// </summary>
	private bool fingerDown;

	/// <summary>
	/// True from the start of the countdown until goAnimation plays "Go". While it is true, lifting
	/// or sliding the finger ends the round as a game over.
	/// </summary>
	private bool touchStarted;

	/// <summary>
	/// Set on the first cut and not cleared anywhere in this class, so every later countdown and
	/// "Get Ready" uses the blood sprites.
	/// </summary>
	private bool fingerCut;

	/// <summary>
	/// Gates new taps on the target and on the pause button. It is cleared when a round starts and
	/// set again by startTouch, enableClick or resetGamePlay.
	/// </summary>
	private bool allowTouch = true;

	/// <summary>
	/// Total time for one countdown number. Half of it is spent shrinking the number and half
	/// growing and fading it.
	/// </summary>
	private float countDownTime = 0.5f;

	/// <summary>
	/// Random pause of 0 to 3 seconds between the "Go" sprite being set and the "Go" sound. The
	/// player must keep holding through it.
	/// </summary>
	private float playTime = 0.2f;

	/// <summary>
	/// Duration in seconds of the blade's fall, so a smaller value means a faster blade.
	/// </summary>
	private float bladeSpeed = 0.5f;

	private float originalBladePosition = 5.24f;

	/// <summary>
	/// Height the blade returns to after each drop. It starts at originalBladePosition and is
	/// lowered in sawSparkAnimation as successes mount.
	/// </summary>
	private float bladeYPosition = 5.24f;

	public Sprite spriteThree;

	public Sprite spriteTwo;

	public Sprite spriteOne;

	public Sprite spriteGo;

	public Sprite spriteGetReady;

	public Sprite spriteBloodThree;

	public Sprite spriteBloodTwo;

	public Sprite spriteBloodOne;

	public Sprite spriteBloodGo;

	public Sprite spriteBloodGetReady;

	public AudioClip audioThree;

	public AudioClip audioTwo;

	public AudioClip audioOne;

	public AudioClip audioGo;

	public AudioClip audioGetReady;

	public AudioClip audioSawStart;

	public AudioClip audioSawEnd;

	public AudioClip audioSawFall;

	public AudioClip audioSparkSound;

	public AudioClip audioFingerCut_1;

	public AudioClip audioFingerCut_2;

	public AudioClip audioPlayAgain;

	public Sprite sawBloodBg;

	public Sprite sawBlood;

	private SpriteRenderer spriteRendererCountdown;

	[HideInInspector]
	public int score;

	[HideInInspector]
	public int bestScore;

	[HideInInspector]
	public int successCount;

	[HideInInspector]
	public int gameOverFingerCut;

	/// <summary>
	/// Set to 1 when the second-chance screen is offered. Nothing in this class resets it, so the
	/// offer happens once per lifetime of this component.
	/// </summary>
	[HideInInspector]
	public int onceShown;

	private tk2dSprite top_Light_1;

	private tk2dSprite top_Light_2;

	private tk2dSprite top_Light_3;

	private tk2dSprite top_Light_4;

	private tk2dSprite top_Light_5;

	/// <summary>
	/// Countdown step. 0, 1 and 2 show three, two and one, and 3 shows "Go". startCountDown
	/// increments it after handling each step.
	/// </summary>
	private int countCountDown;

	/// <summary>
	/// Finger that went down on the last single-touch press. touchUp ignores any other finger.
	/// </summary>
	private int fingerId;

	/// <summary>
	/// Counts calls to restartGamePlay. Only the first call shows the instructions instead of the
	/// "Get Ready" slide.
	/// </summary>
	private int helpCounter;

	/// <summary>
	/// Set to 1 on a pause tap to block further pause taps until resetAllowTouch clears it.
	/// </summary>
	private int allowPauseButtonClick;

	private Ray ray;

	private RaycastHit hit;

	private GameObject unlockBanner;

	private void OnEnable()
	{
		// Touch and mouse events go to the same handlers, so press and release work alike on both.
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		Gesture.onTouchUpE += touchUp;
		Gesture.onMouse1UpE += touchUp;
		GameObject bannerAd = GameObject.Find("BannerAd");
		if (bannerAd != null)
		{
			// Moves the banner ad's z to -0.1 while this mode is active. OnDisable puts it back to
			// 8.9.
			bannerAd.transform.position = new Vector3(bannerAd.transform.position.x, bannerAd.transform.position.y, -0.1f);
		}
	}

	private void OnDisable()
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		Gesture.onTouchUpE -= touchUp;
		Gesture.onMouse1UpE -= touchUp;
		// Destroys a banner still sliding, so it does not outlive the mode.
		if (unlockBanner != null)
		{
			UnityEngine.Object.Destroy(unlockBanner);
		}
		GameObject bannerAd = GameObject.Find("BannerAd");
		if (bannerAd != null)
		{
			bannerAd.transform.position = new Vector3(bannerAd.transform.position.x, bannerAd.transform.position.y, 8.9f);
		}
	}

	private void Start()
	{
		// Sound plays only when SOUND_STATUS is 0. Every audio call in this class checks the same
		// value.
		if (Constants.SOUND_STATUS == 0)
		{
			GameObject.Find("SawMode").audio.Play();
		}
		// Children are fetched by index, so the hierarchy order is fixed. Reordering the children
		// under this object breaks these lookups.
		sawBg = base.transform.GetChild(0).gameObject;
		countDown = base.transform.GetChild(4).gameObject;
		spriteRendererCountdown = countDown.GetComponent<SpriteRenderer>();
		blade = base.transform.GetChild(5).gameObject;
		saw = base.transform.GetChild(5).GetChild(0).gameObject;
		redCircle = base.transform.GetChild(7).gameObject;
		sparkAnimation = base.transform.GetChild(8).gameObject;
		pauseButton = base.transform.GetChild(9).gameObject;
		bloodbg = base.transform.GetChild(12).gameObject;
		instructions = base.transform.GetChild(11).gameObject;
		// Starts endless ping-pong loops that animate the instruction hints while they are
		// visible.
		iTween.MoveBy(instructions.transform.GetChild(1).gameObject, iTween.Hash("x", -0.25f, "y", 0.25f, "time", 0.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(instructions.transform.GetChild(2).gameObject, iTween.Hash("z", 30, "time", 1f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
		txtScore = base.transform.GetChild(10).GetChild(1).gameObject.GetComponent<TextMesh>();
		txtBestScore = base.transform.GetChild(10).GetChild(3).gameObject.GetComponent<TextMesh>();
		// The best score is read from PlayerPrefs under "SawBestScore", the same key scoreUpdate
		// writes to.
		bestScore = PlayerPrefs.GetInt("SawBestScore", 0);
		txtBestScore.text = bestScore.ToString();
		top_Light_1 = base.transform.GetChild(3).GetChild(0).gameObject.GetComponent<tk2dSprite>();
		top_Light_2 = base.transform.GetChild(3).GetChild(1).gameObject.GetComponent<tk2dSprite>();
		top_Light_3 = base.transform.GetChild(3).GetChild(2).gameObject.GetComponent<tk2dSprite>();
		top_Light_4 = base.transform.GetChild(3).GetChild(3).gameObject.GetComponent<tk2dSprite>();
		top_Light_5 = base.transform.GetChild(3).GetChild(4).gameObject.GetComponent<tk2dSprite>();
		if (Constants.SOUND_STATUS == 0)
		{
			// After a 5 second delay, playingScreameSound replays the background object's clip
			// every 15 seconds until the coroutine stops.
			StartCoroutine("playScreameSound");
		}
	}

	private IEnumerator playScreameSound()
	{
		yield return new WaitForSeconds(5f);
		StartCoroutine("playingScreameSound");
	}

	private IEnumerator playingScreameSound()
	{
		GameObject sawBackground = base.transform.GetChild(0).gameObject;
		while (true)
		{
			yield return new WaitForSeconds(15f);
			sawBackground.audio.Play();
		}
	}

	private void Update()
	{
		// Only a single touch is tracked. With zero or two or more touches, the finger-slide check
		// is skipped.
		if (Input.touchCount != 1)
		{
			return;
		}
		Touch touch = Input.touches[0];
		if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended)
		{
			ray = Camera.main.ScreenPointToRay(touch.position);
			// A moved or ended touch whose ray hits any collider other than the finger target
			// counts as leaving the target. It ends the round only while the countdown is still
			// running.
			if (Physics.Raycast(ray, out hit, 20f) && !hit.transform.name.Contains("06_FingerPlaceCollision"))
			{
				fingerDown = false;
				if (touchStarted)
				{
					gameOver(true);
				}
			}
		}
	}

	private void touchUp(Vector2 pos)
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		// Compares against the finger recorded in onTouchDownE, so a release by a different finger
		// is ignored.
		if (fingerId != Input.GetTouch(0).fingerId)
		{
			return;
		}
		ray = Camera.main.ScreenPointToRay(pos);
		// Releasing over the target before "Go" (touchStarted still true) is a game over.
		// Releasing after "Go" just clears fingerDown, which is what lets sawSparkAnimation count
		// the drop as a success.
		if (Physics.Raycast(ray, out hit, 20f) && hit.transform.name.Equals("06_FingerPlaceCollision"))
		{
			if (touchStarted)
			{
				if (Constants.SOUND_STATUS == 0)
				{
					base.transform.audio.PlayOneShot(audioPlayAgain);
				}
				gameOver(true);
				if (Constants.SOUND_STATUS == 0)
				{
					saw.transform.audio.Stop();
				}
			}
			redCircle.SetActive(false);
			fingerDown = false;
		}
	}

	public void restartGamePlay()
	{
		resetScoreToZero();
		// The blade goes back to its starting height, undoing any lowering from the previous run.
		bladeYPosition = originalBladePosition;
		blade.transform.position = new Vector3(blade.transform.position.x, originalBladePosition, blade.transform.position.z);
		helpCounter++;
		// helpCounter is 1 on the first call, so the instructions show once. Later calls run the
		// "Get Ready" slide, which re-enables touch through startTouch.
		if (helpCounter < 2)
		{
			instructions.SetActive(true);
			allowTouch = true;
		}
		else
		{
			allowTouch = false;
			getReadyAnimation();
		}
		if (bloodbg != null)
		{
			bloodbg.SetActive(false);
			iTween.FadeTo(bloodbg, 1f, 0.5f);
			// Alpha is forced back to 1 after any fade, so the next cut shows the blood at full
			// strength.
			bloodbg.transform.renderer.material.color = new Color(bloodbg.transform.renderer.material.color.r, bloodbg.transform.renderer.material.color.g, bloodbg.transform.renderer.material.color.b, 1f);
		}
	}

	private void onTouchDownE(Vector2 pos)
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		// Recorded before the raycast, so touchUp can match the release to this press even when
		// the press hits nothing.
		fingerId = Input.GetTouch(0).fingerId;
		ray = Camera.main.ScreenPointToRay(pos);
		if (Physics.Raycast(ray, out hit, 20f))
		{
			if (instructions != null && instructions.activeSelf && !Constants.isGamePaused)
			{
				instructions.SetActive(false);
			}
			// Starting a round needs allowTouch. Clearing it here stops a second tap from starting
			// another countdown on top of this one.
			if (hit.transform.name.Equals("06_FingerPlaceCollision") && allowTouch)
			{
				allowTouch = false;
				pauseButton.SetActive(false);
				pauseButton.collider.enabled = false;
				// Spins the saw a full turn every 0.2 seconds in a loop until iTween.Stop(saw) is
				// called.
				iTween.RotateAdd(saw, iTween.Hash("z", 360, "EaseType", "linear", "loopType", "loop", "time", 0.2f));
				if (Constants.SOUND_STATUS == 0)
				{
					saw.transform.audio.Play();
				}
				playTime = UnityEngine.Random.Range(0f, 3f);
				// Picks the blade's fall time now from the current successCount, so a round's
				// difficulty is fixed when it starts.
				bladeSpeed = getBladeSpeed();
				// Stops any countdown tween still running and resets the step to 0, so the new
				// countdown starts at three.
				iTween.Stop(countDown);
				countCountDown = 0;
				touchStarted = true;
				redCircle.SetActive(true);
				fingerDown = true;
				startCountDown();
			}
			else if (hit.transform.name.Equals("09_pauseButton") && allowTouch && allowPauseButtonClick == 0)
			{
				allowTouch = false;
				allowPauseButtonClick = 1;
				StartCoroutine("enableClick");
				if (Constants.SOUND_STATUS == 0)
				{
					GameController.instance.OnBtnClickSound();
				}
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject, 0.3f);
				Invoke("showPauseDialog", 0.5f);
			}
			else if (hit.transform.name.Contains("BannerAd") && allowTouch)
			{
				Constants.onButtonClick(hit);
			}
		}
		else if (instructions != null && instructions.activeSelf && !Constants.isGamePaused)
		{
			instructions.SetActive(false);
		}
	}

	private IEnumerator enableClick()
	{
		yield return new WaitForSeconds(0.5f);
		allowTouch = true;
	}

	private float getBladeSpeed()
	{
		// Fall time shrinks as successes grow. 0 to 2 successes give 0.2 to 0.25 seconds, 3 to 4
		// give 0.15 to 0.2, 5 to 7 give 0.12 to 0.15, and 8 or more give 0.03 to 0.08.
		if (successCount < 3)
		{
			return UnityEngine.Random.Range(0.2f, 0.25f);
		}
		if (successCount < 5)
		{
			return UnityEngine.Random.Range(0.15f, 0.2f);
		}
		if (successCount < 8)
		{
			return UnityEngine.Random.Range(0.12f, 0.15f);
		}
		return UnityEngine.Random.Range(0.03f, 0.08f);
	}

	public void secondChanceResult(bool result)
	{
		// On true, play resumes with the score kept. On false, the game over screen is pushed
		// unless one already exists.
		if (result)
		{
			Constants.isGamePlayMode = true;
			GameController.instance.OnCloseButtonPressed();
			resetGamePlayAfterSecondChance();
			return;
		}
		if (GameObject.Find("ClassicGameOver") == null)
		{
			GameController.isbackButtonAvailable = true;
			GameObject gameOverScreen = GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
			gameOverScreen.AddComponent<ClassicGameOver>();
			GameController.instance.PushWindow(gameOverScreen);
		}
	}

	public void resetGamePlayAfterSecondChance()
	{
		if (bloodbg != null)
		{
			bloodbg.SetActive(false);
			// The blood layer is hidden and set to opaque white, so the next cut shows it fresh.
			bloodbg.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
		}
		allowTouch = false;
		getReadyAnimation();
	}

	private void gameOver(bool playAudio)
	{
		GameController.isbackButtonAvailable = true;
		// The second-chance offer needs a score above SawVideoScore, no earlier offer, and a
		// Vungle ad that is both available and cached. Otherwise the game over screen is shown
		// straight away.
		if (score > Constants.SawVideoScore && onceShown == 0 && Vungle.isAdvertAvailable() && Constants.isVungleAdCached)
		{
			onceShown = 1;
			touchStarted = false;
			iTween.Stop(countDown);
			countCountDown = 0;
			countDown.SetActive(false);
			redCircle.SetActive(false);
			pauseButton.SetActive(true);
			// Stopping these coroutines by name halts the countdown chain and any score count-up
			// in progress. Without this, a pending nextAnimation would restart the countdown.
			StopCoroutine("goAnimation");
			StopCoroutine("checkStartCountDown");
			StopCoroutine("nextAnimation");
			StopCoroutine("scoreUpdate");
			iTween.Stop(saw);
			if (Constants.SOUND_STATUS == 0 && playAudio)
			{
				base.transform.audio.PlayOneShot(audioPlayAgain);
			}
			Invoke("setSecondChanceScreen", 0.5f);
		}
		else
		{
			touchStarted = false;
			iTween.Stop(countDown);
			countCountDown = 0;
			countDown.SetActive(false);
			redCircle.SetActive(false);
			pauseButton.SetActive(true);
			StopCoroutine("goAnimation");
			StopCoroutine("checkStartCountDown");
			StopCoroutine("nextAnimation");
			StopCoroutine("scoreUpdate");
			iTween.Stop(saw);
			if (Constants.SOUND_STATUS == 0 && playAudio)
			{
				base.transform.audio.PlayOneShot(audioPlayAgain);
			}
			// The lookup by name prevents pushing a second game over screen when another path has
			// already spawned one.
			if (GameObject.Find("ClassicGameOver") == null)
			{
				GameObject gameOverScreen = GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
				gameOverScreen.AddComponent<ClassicGameOver>();
				GameController.instance.PushWindow(gameOverScreen);
			}
		}
		// The saw sound is stopped even when sound is off.
		saw.transform.audio.Stop();
	}

	private void showPauseDialog()
	{
		GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/PauseDialog/PauseScreen"));
	}

	public void resetAllowTouch()
	{
		// Called from outside this class to allow the pause button to be tapped again.
		allowPauseButtonClick = 0;
	}

	private void startCountDown()
	{
		countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
		countDown.SetActive(true);
		// Only the first step of a running count blocks popup clicks and the back button (a step
		// left over from a game over does not). startTouch re-enables the back button.
		if (countCountDown == 0 && touchStarted)
		{
			GameController.instance.DisableTouchForDelay(1f, true);
			GameController.isbackButtonAvailable = false;
		}
		if (countCountDown == 0 && touchStarted)
		{
			if (fingerCut)
			{
				spriteRendererCountdown.sprite = spriteBloodThree;
			}
			else
			{
				spriteRendererCountdown.sprite = spriteThree;
			}
			if (Constants.SOUND_STATUS == 0)
			{
				base.transform.gameObject.audio.PlayOneShot(audioThree);
			}
			countDown.transform.localPosition = new Vector3(0f, 0.79f * CameraAspectSetter.CurrentCameraAspectMultiplier, countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(3.36f, 3.06f, countDown.transform.localScale.z);
			// Each of the first three steps shrinks the number to 0.9 in countDownTime / 2, which
			// is 0.25 seconds. The endCountDown callback then continues the chain.
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.9f, "y", 0.9f, "time", countDownTime / 2f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", base.gameObject));
		}
		else if (countCountDown == 1 && touchStarted)
		{
			if (fingerCut)
			{
				spriteRendererCountdown.sprite = spriteBloodTwo;
			}
			else
			{
				spriteRendererCountdown.sprite = spriteTwo;
			}
			if (Constants.SOUND_STATUS == 0)
			{
				base.transform.gameObject.audio.PlayOneShot(audioTwo);
			}
			countDown.transform.localPosition = new Vector3(0f, 0.79f * CameraAspectSetter.CurrentCameraAspectMultiplier, countDown.transform.localPosition.z);
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.9f, "y", 0.9f, "time", countDownTime / 2f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", base.gameObject));
		}
		else if (countCountDown == 2 && touchStarted)
		{
			if (fingerCut)
			{
				spriteRendererCountdown.sprite = spriteBloodOne;
			}
			else
			{
				spriteRendererCountdown.sprite = spriteOne;
			}
			if (Constants.SOUND_STATUS == 0)
			{
				base.transform.gameObject.audio.PlayOneShot(audioOne);
			}
			countDown.transform.localPosition = new Vector3(0f, 0.79f * CameraAspectSetter.CurrentCameraAspectMultiplier, countDown.transform.localPosition.z);
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.9f, "y", 0.9f, "time", countDownTime / 2f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", base.gameObject));
		}
		else if (countCountDown == 3 && touchStarted)
		{
			countDown.SetActive(false);
			if (fingerCut)
			{
				spriteRendererCountdown.sprite = spriteBloodGo;
			}
			else
			{
				spriteRendererCountdown.sprite = spriteGo;
			}
			StartCoroutine("goAnimation");
		}
		// Incremented on every call, even when touchStarted is false and no branch runs. A new
		// round resets it to 0.
		countCountDown++;
	}

	private void endCountDown()
	{
		// The growth and the fade each take 0.25 seconds. nextAnimation then runs as the iTween
		// completion callback.
		iTween.ScaleTo(countDown, iTween.Hash("x", 3.36f, "y", 3.06f, "time", countDownTime / 2f, "easeType", iTween.EaseType.linear, "onComplete", "nextAnimation", "oncompletetarget", base.gameObject));
		iTween.FadeTo(countDown, 0f, countDownTime / 2f);
	}

	private IEnumerator nextAnimation()
	{
		// countCountDown is already 3 after step two. The move to "Go" waits 0.01 seconds, while
		// the gaps between numbers wait 0.3 seconds. One number therefore takes 0.25 + 0.25 + 0.3
		// = 0.8 seconds.
		if (countCountDown == 3)
		{
			yield return new WaitForSeconds(0.01f);
		}
		else
		{
			yield return new WaitForSeconds(0.3f);
		}
		startCountDown();
	}

	private IEnumerator goAnimation()
	{
		iTween.FadeTo(countDown, 1f, 0.01f);
		countDown.transform.localScale = new Vector3(2.36f, 2.06f, countDown.transform.localScale.z);
		// From here the player may lift without a game over once touchStarted is cleared. Lifting
		// during this wait still ends the round, because touchStarted is only cleared after it.
		yield return new WaitForSeconds(playTime);
		if (Constants.SOUND_STATUS == 0)
		{
			base.transform.gameObject.audio.PlayOneShot(audioGo);
		}
		touchStarted = false;
		countDown.SetActive(true);
		iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", 0.15f, "easeType", iTween.EaseType.linear, "onComplete", "bladeFallAnimation", "oncompletetarget", base.gameObject));
	}

	private void bladeFallAnimation()
	{
		// Every drop counts as an attempt for mode entry 1. A success also raises success_attempt
		// in sawSparkAnimation.
		Gamedata_Manager.mlist_modeDetails[1].total_attempt++;
		countDown.SetActive(false);
		// The blade falls to y -2.48 in bladeSpeed seconds, then sawSparkAnimation checks whether
		// the finger is still down.
		iTween.MoveTo(blade, iTween.Hash("y", -2.48f, "time", bladeSpeed, "easeType", iTween.EaseType.linear, "onComplete", "sawSparkAnimation", "oncompletetarget", base.gameObject));
	}

	private IEnumerator sawSparkAnimation()
	{
		redCircle.SetActive(false);
		// fingerDown still true means the finger stayed on the target through the fall, so it
		// counts as a cut.
		if (fingerDown)
		{
			if (Constants.SOUND_STATUS == 0)
			{
				base.transform.audio.PlayOneShot(audioFingerCut_1);
				base.transform.audio.PlayOneShot(audioFingerCut_2);
			}
			Constants.vibrate();
			gameOverFingerCut = 1;
			allowTouch = false;
			fingerCut = true;
			// showBlood handles what follows a cut: either the second-chance screen or the game
			// over screen.
			StartCoroutine("showBlood");
			sawBg.GetComponent<SpriteRenderer>().sprite = sawBloodBg;
			saw.GetComponent<SpriteRenderer>().sprite = sawBlood;
		}
		else
		{
			Gamedata_Manager.mlist_modeDetails[1].success_attempt++;
			if (Constants.SOUND_STATUS == 0)
			{
				base.transform.gameObject.audio.PlayOneShot(audioSparkSound);
			}
			StartCoroutine("lightsOnAnimation");
			sparkAnimation.SetActive(true);
			tk2dSpriteAnimator animator = sparkAnimation.GetComponent<tk2dSpriteAnimator>();
			animator.Play();
			// The spark plays for 1 second and stays visible 0.2 seconds more. So the blade only
			// starts back up 1.2 seconds after landing on a success, but at once after a cut.
			yield return new WaitForSeconds(1f);
			animator.Stop();
			yield return new WaitForSeconds(0.2f);
			sparkAnimation.SetActive(false);
			getReadyAnimation();
			successCount++;
			// Every second success lowers the return height by 0.2 while it is at least 1.75. From
			// 5.24, the 17th lowering gives about 1.84, the 18th gives about 1.64, and then it
			// stops.
			if (successCount % 2 == 0 && successCount != 0 && bladeYPosition >= 1.75f)
			{
				bladeYPosition -= 0.2f;
			}
			// The score count-up runs as its own coroutine, so gameOver can stop it by name.
			StartCoroutine("scoreUpdate");
			if (successCount == 5)
			{
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID", true);
			}
		}
		bladeReverseAnimation();
	}

	private IEnumerator lightsOnAnimation()
	{
		// All five ids are looked up through top_Light_1. The lights turn off again after 1.4
		// seconds.
		top_Light_1.spriteId = top_Light_1.GetSpriteIdByName("lights-on");
		top_Light_2.spriteId = top_Light_1.GetSpriteIdByName("lights-on");
		top_Light_3.spriteId = top_Light_1.GetSpriteIdByName("lights-on");
		top_Light_4.spriteId = top_Light_1.GetSpriteIdByName("lights-on");
		top_Light_5.spriteId = top_Light_1.GetSpriteIdByName("lights-on");
		yield return new WaitForSeconds(1.4f);
		top_Light_1.spriteId = top_Light_1.GetSpriteIdByName("lights-off");
		top_Light_2.spriteId = top_Light_1.GetSpriteIdByName("lights-off");
		top_Light_3.spriteId = top_Light_1.GetSpriteIdByName("lights-off");
		top_Light_4.spriteId = top_Light_1.GetSpriteIdByName("lights-off");
		top_Light_5.spriteId = top_Light_1.GetSpriteIdByName("lights-off");
	}

	private IEnumerator showBlood()
	{
		// Uses the same second-chance conditions as gameOver. Marking onceShown here keeps
		// gameOver from offering it again.
		if (score > Constants.SawVideoScore && onceShown == 0 && Vungle.isAdvertAvailable() && Constants.isVungleAdCached)
		{
			onceShown = 1;
			gameOverFingerCut = 1;
			bloodbg.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			setSecondChanceScreen();
			yield break;
		}
		bloodbg.SetActive(true);
		// The blood layer stays on screen for 1 second before the game over screen is pushed.
		yield return new WaitForSeconds(1f);
		GameController.isbackButtonAvailable = true;
		if (GameObject.Find("ClassicGameOver") == null)
		{
			GameObject gameOverScreen = GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/ClassicGameOver");
			gameOverScreen.AddComponent<ClassicGameOver>();
			GameController.instance.PushWindow(gameOverScreen);
		}
	}

	public void setSecondChanceScreen()
	{
		GameObject obj = GameController.instance.SpawnUIWindowFromResources("Prefabs/secondChance");
		GameController.instance.PushWindow(obj);
	}

	private IEnumerator scoreUpdate()
	{
		// The gain comes from Constants.calculateScore applied to this round's blade fall time.
		int totalScore = score + Constants.calculateScore(bladeSpeed);
		int incrementalValue = System.Math.Max(totalScore / 30, 1);
		// The step i grows by incrementalValue each pass, so the added amounts run 0, n, 2n and so
		// on. With a gain of 300 on a score of 0, n is 10 and the shown score goes 0, 10, 30, 60
		// and so on until it passes 300, and then it is clamped below. n is at least 1, so a
		// totalScore under 30 still ends the loop.
		for (int i = 0; score < totalScore; i += incrementalValue)
		{
			score += i;
			txtScore.text = score.ToString();
			yield return new WaitForSeconds(0.1f);
		}
		score = totalScore;
		txtScore.text = score.ToString();
		// The best score is compared against the stored value rather than the field and saved at
		// once when beaten.
		if (PlayerPrefs.GetInt("SawBestScore", 0) < score)
		{
			bestScore = score;
			txtBestScore.text = score.ToString();
			PlayerPrefs.SetInt("SawBestScore", bestScore);
		}
		// Unlocks mode entry 2 only while its status is 0 or below, so a mode already unlocked
		// does not bring the banner back.
		if (score >= Constants.unlockWrecklessModeScore && Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[2].status <= 0)
		{
			unlockMode();
		}
	}

	private void unlockMode()
	{
		unlockBanner = GameController.instance.SpawnUIWindowFromResources("Prefabs/Unlock/UnlockBanner");
		TextMesh textMesh = unlockBanner.transform.FindChild("02_Text").gameObject.GetComponent<TextMesh>();
		textMesh.text = "Unlocked Fun Mode";
		// The banner slides to y 4.41 scaled by the camera aspect over 1 second.
		// completeUnlockAnimation then moves it on and destroyBanner removes it.
		iTween.MoveTo(unlockBanner, iTween.Hash("y", 4.41f * CameraAspectSetter.CurrentCameraAspectMultiplier, "time", 1f, "easeType", iTween.EaseType.linear, "onComplete", "completeUnlockAnimation", "onCompleteTarget", base.gameObject));
		GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_other_mode("Score");
		GameController.logFlurryEvent("Game_Play_Modes", "3_Unlock_Other_Modes", string.Empty + Constants.unlockWrecklessModeScore + "+Score");
	}

	private void completeUnlockAnimation()
	{
		iTween.MoveTo(unlockBanner, iTween.Hash("y", 6.02 * CameraAspectSetter.CurrentCameraAspectMultiplier, "time", 0.5f, "delay", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "destroyBanner", "onCompleteTarget", base.gameObject));
	}

	private void destroyBanner()
	{
		UnityEngine.Object.Destroy(unlockBanner);
	}

	public void checkFingerExit()
	{
		// Public entry that ends the round if it is called during the countdown. After "Go" it
		// does nothing.
		if (touchStarted)
		{
			gameOver(true);
		}
	}

	private void resetScoreToZero()
	{
		// successCount is reset as well, so blade speed goes back to its slowest range.
		successCount = 0;
		score = 0;
		txtScore.text = "0";
	}

	private void getReadyAnimation()
	{
		if (fingerCut)
		{
			spriteRendererCountdown.sprite = spriteBloodGetReady;
		}
		else
		{
			spriteRendererCountdown.sprite = spriteGetReady;
		}
		// startTouch restores touch and the back button after 0.75 seconds. That matches the 0.25
		// second slide-in, the 0.25 second wait and the 0.25 second slide-out.
		StartCoroutine("startTouch");
		spriteRendererCountdown.transform.renderer.material.color = new Color(spriteRendererCountdown.transform.renderer.material.color.r, spriteRendererCountdown.transform.renderer.material.color.g, spriteRendererCountdown.transform.renderer.material.color.b, 1f);
		countDown.transform.localScale = new Vector3(1f, 1f, countDown.transform.localScale.z);
		countDown.SetActive(true);
		countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		// The sign slides from x 7 to 0, and getReadyEndAnimation later slides it on to -7.
		// ignoreTimeScale keeps the slide moving even if the time scale is changed.
		iTween.MoveBy(countDown, iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", base.gameObject, "ignoreTimeScale", true));
		if (Constants.SOUND_STATUS == 0)
		{
			base.transform.gameObject.audio.PlayOneShot(audioGetReady);
		}
	}

	private IEnumerator getReadyEndAnimation()
	{
		yield return new WaitForSeconds(0.25f);
		iTween.MoveBy(countDown, iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "resetGamePlay", "oncompletetarget", base.gameObject, "ignoreTimeScale", true));
	}

	private IEnumerator startTouch()
	{
		yield return new WaitForSeconds(0.75f);
		allowTouch = true;
		GameController.isbackButtonAvailable = true;
	}

	private void resetGamePlay()
	{
		// Runs when the "Get Ready" slide ends. It brings back the pause button and its collider,
		// and puts the countdown sprite back at x 0.
		allowTouch = true;
		pauseButton.SetActive(true);
		pauseButton.collider.enabled = true;
		countDown.SetActive(false);
		countDown.transform.localPosition = new Vector3(0f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		countDown.transform.localScale = new Vector3(1.36f, countDown.transform.localScale.y, countDown.transform.localScale.z);
		iTween.Stop(saw);
		iTween.RotateBy(saw, iTween.Hash("z", 30, "EaseType", "linear", "time", 1f));
		iTween.Stop(saw);
	}

	private void bladeReverseAnimation()
	{
		// The blade rises to the possibly lowered bladeYPosition over 0.5 seconds. The looping
		// spin is stopped and replaced by a single 30 degree turn.
		iTween.MoveTo(blade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.Stop(saw);
		iTween.RotateBy(saw, iTween.Hash("z", 30, "EaseType", "linear", "time", 1f));
		if (Constants.SOUND_STATUS == 0)
		{
			base.transform.gameObject.audio.PlayOneShot(audioSawEnd);
			saw.transform.audio.Stop();
		}
	}

	private void OnApplicationPause(bool pause)
	{
		// Leaving the app during the countdown ends the round. Otherwise only a visible countdown
		// or "Get Ready" sign is hidden.
		if (pause && touchStarted)
		{
			gameOver(true);
		}
		else if (countDown != null && countDown.activeSelf)
		{
			countDown.SetActive(false);
		}
		if (unlockBanner != null)
		{
			UnityEngine.Object.Destroy(unlockBanner);
		}
	}
}
