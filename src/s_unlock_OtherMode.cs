/*
 * Runs the popup for unlocking another game mode through a rewarded video, a 24-hour wait, or
 * Facebook like, share and invite tasks. Touches are raycast against named buttons, and each
 * accepted press goes through OnBtnClick before a coroutine acts after 0.5 s. Progress is kept in
 * PlayerPrefs. Start reads it to mark finished tasks, and OnSuccess checks it to unlock the mode
 * once all three social tasks are done. The video path ends in videoViewed, and app pause/resume
 * events re-check the page like and close the popup when the player returns.
 */
using UnityEngine;
using System.Collections;

public class s_unlock_OtherMode : MonoBehaviour
{
	/// <summary>
	/// Gate against repeated presses: OnBtnClick clears it and Enable_Click sets it back after
	/// delay seconds.
	/// </summary>
	private bool allowClick = true;
	/// <summary>
	/// Seconds of click lockout; OnBtnClick also uses half of it, 0.75 s, for the button touch
	/// effect.
	/// </summary>
	private float delay = 1.5f;
	/// <summary>
	/// Set when the like check failed and the page was opened; on the next resume the like is
	/// re-checked once and the flag cleared.
	/// </summary>
	private bool isFacebookLikeCalled = false;
	/// <summary>
	/// Filled in by settingVideoButtonText; OnPayClick uses it to choose between playing a video
	/// and the 24-hour path.
	/// </summary>
	private bool isVideoAvailable = false;
	/// <summary>
	/// Set when the app is paused; startTimer skips its back action once it is set.
	/// </summary>
	private bool isApplicationPaused = false;
	/// <summary>
	/// Set once a video was watched past 80%, so destroyPopupOnResume no longer pops a window after
	/// videoViewed has done its own.
	/// </summary>
	private bool isAdEndedEventCalled = false;
	/// <summary>
	/// Social action to re-run after a login: 1 invite, 2 like, 3 share, 0 none.
	/// </summary>
	private int FBClickValue=0;
	/// <summary>
	/// True once a video was started, or from Start on the share_facebook variant. On that variant
	/// it keeps a resume from closing the popup.
	/// </summary>
	private bool isVideoAddClick = false;
	/// <summary>
	/// Loading overlay, at most one tracked at a time; every result handler destroys it and clears
	/// the field.
	/// </summary>
	private GameObject FBLoadingbar = null;
	/// <summary>
	/// Button whose result icon OnSuccess updates: set in Start for tasks already done, and on
	/// like, share and open presses.
	/// </summary>
	private Transform Clicked_object = null;
	private Transform localTransfrom;
	
	void OnEnable ()
	{
		Gesture.onTouchDownE += new Gesture.TouchDownHandler (onTouchDownE);
		Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler (onTouchDownE);
		Vungle.onAdViewedEvent += videoViewed;
	}

	void OnDisable ()
	{
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler (onTouchDownE);
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler (onTouchDownE);
		Vungle.onAdViewedEvent -= videoViewed;
	}

	// Use this for initialization
	void Start ()
	{
		localTransfrom = transform;
		// Shows the unlock score threshold followed by "+", only when both child objects exist.
		if (localTransfrom.FindChild ("Container") != null && localTransfrom.FindChild ("Container").FindChild ("txt_msg_2") != null) {
			tk2dTextMesh txt = localTransfrom.FindChild ("Container").FindChild ("txt_msg_2").GetComponent<tk2dTextMesh> ();
			txt.text = Constants.unlockWrecklessModeScore + "+";
			txt.Commit();
		}

		// Tasks finished in an earlier session get their icon switched and their collider removed,
		// so they cannot be pressed again.
		if (PlayerPrefs.GetInt ("FacebookLike_mode", 0) == 1) {
			Clicked_object = localTransfrom.FindChild ("Container").FindChild ("btn_fblike");
			Completed (Clicked_object);
		}

		if (PlayerPrefs.GetInt ("FacebookPost_mode", 0) == 1) {
			Clicked_object = localTransfrom.FindChild ("Container").FindChild ("btn_fbshare");
			Completed (Clicked_object);
		}

		// Only popups not named share_facebook have the video/timer button; the share_facebook
		// variant marks isVideoAddClick instead.
		if (this.transform.name != "share_facebook")
				settingVideoButtonText ();
		else
				isVideoAddClick = true;
	}

