/*
 * Runs the popup that unlocks the second game mode by Google sign-in, by a video ad, or by a
 * 24-hour timer. Taps are raycast from the UI camera and dispatched by the name of the hit object,
 * and clickBlocked keeps a second tap out while set. Sign-in is started here, and
 * googleplaygameservices reports the result by calling authentication_Succeded or
 * authentication_FailedEvent. The video path closes the popup through videoViewed or on resume.
 * The timer path stores an unlock time in PlayerPrefs, which checkTimerStart compares on later
 * openings.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class s_UnlockSawMode : MonoBehaviour {
	private int clickBlocked=0;
	bool isVideoAvailable = false;
	Transform localtransform;
	private bool isApplicationPaused=false;
	private bool isAdEndedEventCalled=false;
	/// <summary>
	/// Marks that an ad was started from this popup; destroyPopupOnResume acts only then.
	/// </summary>
	private bool isVideoClick=false;

	private void OnEnable () {
		localtransform=transform;
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		Vungle.onAdViewedEvent += videoViewed;
	}

	/// <summary>
	/// An already unlocked mode shows the unlocked panel instead of the choices.
	/// </summary>
	private void Start () {
		if (Gamedata_Manager.mlist_modeDetails!=null) {
			if (Gamedata_Manager.mlist_modeDetails[1].status >= 1) {
				UnlockSawMode();
			}
		}
		tk2dTextMesh txt = localtransform.FindChild ("G+Container").FindChild("txt_msg_2").GetComponent<tk2dTextMesh>();
		txt.text = Constants.unlockSawModeScore + "+"; txt.Commit();
		settingVideoButtonText ();
	}

	/// <summary>
	/// Offers the video only when online, with an ad available and cached. Otherwise it shows the
	/// 24-hour offer and, if that timer is running, its state.
	/// </summary>
	void settingVideoButtonText () {
		
		GameObject go = localtransform.FindChild("G+Container").FindChild("btn_pay").FindChild("btn_pay_text").gameObject;
		go.transform.localPosition = new Vector3(go.transform.localPosition.x,0f,go.transform.localPosition.z);
		TextMesh tx = go.GetComponent<TextMesh>();
		if (GameController.instance.isInternetAvailable() && Vungle.isAdvertAvailable() && Constants.isVungleAdCached) {
			isVideoAvailable = true;
			tx.text = "Watch A Video To Unlock Now";
		}
		else {
			tx.lineSpacing = 1f;
			isVideoAvailable = false;
			tx.text = "Click Here To Unlock\nFor Free In 24 Hrs";
			checkTimerStart(tx);
		}
	}

	/// <summary>
	/// TimeStamp holds the unlock time in seconds, so diffTime is the time left. For example, 5,400
	/// s left gives 1 h 30 min, shown as Unlocks in 1 hrs 30 mins. 30 s left gives 0 h 0 min and
	/// unlocks the mode, and a past unlock time gives a negative span, which also unlocks.
	/// </summary>
	void checkTimerStart (TextMesh txt) {
		if (PlayerPrefs.GetInt("24HoursMode",0) == 1) {
			double tsnw = Constants.GetCurrentTimeStamp();
			double tsOld = double.Parse(PlayerPrefs.GetString("TimeStamp","0"));
			double diffTime = tsOld - tsnw;
			TimeSpan t = TimeSpan.FromSeconds(diffTime);
			if (t.Hours <= 0 && t.Minutes <= 0) {
				if (Gamedata_Manager.mlist_modeDetails!=null) {
					if (Gamedata_Manager.mlist_modeDetails[1].status < 1) {
						GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_sawMode("Score");
						GameObject.Find("mode_selection_classic").transform.FindChild("btn_saw").FindChild("btn_lock").gameObject.SetActive(false);
					}
				}
				// btn_pay checks for this exact text, and on it closes the popup instead of
				// starting another unlock.
				txt.text = "Mode Unlocked";
			}
			else {
				txt.text = "Unlocks in " + t.Hours +" hrs " + t.Minutes +" mins ";
			}
		}
	}

	public void authentication_Succeded () {
		GameController.logFlurryEvent("Game_Play_Modes","2_Saw_Mode", "G+ Login");
		UnlockSawMode();
	}

	public void authentication_FailedEvent () {
		clickBlocked=0;
	}

	private void OnDisable () {
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		Vungle.onAdViewedEvent -= videoViewed;
	}

	public void UnlockSawMode () {
		clickBlocked=0;
		PlayerPrefs.SetInt("mode_saw_unlocked",1);
		transform.FindChild("G+Container").gameObject.SetActive(false);
		transform.FindChild("saw_unlocked").gameObject.SetActive(true);
	}

	/// <summary>
	/// Casts a ray up to 20 units from the UI camera. btn_g+, btn_close and btn_ok clear
	/// clickBlocked again after 2 s. btn_pay does not, so after it clickBlocked stays set until
	/// UnlockSawMode or authentication_FailedEvent clears it.
	/// </summary>
	void onTouchDownE (Vector2 pos) {
		// Ray
		Ray ray=GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit hitInfo;
		if (Physics.Raycast(ray, out hitInfo,20)) {
			// clickBlocked stays at 1 after a tap until Enable_Click runs or a sign-in fails, which
			// blocks double taps.
			if (hitInfo.transform.name == "btn_g+" && clickBlocked == 0) {
				if (Constants.SOUND_STATUS == 0) {
					GameController.instance.OnBtnClickSound();
				}
				clickBlocked=1;
				Invoke("Enable_Click",2f);
				GameController.instance.AddButtonTouchEffect(hitInfo.transform.gameObject,0.5f);
				GameController.instance.DisableTouchForDelay(1.5f, true);
				if (GameController.instance.isInternetAvailable ()) {
					// Tells the sign-in handlers that this popup started the request, so a success
					// logs the unlock event.
					googleplaygameservices.googleBtn_pressed=1;
					GameController.increase_count=0;
					PlayGameServices.authenticate();
				}
				else {
					GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
				}
			}
			else if(hitInfo.transform.name == "btn_close" && clickBlocked == 0) {
				// close pop up
				if (Constants.SOUND_STATUS == 0) {
					GameController.instance.OnBtnClickSound();
				}
				clickBlocked=1;
				Invoke("Enable_Click",2f);
				GameController.instance.AddButtonTouchEffect(hitInfo.transform.gameObject,0.5f);
				GameController.instance.DisableTouchForDelay(1.5f, true);
				StartCoroutine(closePopup(0));
			}
			else if (hitInfo.transform.name == "btn_ok" && clickBlocked == 0) {
				// Done
				if (Constants.SOUND_STATUS == 0) {
					GameController.instance.OnBtnClickSound();
				}
				clickBlocked=1;
				Invoke("Enable_Click",2f);
				GameController.instance.AddButtonTouchEffect(hitInfo.transform.gameObject,0.5f);
				GameController.instance.DisableTouchForDelay(1.5f, true);
				StartCoroutine(closePopup(1));
				showLog("btn_ok");
			}
			else if (hitInfo.transform.name == "btn_pay" && clickBlocked == 0) {
				// seeing 24Hrs Mode okay and Started.
				if (Constants.SOUND_STATUS == 0) {
					GameController.instance.OnBtnClickSound();
				}
				clickBlocked=1;
				GameController.instance.AddButtonTouchEffect(hitInfo.transform.gameObject,0.5f);
				GameController.instance.DisableTouchForDelay(1.5f, true);
				if (hitInfo.transform.FindChild("btn_pay_text").gameObject.GetComponent<TextMesh>().text.Equals("Mode Unlocked")) {
					Destroy(GameController.instance.PopWindow());
				}
				else {
					StartCoroutine(OnPayClick());
				}
			}
		}
	}

	/// <summary>
	/// On the video path, it plays the ad and starts startTimer, which goes back after 2 s unless
	/// the app was paused in the meantime. On the timer path, the first use stores now plus
	/// ModeUnlockInterval, replaces this popup with another window and sets a notification for 1440
	/// minutes. A timer already running shows a different window.
	/// </summary>
	IEnumerator OnPayClick () {
		if (isVideoAvailable) {
			GameController.increase_count=0;
			// Only a pause from here on counts for startTimer.
			isApplicationPaused=false;
			Vungle.displayAdvert (false);
			isVideoClick=true;
			Constants.setVideoTimeStamp();
			StartCoroutine ("startTimer");
		} 
		else {
			if (PlayerPrefs.GetInt("24HoursMode",0) == 0) {
				PlayerPrefs.SetInt("24HoursMode",1);
				PlayerPrefs.SetString("TimeStamp",(Constants.GetCurrentTimeStamp()+Constants.ModeUnlockInterval).ToString());
				Destroy(GameController.instance.PopWindow());
				GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/Unlock/Unlock24HoursMoreApps"));
				LocalNotificationPlugin.setNotification(1440,"Mode Unlocked","Saw Mode Unlocked! Have Fun With Addictive Gameplay!","tag","0","0"); // 1440 in Min
			}
			else {
				Destroy(GameController.instance.PopWindow());
				GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/Unlock/Unlock24HoursOtherMode"));
			}
		}
		yield return new WaitForSeconds (0.5f);
	}

	IEnumerator startTimer () {
		yield return new WaitForSeconds (2f);
		if (!isApplicationPaused) {
			GameController.instance.OnBackButtonPressed();
		}
	}

	/// <summary>
	/// On resume, destroyPopupOnResume closes the popup half a second later.
	/// </summary>
	void OnApplicationPause (bool pause) {
		if (pause) {
			isApplicationPaused = true;
		}
		else {
			Invoke("destroyPopupOnResume",0.5f);
		}
	}

	void destroyPopupOnResume () {
		// Closes the popup on return from a video started here, unless videoViewed already closed
		// it, so it is not popped twice.
		if (isVideoClick && !isAdEndedEventCalled) {
			Destroy(GameController.instance.PopWindow());
		}
	}

	/// <summary>
	/// After 1 s, closes this popup. With startMode 1, it goes back once more and starts level 2.
	/// </summary>
	IEnumerator closePopup (int startMode) {
		yield return new WaitForSeconds (1f);
		GameController.instance.OnBackButtonPressed();
		if (startMode == 1) {
			GameController.instance.OnBackButtonPressed(); // the picker too, so startLevel closes the main screen
			Levelmanager.startLevel(2);
		}
	}

	void showLog (string message) {
	}

	void Enable_Click () {
		clickBlocked=0;
	}

	/// <summary>
	/// Counts the ad as watched only past 80% of its length: 25 s of a 30 s ad passes because 25 is
	/// above 24, while 24 s does not. It then closes the popup, hides the lock on the mode button
	/// and unlocks the mode.
	/// </summary>
	private void videoViewed(double timeWatched, double totalDuration) {
		if (timeWatched > 0.8*totalDuration) {
			isAdEndedEventCalled=true;
			GameController.instance.OnBackButtonPressed();
			GameObject.Find("mode_selection_classic").transform.FindChild("btn_saw").FindChild("btn_lock").gameObject.SetActive(false);
			GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_sawMode("Score");
		}
	}
}