	private void settingVideoButtonText ()
	{
		GameObject btnPay = localTransfrom.FindChild ("02_Container").FindChild ("btn_pay").gameObject;
		TextMesh txt = btnPay.transform.FindChild ("txt_pay").gameObject.GetComponent<TextMesh> ();
		txt.text = string.Empty;
		// A video is offered only when the device is online, an ad is available and one is cached.
		// Otherwise the button offers the free 24-hour unlock, and checkTimerStart may overwrite
		// that text.
		if (GameController.instance.isInternetAvailable () && Vungle.isAdvertAvailable () && Constants.isVungleAdCached) {
						isVideoAvailable = true;
						txt.characterSize = 0.12f;
						txt.text = "Watch A Video To Unlock Now";
				} else {
						txt.characterSize = 0.15f;
						txt.lineSpacing = 1.0f;
						txt.text = "Click Here To Unlock\nFor Free In 24 Hrs";
						isVideoAvailable = false;
						checkTimerStart (txt);
				}
	}

	void checkTimerStart (TextMesh txt)
	{
		// A value of 2 means OnPayClick started the wait and stored TimeStamp as the current stamp
		// plus ModeUnlockInterval.
		if (PlayerPrefs.GetInt ("24HoursMode", 0) == 2) {
			double currentStamp = Constants.GetCurrentTimeStamp ();
			double timeStamp = double.Parse (PlayerPrefs.GetString ("TimeStamp", "0"));
			// Remaining seconds until the stored end. Example: 5,400 seconds left gives 1 h 30 min
			// and the text "Unlocks in 1 hrs 30 mins". Once hours and minutes are both zero or
			// less, the wait counts as over.
			double timeSecond = timeStamp - currentStamp;
			System.TimeSpan t = System.TimeSpan.FromSeconds (timeSecond);
			if (t.Hours <= 0 && t.Minutes <= 0) {
				// Unlocks only if entry 2 of the mode list still has a status of 0 or less, then
				// hides the lock icon on the wreckless button.
				if (Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails [2].status <= 0) {
					GameController.instance.UICamera.GetComponent<Gamedata_Manager> ().unlock_other_mode ("Score");
					GameObject.Find ("mode_selection_other").transform.FindChild ("02_Container").
						FindChild ("03_btn_wreckless").FindChild ("00_btnLock").gameObject.SetActive (false);
				}
				// onTouchDownE compares against this exact text to make the pay button just close
				// the popup.
				txt.text = "Mode Unlocked";
			}else {
				txt.text = "Unlocks in " + t.Hours + " hrs " + t.Minutes + " mins";
			}
		}
	}

	/// <summary>
	/// Marks a task button as done. Removing its collider makes raycasts miss it. Its icon sprite
	/// name has "disable" replaced with "active", so "x-disable" becomes "x-active", while "arrow
	/// 1" sprites switch to the check mark.
	/// </summary>
	void Completed (Transform GO)
	{
		tk2dSprite sprt = GO.FindChild ("result_icon").GetComponent<tk2dSprite> ();
		if (GO.GetComponent<BoxCollider> () != null)
			Destroy (GO.GetComponent<BoxCollider> ());

		if (!sprt.CurrentSprite.name.Contains ("arrow 1"))
			sprt.spriteId = sprt.GetSpriteIdByName (sprt.CurrentSprite.name.Replace ("disable", "active"));
		else
			sprt.spriteId = sprt.GetSpriteIdByName ("checkMark-active");
	}

	/// <summary>
	/// Shared press handling: a click sound when SOUND_STATUS is 0, a 1.5 s click lockout undone by
	/// Enable_Click, a 0.75 s touch effect, and a 1.5 s global touch block.
	/// </summary>
	void OnBtnClick (Transform hit)
	{
		if (Constants.SOUND_STATUS == 0)
			GameController.instance.OnBtnClickSound ();

		allowClick = false;
		Invoke ("Enable_Click", delay);
		GameController.instance.AddButtonTouchEffect (hit.transform.gameObject, delay / 2);
		GameController.instance.DisableTouchForDelay (delay, true);
	}
	
	/// <summary>
	/// Every branch also requires allowClick, so a press inside the lockout is ignored; the first
	/// matching name wins.
	/// </summary>
	void onTouchDownE (Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 20)) {
			if (hit.transform.name == "btn_pay" && allowClick) {
				OnBtnClick (hit.transform);
				// Once the wait has run out and the button reads Mode Unlocked, it only closes the popup.
				if (hit.transform.FindChild ("txt_pay").GetComponent<TextMesh> ().text.Equals ("Mode Unlocked"))
					Destroy (GameController.instance.PopWindow ());
				else
					StartCoroutine (OnPayClick ());
			} else if (hit.transform.name == "btn_fb_open" && allowClick) {
				OnBtnClick (hit.transform);
				StartCoroutine (OnFB_Open_Click ());
				Clicked_object = hit.transform;
			}else if (hit.transform.name == "btn_fbshare" && allowClick) {
				OnBtnClick (hit.transform);
				// Set before the coroutine starts, so a login triggered from it knows which action
				// to re-run afterwards.
				FBClickValue = 3;
				StartCoroutine (On_FB_Share_Click ());
				Clicked_object = hit.transform;
			}else if (hit.transform.name == "btn_fblike" && allowClick) {
				OnBtnClick (hit.transform);
				FBClickValue = 2;
				StartCoroutine (On_FB_Like_Click ());
				Clicked_object = hit.transform;
			}else if (hit.transform.name == "btn_fbinvite" && allowClick) {
				OnBtnClick (hit.transform);
				FBClickValue = 1;
				StartCoroutine (On_FB_Invite_Click ());
			}else if (hit.transform.name == "btn_close" && allowClick) {
				OnBtnClick (hit.transform);
				StartCoroutine (OnCloseClick ());
			}
		}
	}
	
	/// <summary>
	/// Video path: resets a controller counter, shows the ad, records the video time stamp, then
	/// starts startTimer after 0.5 s. Otherwise the popup is closed. The first time, 24HoursMode is
	/// 0: the wait starts, its end time is stored, a window opens and a local notification is
	/// scheduled. Later presses only open the other 24-hour window.
	/// </summary>
	IEnumerator OnPayClick ()
	{
		if (isVideoAvailable) {
			isVideoAddClick = true;
			GameController.increase_count = 0;
			Vungle.displayAdvert (false);
			Constants.setVideoTimeStamp ();
			yield return new WaitForSeconds (0.5f);
			StartCoroutine ("startTimer");
		}else {
			yield return new WaitForSeconds (0.5f);
			Destroy(GameController.instance.PopWindow());
			if (PlayerPrefs.GetInt ("24HoursMode", 0) == 0) {
				PlayerPrefs.SetInt ("24HoursMode", 2);
				PlayerPrefs.SetString ("TimeStamp", (Constants.GetCurrentTimeStamp () + Constants.ModeUnlockInterval).ToString ());
				GameController.instance.PushWindow (GameController.instance.
					SpawnUIWindowFromResources ("Prefabs/Unlock/Unlock24HoursMoreApps"));
				LocalNotificationPlugin.setNotification (1440, "Mode Unlocked", "Other Modes Unlocked! Have Fun With Addictive Gameplay!", "tag", "0", "0");
			} else {
				GameController.instance.PushWindow (GameController.instance.
					SpawnUIWindowFromResources ("Prefabs/Unlock/Unlock24HoursOtherMode"));
			}
		}
	}

	/// <summary>
	/// The back action runs only if the app has not been paused since this popup was created.
	/// </summary>
	private IEnumerator startTimer() {
		yield return new WaitForSeconds (2.0f);
		if (!isApplicationPaused)
			GameController.instance.OnBackButtonPressed ();
	}

	/// <summary>
	/// Closes this popup and, after a 1 s touch block, opens the share_facebook variant.
	/// </summary>
	IEnumerator OnFB_Open_Click ()
	{
		yield return new WaitForSeconds (0.5f);
		GameController.instance.OnBackButtonPressed ();
		GameController.instance.DisableTouchForDelay (1.0f, true);
		GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/mode_selection/share_facebook"));
	}

	/// <summary>
	/// Needs connectivity and a login. Without a login, OnFBLogin logs in and re-runs this
	/// coroutine because FBClickValue is 3. The overlay created here is removed in PostHandler.
	/// </summary>
	IEnumerator On_FB_Share_Click ()
	{
		yield return new WaitForSeconds (0.5f);
		if (GameController.instance.isInternetAvailable ()) {
			if (FacebookHelper.facebookInstance.IsUserLogedIn ()) {
				if (FBLoadingbar == null) {
					FBLoadingbar = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Loading/Loading");
					FBLoadingbar.transform.parent = localTransfrom;
					FBLoadingbar.transform.localPosition = new Vector3 (0.0f, 0.0f, -1.0f);
				}
				string MessagetoDisplay = "This is hard, but loving the game. Addicted to Finger Slayer! http://fingerslayer.example/get";
				string MessageTitle = "Finger Slayer";
				FacebookHelper.facebookInstance.Post (MessagetoDisplay, Constants.FB_StoreLink, "Finger Slayer", "http://images.example/finger-slayer-iphone.jpg", MessageTitle, PostHandler);
			} else {
				OnFBLogin ();
			}
		} else {
			GameController.instance.ShowMessage (Constants.connection_error_msg, "ALERT!");
		}
	}

	/// <summary>
	/// A post id that is not blank counts as success; a blank one only removes the overlay.
	/// </summary>
	private void PostHandler (string PostId)
	{
		if (FBLoadingbar != null) {
			Destroy (FBLoadingbar);
			FBLoadingbar = null;
		}

		if (PostId.Trim ().Length > 0) {
			GameController.logFlurryEvent ("Social", "4_Share_On_Facebook", "Other_Mode");
			OnSuccess (true, "FB_Share");
			PlayerPrefs.SetInt ("FacebookPost_mode", 1);
		}
	}

	/// <summary>
	/// Same handling as PostHandler, but keyed on a boolean result instead of a post id.
	/// </summary>
	private void PostHandler1 (bool isresult)
	{
		if (FBLoadingbar != null) {
			Destroy (FBLoadingbar);
			FBLoadingbar = null;
		}
		
		if (isresult) {
			GameController.logFlurryEvent ("Social", "4_Share_On_Facebook", "Other_Mode");
			OnSuccess (true, "FB_Share");
			PlayerPrefs.SetInt ("FacebookPost_mode", 1);
		}
	}

	/// <summary>
	/// On resume the like is re-checked if the page was opened, then the popup is closed after 0.2
	/// s. The exception is the share_facebook variant while isVideoAddClick is set.
	/// </summary>
	void OnApplicationPause(bool isPause) {
		if (!isPause) {
			if (isFacebookLikeCalled) {
				isFacebookLikeCalled = false;
				FacebookHelper.facebookInstance.pageLiked (pageLikedHandler);
			}
			if (this.transform.name != "share_facebook") {
						Invoke ("destroyPopupOnResume", 0.2f);
				}else if (!isVideoAddClick) {
						Invoke ("destroyPopupOnResume", 0.2f);
				}
		}else {
			isApplicationPaused = true;
		}
	}

	/// <summary>
	/// Skipped after a counted video, because videoViewed already popped windows itself.
	/// </summary>
	private void destroyPopupOnResume () {
		if (!isAdEndedEventCalled)
			Destroy(GameController.instance.PopWindow());
	}

	/// <summary>
	/// Result of the re-check after returning from the page. Unlike pageLikeCheckHandler, a false
	/// result does not open the page again.
	/// </summary>
	void pageLikedHandler (bool isresult)
	{
		if (FBLoadingbar != null) {
			Destroy (FBLoadingbar);
			FBLoadingbar = null;
		}
		
		if (isresult) {
			GameController.logFlurryEvent ("Social", "5_Like_Us_On_Facebook", "Other_Modes");
			OnSuccess (true, "FB_Like");
			PlayerPrefs.SetInt ("FacebookLike_mode", 1);
		}
	}
	
	IEnumerator On_FB_Like_Click ()
	{
		yield return new WaitForSeconds (0.5f);
		if (GameController.instance.isInternetAvailable ()) {
			if (FacebookHelper.facebookInstance.IsUserLogedIn ()) {
				CheckforPageLiked ();
			} else {
				OnFBLogin ();
			}
		} else {
			GameController.instance.ShowMessage (Constants.connection_error_msg, "ALERT!");
		}
	}
	
	/// <summary>
	/// Reuses an existing overlay rather than stacking a second one.
	/// </summary>
	public void CheckforPageLiked ()
	{
		if (FBLoadingbar == null) {
			FBLoadingbar = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Loading/Loading");
			FBLoadingbar.transform.parent = localTransfrom;
			FBLoadingbar.transform.localPosition = new Vector3 (0.0f, 0.0f, -1.0f);
		}
		
		FacebookHelper.facebookInstance.pageLiked (pageLikeCheckHandler);
	}
	
	/// <summary>
	/// On a false result the page is opened and isFacebookLikeCalled is set, so OnApplicationPause
	/// re-checks through pageLikedHandler when the app resumes.
	/// </summary>
	private void pageLikeCheckHandler (bool isresult)
	{
		if (FBLoadingbar != null) {
			Destroy (FBLoadingbar);
			FBLoadingbar = null;
		}
		
		if (isresult) {
			GameController.logFlurryEvent ("Social", "5_Like_Us_On_Facebook", "Other_Modes");
			OnSuccess (true, "FB_Like");
			PlayerPrefs.SetInt ("FacebookLike_mode", 1);
		} else {
			isFacebookLikeCalled = true;
			Application.OpenURL ("http://www.facebook.com/YOUR_PAGE_ID");
		}
	}
	
	/// <summary>
	/// Closes this popup and opens the invite window, telling it which screen it came from. This
	/// class only reads Facebook_Invite_mode and never sets it.
	/// </summary>
	IEnumerator On_FB_Invite_Click ()
	{
		yield return new WaitForSeconds (0.5f);
		if (GameController.instance.isInternetAvailable ()) {
			if (FacebookHelper.facebookInstance.IsUserLogedIn ()) {
				GameController.instance.OnBackButtonPressed ();
				GameObject Temp = GameController.instance.SpawnUIWindowFromResources ("Prefabs/InviteFriends/supportYourFriends");
				Temp.GetComponent<s_FBInviteFriend> ().called_screen = "other_mode";
				GameController.instance.PushWindow (Temp);
				Temp = null;
			} else {
				OnFBLogin ();
			}
		} else {
			GameController.instance.ShowMessage (Constants.connection_error_msg, "ALERT!");
		}
	}

	void OnFBLogin ()
	{
		if (GameController.instance.isInternetAvailable ()) {
			// Always spawns a new overlay and overwrites any reference already held in
			// FBLoadingbar.
			FBLoadingbar = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Loading/Loading");
			FBLoadingbar.transform.parent = localTransfrom;
			FBLoadingbar.transform.localPosition = new Vector3 (0.0f, 0.0f, -1.0f);
			
			// The lambda looks the loading bar up by name, since FBLoadingbar may have been
			// replaced while the login was pending. A popup closed during the login is gone, and
			// so is its loading bar: nothing is left to update.
			GameController.instance.UICamera.GetComponent<FacebookHelper> ().Login ((bool IsUserLogedIn) => {
				// Unity's overloaded equality makes this true once the component has been
				// destroyed, so the callback stops before touching its transform.
				if (this == null)
					return;
				FBLoadingbar = localTransfrom.FindChild ("Loading") != null ? localTransfrom.FindChild ("Loading").gameObject : null;
				if (FBLoadingbar != null) {
					Destroy (FBLoadingbar);
					FBLoadingbar = null;
				}
				// On success the pending action named by FBClickValue is re-run.
				if (IsUserLogedIn) {
					GameController.logFlurryEvent("Social", "2_Facebook_Login", "Other_Modes");
					if (FBClickValue == 1) {
						StartCoroutine (On_FB_Invite_Click ());
					} else if (FBClickValue == 2) {
						StartCoroutine (On_FB_Like_Click ());
					} else if (FBClickValue == 3) {
						StartCoroutine (On_FB_Share_Click ());
					}
				}
				// Cleared whether or not the login succeeded, so a later login does not repeat the
				// action.
				FBClickValue = 0;
			});
		} else {
			FBClickValue = 0;
			GameController.instance.ShowMessage (Constants.connection_error_msg, "ALERT!");
		}
	}

	IEnumerator OnCloseClick ()
	{
		yield return new WaitForSeconds (0.5f);
		GameController.instance.OnBackButtonPressed ();
	}

	/// <summary>
	/// Unlocking needs FacebookPost_mode 1, FacebookLike_mode 1 and Facebook_Invite_mode at least
	/// 1. Example: share and like done but invite 0 only updates the icon. The result type is
	/// passed on as the unlock reason.
	/// </summary>
	void OnSuccess (bool result, string result_type = "")
	{
		if (result_type == "FB_Share") {
			PlayerPrefs.SetInt ("FacebookPost_mode", 1);
		} else if (result_type == "FB_Like") {
			PlayerPrefs.SetInt ("FacebookLike_mode", 1);
		}

		if (PlayerPrefs.GetInt ("FacebookPost_mode", 0) == 1 && PlayerPrefs.GetInt ("FacebookLike_mode", 0) == 1 &&
				PlayerPrefs.GetInt ("Facebook_Invite_mode", 0) >= 1) {
			GameController.instance.OnBackButtonPressed ();
			GameController.instance.UICamera.GetComponent<Gamedata_Manager> ().unlock_other_mode (result_type);
			GameController.instance.ShowUnlockMessage (Constants.mode_unlocked_msg + "Fun Mode.", 3, "Congratulations!");
		}

		// The icon is updated only when a button was recorded and the result is true.
		if (Clicked_object != null && result) {
			if (Clicked_object.FindChild ("result_icon") != null) {
				tk2dSprite sprt = Clicked_object.FindChild ("result_icon").GetComponent<tk2dSprite> ();
				if (Clicked_object.GetComponent<BoxCollider> () != null)
					Destroy (Clicked_object.GetComponent<BoxCollider> ());
				// As in Completed, "arrow 1" sprites switch to the check mark.
				if (!sprt.CurrentSprite.name.Contains ("arrow 1"))
					sprt.spriteId = sprt.GetSpriteIdByName (sprt.CurrentSprite.name.Replace ("disable", "active"));
				else
					sprt.spriteId = sprt.GetSpriteIdByName ("checkMark-active");
			}
		}
	}

	void Enable_Click ()
	{
		allowClick = true;
	}

	void videoViewed (double timeWatched, double totalDuration)
	{
		// A view counts only beyond 80% of the total. Example: 25 of 30 s passes because 25 > 24,
		// but exactly 24 s does not. It then hides the lock icon, calls the back action twice,
		// unlocks with "Score" and shows the message.
		if (timeWatched > totalDuration * 0.8) {
			isAdEndedEventCalled = true;
			GameObject.Find ("mode_selection_other").transform.FindChild ("02_Container").
				FindChild ("03_btn_wreckless").FindChild ("00_btnLock").gameObject.SetActive (false);
			GameController.instance.OnBackButtonPressed ();
			GameController.instance.OnBackButtonPressed ();
			GameController.instance.UICamera.GetComponent<Gamedata_Manager> ().unlock_other_mode ("Score");
			GameController.instance.ShowUnlockMessage (Constants.mode_unlocked_msg + "Fun Mode.", 3, "Congratulations!");
		}
	}
}
