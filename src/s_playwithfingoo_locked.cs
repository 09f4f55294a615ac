/*
 * Runs the popup for a locked game mode (mode details entry 3), which can be unlocked by watching
 * a video ad, by waiting out a 24-hour timer or by social actions. It also offers share, invite
 * and close buttons. While the component is enabled, taps come in through Gesture events. Each tap
 * is raycast from the UI camera and routed by the hit object's name to a coroutine that waits
 * before acting. Social actions end in OnSuccess, which saves a PlayerPrefs flag per button and
 * unlocks the mode once both Twitter flags are set. The video path ends in videoViewed, and pause
 * and resume callbacks use several flags to decide whether the popup closes when the player
 * returns.
 */
using System;
using System.Collections;
using UnityEngine;

public class s_playwithfingoo_locked : MonoBehaviour
{
	/// <summary>
	/// Spinner spawned as a child of this popup while a Facebook or Twitter request is pending;
	/// each callback destroys it and sets it back to null.
	/// </summary>
	private GameObject FBLoadingbar;
	/// <summary>
	/// Tells the Facebook login callback which action to resume after a successful login. Only 1
	/// (invite) is set in this class.
	/// </summary>
	private int FBClickValue;
	/// <summary>
	/// Set when the page-like check fails and the page is opened. On the next resume the like
	/// status is checked once more through PageLikeResult.
	/// </summary>
	private bool isFacebookLikeCalled;
	/// <summary>
	/// Chosen once in settingVideoButtonText; decides whether the pay button plays a video or
	/// starts the 24-hour wait.
	/// </summary>
	private bool isVideoAvailable;
	/// <summary>
	/// Set on any pause. OnPayClick clears it just before showing the ad, so startTimer can tell
	/// whether the ad actually took over the app.
	/// </summary>
	private bool isApplicationPaused;
	/// <summary>
	/// Set once a watched ad has unlocked the mode. destroyPopupOnResume then skips its PopWindow,
	/// because videoViewed has already closed the popup.
	/// </summary>
	private bool isAdEndedEventCalled;
	/// <summary>
	/// Marks a pending video ad or tweet, so resuming from those does not close the popup.
	/// </summary>
	private bool keepOpenOnResume;

	//Variables
	private bool allowClick = true;
	/// <summary>
	/// Seconds of global touch lock after a tap. Half of it (0.5 s) is both the local click lock
	/// and the wait before each action coroutine runs.
	/// </summary>
	private float delay = 1.0f;
	private float buttonEffectTime = 0.5f;
	private Transform Clicked_object;

	private Transform localTransform;

	public s_playwithfingoo_locked()
		: base()
	{
	}

	private void OnEnable()
	{
		// Cached here rather than in Start because Start reads it, and OnEnable runs first.
		localTransform = base.transform;

		//Subscribing Events
		Gesture.onTouchDownE += new Gesture.TouchDownHandler(this.onTouchDownE);
		Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(this.onTouchDownE);
		// The video SDK reports watch time and total length here. The handler is removed in
		// OnDisable, so a closed popup does not react to a later ad.
		Vungle.onAdViewedEvent += new Action<double, double> (this.videoViewed);
	}

	private void OnDisable()
	{
		//Un-Subscribing Events
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler(this.onTouchDownE);
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(this.onTouchDownE);
		Vungle.onAdViewedEvent -= new Action<double, double> (this.videoViewed);
	}

	private void Start()
	{
		//Updating Texts.
		if (this.localTransform.FindChild("Container") != null &&  this.localTransform.FindChild("Container").FindChild("txt_msg_2") != null) {
			tk2dTextMesh txtString = this.localTransform.FindChild ("Container").FindChild ("txt_msg_2").GetComponent<tk2dTextMesh> ();
			txtString.text = Constants.unlockFingooMode + "+";
			txtString.Commit ();
		}

		// A tweet or follow already done in an earlier session is shown as completed, and its
		// button stops taking taps.
		if(PlayerPrefs.GetInt("Twitter_Tweet_mode",0) >= 1 && this.localTransform.FindChild("Container").FindChild("btn-twPost") != null)
		{
			Transform SharebtnTransform = this.localTransform.FindChild("Container").FindChild("btn-twPost");
			OnCompleted(SharebtnTransform);
		}

		if(PlayerPrefs.GetInt("Twitter_Twitter_Follow_mode",0) >= 1 && this.localTransform.FindChild("Container").FindChild("btn-twFollow") != null)
		{
			Transform FollowbtnTransform = this.localTransform.FindChild("Container").FindChild("btn-twFollow");
			OnCompleted(FollowbtnTransform);
		}
		settingVideoButtonText();
	}

	/// <summary>
	/// Fills the pay button label. It picks the video offer only when internet, an available advert
	/// and the cached flag are all true; otherwise it shows the free-wait text and may replace it
	/// with the timer state.
	/// </summary>
	private void settingVideoButtonText()
	{
		GameObject txt_playAVideoObj = this.localTransform.FindChild ("Container").FindChild("btn_pay").FindChild("txt_pay").gameObject;
		TextMesh txt_playAVideo = txt_playAVideoObj.GetComponent<TextMesh>();
		txt_playAVideo.text = string.Empty;

		if (GameController.instance.isInternetAvailable () && Vungle.isAdvertAvailable() && Constants.isVungleAdCached) {
			isVideoAvailable = true;
			txt_playAVideo.text = "Watch A Video To Unlock Now";
		} else {
			// The free-wait text takes two lines, so the label is moved to local y 0 and given
			// line spacing 1.
			txt_playAVideo.lineSpacing = 1.0f;
			txt_playAVideoObj.transform.localPosition = new Vector3(txt_playAVideoObj.transform.localPosition.x,0,txt_playAVideoObj.transform.localPosition.z);
			isVideoAvailable = false;
			txt_playAVideo.text = "Click Here To Unlock\nFor Free In 24 Hrs";
			checkTimerStart(txt_playAVideo);
		}
	}

	/// <summary>
	/// Applies only while 24HoursMode is 4, which OnPayClick stores when the wait starts. It
	/// compares the saved end time with the current timestamp in seconds.
	/// </summary>
	private void checkTimerStart(TextMesh txt)
	{
		if(PlayerPrefs.GetInt("24HoursMode",0) == 4)
		{
			var currentTimeStamp = Constants.GetCurrentTimeStamp();
			var unlockTimeStamp = double.Parse(PlayerPrefs.GetString("TimeStamp", "0"));
			// Negative once the end time has passed. For example, 3700 seconds left gives a
			// TimeSpan of 1 hour 1 minute, and the label reads "Unlocks in 1 hrs 1 mins".
			var valueAdded = unlockTimeStamp - currentTimeStamp;

			TimeSpan t_remainingTimeStamp = TimeSpan.FromSeconds(valueAdded);
			// Days are not part of this test, and anything under a minute counts as done. For
			// example, 45 seconds left gives 0 hours 0 minutes, so the mode unlocks.
			if(t_remainingTimeStamp.Hours <= 0 && t_remainingTimeStamp.Minutes <= 0)
			{
				// Unlocks only if entry 3 is still locked, so reopening the popup after the unlock
				// only changes the text.
				if(Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[3].status <= 0)
				{
					GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_fingoo_mode("Score");
					GameObject.Find("FingooModeSelection").transform.FindChild("01_survival").FindChild("00_btn_lock").gameObject.SetActive(false);
				}
				txt.text = "Mode Unlocked";
			}
			else
			{
				txt.text = "Unlocks in "+t_remainingTimeStamp.Hours+" hrs "+t_remainingTimeStamp.Minutes + " mins";
			}
		}
	}

	/// <summary>
	/// Shows a social button as done. Removing its BoxCollider stops the raycast in onTouchDownE
	/// from ever hitting it again.
	/// </summary>
	private void OnCompleted(Transform Go)
	{
		tk2dSprite result_object = Go.FindChild("result_icon").GetComponent<tk2dSprite>();
		if(Go.GetComponent<BoxCollider>() != null)
		{
			Destroy(Go.GetComponent<BoxCollider>());//Making Button Dead to click;
		}

		// The icon's sprite name is reused with "disable" changed to "active", so each icon needs
		// a matching active sprite in its collection.
		if(!result_object.CurrentSprite.name.Contains("arrow 1"))
		{
			result_object.spriteId = result_object.GetSpriteIdByName(result_object.CurrentSprite.name.Replace("disable", "active"));
		}
		else
		{
			result_object.spriteId = result_object.GetSpriteIdByName("checkMark-active");
		}
	}

	/// <summary>
	/// Shared start of every button action except pay: click sound, touch effect, a global touch
	/// lock for delay, and a local lock released by Enable_Click after delay/2.
	/// </summary>
	private void OnBtnClick(Transform hit)
	{
		if(Constants.SOUND_STATUS == 0)
		{
			GameController.instance.OnBtnClickSound ();
		}
		// Local taps are blocked for half the delay, while GameController blocks taps globally for
		// the full delay.
		allowClick = false;
		Invoke("Enable_Click",delay/2);
		GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime); //Adding Effect
		GameController.instance.DisableTouchForDelay (delay, true);
	}

	/// <summary>
	/// Only the first collider within 20 units of the UI camera counts. Taps on an unnamed object,
	/// or any tap while allowClick is false, are ignored.
	/// </summary>
	private void onTouchDownE(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, 20.0f))
		{
			// The pay button handles its own sound, effect and lock so that it can use a longer
			// 1.5 s global lock while a video is starting.
			if(hit.transform.name == "btn_pay" && allowClick) // Payment Button
			{
				if(Constants.SOUND_STATUS == 0)
				{
					GameController.instance.OnBtnClickSound ();
				}
				allowClick = false;
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime); //Adding Effect

				// 1.5 s instead of delay gives the ad time to open before another tap can get
				// through.
				if(isVideoAvailable)
				{
					GameController.instance.DisableTouchForDelay (1.5f, true);
				}
				else
				{
					GameController.instance.DisableTouchForDelay (delay, true);
				}
				// Once the wait has run out and the button reads Mode Unlocked, it only closes the popup.
				if(hit.transform.FindChild("txt_pay").GetComponent<TextMesh>().text.Equals("Mode Unlocked"))
				{
					Destroy(GameController.instance.PopWindow());
				}
				else
				{
					StartCoroutine(OnPayClick());
				}

			}
			else if(hit.transform.name == "btn_common_share" && allowClick) //Share Button
			{
				OnBtnClick(hit.transform);
				Clicked_object = hit.transform;
				StartCoroutine(OnCommon_share_Click());
			}
			else if(hit.transform.name == "btn-twFollow" && allowClick) // Twitter Follow Only
			{
				OnBtnClick(hit.transform);
				Clicked_object = hit.transform;
				StartCoroutine(On_TW_Follow_Click());
			}
			else if(hit.transform.name == "btn-twPost" && allowClick) // Twitter Post Only
			{
				OnBtnClick(hit.transform);
				Clicked_object = hit.transform;
				StartCoroutine(On_TW_Post_Click());
			}
			else if(hit.transform.name == "btn_fbinvite" && allowClick) // Invite Friends
			{
				OnBtnClick(hit.transform);
				FBClickValue = 1;
				StartCoroutine(On_FB_Invite_Click());
			}
			else if(hit.transform.name == "btn_close" && allowClick) // Close
			{
				OnBtnClick(hit.transform);
				StartCoroutine(OnCloseClick());
			}
		}
	}

	/// <summary>
	/// The video branch shows the ad and relies on videoViewed or the resume handlers to close the
	/// popup. The wait branch closes the popup first, then opens an info window: the first-time
	/// window if this starts the timer, otherwise the window for a timer already running.
	/// </summary>
	private IEnumerator OnPayClick()
	{
		if(isVideoAvailable)
		{
			GameController.increase_count = 0; //setting variable to load ads
			// Only a pause from here on counts for startTimer below.
			isApplicationPaused = false;
			Vungle.displayAdvert(false);
			keepOpenOnResume = true;
			Constants.setVideoTimeStamp();
			// Started by name, so it could also be stopped by name with StopCoroutine.
			StartCoroutine("startTimer");
		}
		else
		{
			Destroy(GameController.instance.PopWindow());
			//locking with 24 hours
			if(PlayerPrefs.GetInt("24HoursMode",0) == 0)
			{
				PlayerPrefs.SetInt("24HoursMode",4);
				// The saved end time is the current timestamp plus ModeUnlockInterval;
				// checkTimerStart later compares against this string.
				PlayerPrefs.SetString("TimeStamp", (Constants.GetCurrentTimeStamp()+Constants.ModeUnlockInterval).ToString());
				GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/Unlock/Unlock24HoursMoreApps"));
				LocalNotificationPlugin.setNotification(1440, "Mode Unlocked","Fingoo Modes Unlocked! Have Fun With Addictive Gameplay!", "tag","0","0"); //Setting Local Notification
			}
			else
			{
				GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/Unlock/Unlock24HoursOtherMode"));
			}

		}
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// After 2 seconds, if no pause has come in, the ad did not take over the app, and the popup is
	/// closed through the back action.
	/// </summary>
	private IEnumerator startTimer() {
		yield return new WaitForSeconds(2);
			if(!isApplicationPaused)
		{
			GameController.instance.OnBackButtonPressed();
		}

	}
	//Other Fns----------
	private IEnumerator OnCommon_share_Click()
	{
		yield return new WaitForSeconds(delay/2);
		GameController.instance.OnBackButtonPressed();
		GameController.instance.DisableTouchForDelay (1.0f, true);
		GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/mode_selection/share_fb_twitter"));
	}

	private IEnumerator On_FB_Share_Click()
	{
		yield return new WaitForSeconds(delay/2);
		if(GameController.instance.isInternetAvailable ())
		{
			if(FacebookHelper.facebookInstance.IsUserLogedIn())
			{
				string MessagetoDisplay = "This is hard, but loving the game. Addicted to Finger Slayer! http://bit.ly/fingean";
				string MessageTitle = "Finger Slayer";
				FacebookHelper.facebookInstance.Post(MessagetoDisplay, Constants.FB_StoreLink, "Finger Slayer", "http://www.cyvano.com/images/finger-slayer-iphone.jpg", MessageTitle, new Action<string>(this.PostHandler));
			}
			else
			{
				OnFBLogin();
			}
		}
		else
		{
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

	/// <summary>
	/// An empty or whitespace post id is treated as a failed share, and nothing is recorded.
	/// </summary>
	private void PostHandler(string PostId)
	{
		if(PostId.Trim().Length > 0)
		{
			GameController.logFlurryEvent("Social","4_Share_On_Facebook","Play_With_Fingoo_Mode");
			OnSuccess(true,"FB_Share");
		}
	}

	/// <summary>
	/// Called by Unity on pause (true) and on resume (false). On resume a pending like check comes
	/// first; otherwise the popup closes unless a video or tweet is still pending.
	/// </summary>
	private void OnApplicationPause(bool isPause)
	{
		if(!isPause)
		{
			if(isFacebookLikeCalled)
			{
				isFacebookLikeCalled = false;
				FacebookHelper.facebookInstance.pageLiked(this.PageLikeResult);
			}
			else if(!keepOpenOnResume)
			{
				// The 0.2 s delay lets the ad's viewed event arrive first, so destroyPopupOnResume
				// can see isAdEndedEventCalled.
				this.Invoke("destroyPopupOnResume",0.2f);
			}
		}
		else
		{
			isApplicationPaused = true;
		}
	}

	private void destroyPopupOnResume()
	{
		if(!isAdEndedEventCalled)
		{
			Destroy(GameController.instance.PopWindow());
		}
	}

	/// <summary>
	/// Second like check, made after returning from the opened page. Unlike PageLikeCheckResult, a
	/// negative result does nothing more, so the page is not opened again.
	/// </summary>
	private void PageLikeResult(bool isresult)
	{
		if(FBLoadingbar != null){
			Destroy(FBLoadingbar);
			FBLoadingbar = null;
		}
		if(isresult)
		{
			GameController.logFlurryEvent ("Social", "5_Like_Us_On_Facebook", "Play_With_Fingoo_Mode");
			OnSuccess(true,"FB_Like");
		}
	}

	private IEnumerator On_FB_Like_Click()
	{
		yield return new WaitForSeconds(delay/2);
		if(GameController.instance.isInternetAvailable ())
		{
			if(FacebookHelper.facebookInstance.IsUserLogedIn())
			{
				CheckforPageLiked();
			}
			else
			{
				OnFBLogin();
			}
		}
		else
		{
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

	/// <summary>
	/// Reuses an existing spinner instead of spawning a second one, then asks for the like status
	/// with PageLikeCheckResult as callback.
	/// </summary>
	public void CheckforPageLiked()
	{
		if(FBLoadingbar == null){
			FBLoadingbar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Loading/Loading");
			FBLoadingbar.transform.parent = base.transform;
			FBLoadingbar.transform.localPosition = new Vector3(0.0f,0.0f,-1.0f); // To Remove Z Fighting.
		}
		FacebookHelper.facebookInstance.pageLiked(this.PageLikeCheckResult);
	}

	private void PageLikeCheckResult(bool isresult)
	{
		if(FBLoadingbar != null){
			Destroy(FBLoadingbar);
			FBLoadingbar = null;
		}
		if(isresult)
		{
			GameController.logFlurryEvent ("Social", "5_Like_Us_On_Facebook", "Play_With_Fingoo_Mode");
			OnSuccess(true,"FB_Like");
		}
		else
		{
			// Marks the check as pending before leaving the app, so OnApplicationPause runs it
			// again on return.
			isFacebookLikeCalled = true;
			Application.OpenURL("http://www.facebook.com/000000000000000");
		}
	}

	/// <summary>
	/// When logged in, it closes this popup through the back action before pushing the invite
	/// window. called_screen tells that window which screen opened it.
	/// </summary>
	private IEnumerator On_FB_Invite_Click()
	{
		yield return new WaitForSeconds(delay/2);
		if(GameController.instance.isInternetAvailable ())
		{
			if(FacebookHelper.facebookInstance.IsUserLogedIn())
			{
				GameController.instance.OnBackButtonPressed();

				GameObject Temp = GameController.instance.SpawnUIWindowFromResources("Prefabs/InviteFriends/supportYourFriends");
				Temp.GetComponent<s_FBInviteFriend>().called_screen = "playWithFingoo_mode";
				GameController.instance.PushWindow(Temp);
				Temp = null;
			}
			else
			{
				OnFBLogin() ;
			}
		}
		else
		{
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

	/// <summary>
	/// Shows a spinner and starts the Facebook login. On success it resumes the action recorded in
	/// FBClickValue, and on failure it only removes the spinner.
	/// </summary>
	private void OnFBLogin()
	{
		if(GameController.instance.isInternetAvailable ())
		{
			FBLoadingbar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Loading/Loading");
			FBLoadingbar.transform.parent = base.transform;
			FBLoadingbar.transform.localPosition = new Vector3(0.0f,0.0f,-1.0f); // To Remove z Fighting.
			GameController.instance.UICamera.GetComponent<FacebookHelper>().Login((bool IsUserLogedIn) =>
			{
				// The loading bar is looked up again by child name because another spawn may have
				// replaced the field. A popup closed during the login is gone, with its loading bar.
				if(this == null)
					return;
				FBLoadingbar = this.transform.FindChild("Loading") != null ? this.transform.FindChild("Loading").gameObject : null;
				if(FBLoadingbar != null){
					Destroy(FBLoadingbar);
					FBLoadingbar = null;
				}
				if(IsUserLogedIn)
				{
					GameController.logFlurryEvent("Social","2_Facebook_Login","Play_With_Fingoo_Mode");
					// Value 1 comes from the invite button; the like and share paths start only
					// for values 2 and 3.
					if(FBClickValue == 1)
					{
						StartCoroutine(On_FB_Invite_Click());
					}
					else if(FBClickValue == 2)
					{
						StartCoroutine(On_FB_Like_Click());
					}
					else if(FBClickValue == 3)
					{
						StartCoroutine(On_FB_Share_Click());
					}
				}
			});
		}
		else
		{
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

	/// <summary>
	/// If not logged in to Twitter, it logs in first and posts only after the login succeeds; a
	/// failed login just removes the spinner.
	/// </summary>
	private IEnumerator On_TW_Post_Click()
	{
		yield return new WaitForSeconds(delay/2);
		if(GameController.instance.isInternetAvailable ())
		{
			// Set before leaving for the login or post dialog, so the resume that follows does not
			// close the popup.
			keepOpenOnResume = true;
			if(!FacebookHelper.twitterInstance.isUserLoggin())
			{
				FBLoadingbar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Loading/Loading");
				FBLoadingbar.transform.parent = base.transform;
				FBLoadingbar.transform.localPosition = new Vector3(0.0f,0.0f,-1.0f); // To Remove z Fighting.
				FacebookHelper.twitterInstance.Login((bool IsUserLogedIn) =>
				{
					if(this == null)
						return;
					if(FBLoadingbar != null){
						Destroy(FBLoadingbar);
						FBLoadingbar = null;
					}
					if(IsUserLogedIn)
					{
						TwitterPost();
					}
				});
			}
			else
			{
				TwitterPost();
			}
		}
		else
		{
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

	/// <summary>
	/// Opens the post dialog with empty text and its own spinner. Only a confirmed share reaches
	/// OnSuccess.
	/// </summary>
	private void TwitterPost()
	{
		FBLoadingbar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Loading/Loading");
		FBLoadingbar.transform.parent = base.transform;
		FBLoadingbar.transform.localPosition = new Vector3(0.0f,0.0f,-1.0f); // To Remove z Fighting.
		FacebookHelper.twitterInstance.PostDialog(string.Empty, (bool isShare) => {
			if(FBLoadingbar != null){
				Destroy(FBLoadingbar);
				FBLoadingbar = null;
			}
			if(isShare)
			{
				GameController.logFlurryEvent("Social","7_Post_On_Twitter ","Play_With_Fingoo_Mode");
				OnSuccess(true,"TW_Post");
			}
			// Runs after every post dialog, whether or not the share went through.
			MoPubAndroid.hideBanner(true);
		});
	}

	private IEnumerator On_TW_Follow_Click()
	{
		yield return new WaitForSeconds(delay/2);
		if(GameController.instance.isInternetAvailable ())
		{
			TwitterFollowUs();
		}
		else
		{
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

	/// <summary>
	/// The follow counts as done as soon as the profile page is opened. Nothing is checked on
	/// return.
	/// </summary>
	private void TwitterFollowUs()
	{
		GameController.logFlurryEvent("Store","4_Free_Coins","Follow_On_Twitter");
		GameController.logFlurryEvent("Social","6_Follow_On_Twitter ","Free_Coins");
		Application.OpenURL("https://mobile.twitter.com/LannoLin");
		OnSuccess(true,"TW_Follow");
	}

	//Tk2d Btns
	//close
	private IEnumerator OnCloseClick()
	{
		yield return new WaitForSeconds(delay/2);
		GameController.instance.OnBackButtonPressed();
	}

	private void Enable_Click()
	{
		allowClick = true;
	}

	/// <summary>
	/// Clicked_object must be the social button that started the action, since its name picks the
	/// PlayerPrefs flag. Only the two Twitter flags take part in the unlock test below.
	/// </summary>
	private void OnSuccess(bool result, string result_type = "")
	{
		if(Clicked_object.name.Contains("btn_fbshare"))
		{
			PlayerPrefs.SetInt("FacebookPost_mode",1);
		}
		else if(Clicked_object.name.Contains("btn_fblike"))
		{
			PlayerPrefs.SetInt("FacebookLike_mode",1);
		}
		else if(Clicked_object.name.Contains("btn-twPost"))
		{
			PlayerPrefs.SetInt("Twitter_Tweet_mode",1);
		}
		else if(Clicked_object.name.Contains("btn-twFollow"))
		{
			PlayerPrefs.SetInt("Twitter_Twitter_Follow_mode",1);
		}

		// Unlocks with the result_type of whichever action set the second flag. For example, with
		// the tweet already saved, a follow here unlocks with "TW_Follow".
		if(Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[3].status <= 0 && PlayerPrefs.GetInt("Twitter_Tweet_mode",0) >= 1 && PlayerPrefs.GetInt("Twitter_Twitter_Follow_mode",0) >= 1)
		{
			GameObject.Find("FingooModeSelection").transform.FindChild("01_survival").FindChild("00_btn_lock").gameObject.SetActive(false);
			GameController.instance.OnBackButtonPressed();
			GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_fingoo_mode(result_type);
			GameController.instance.ShowUnlockMessage(Constants.mode_unlocked_msg+"Survival Mode.", 4, "Congratulations!");
		}

		// Even when the mode stays locked, the button is marked done, just as Start does with
		// OnCompleted for flags saved earlier.
		if(Clicked_object != null && result)
		{
			if(Clicked_object.GetComponent<BoxCollider>() != null)
			{
				Destroy(Clicked_object.GetComponent<BoxCollider>());
			}

			if(Clicked_object.FindChild("result_icon"))
			{
				tk2dSprite result_object = Clicked_object.FindChild("result_icon").GetComponent<tk2dSprite>();
				// As in OnCompleted, the arrow icon switches to the checkmark.
				if(!result_object.CurrentSprite.name.Contains("arrow 1"))
				{
					result_object.spriteId = result_object.GetSpriteIdByName(result_object.CurrentSprite.name.Replace("disable", "active"));
				}
				else
				{
					result_object.spriteId = result_object.GetSpriteIdByName("checkMark-active");
				}
			}
		}
	}

	/// <summary>
	/// Any viewed event clears keepOpenOnResume, so a later resume can close the popup again.
	/// </summary>
	private void videoViewed(double timeWatched, double totalDuration)
	{
		keepOpenOnResume = false;
		// Counts as watched at 80% of the length. For example, 24 s of a 30 s ad gives 24 >= 24,
		// and the mode unlocks.
		if (timeWatched >= (0.8 * totalDuration)) {
			isAdEndedEventCalled = true;
			GameObject.Find("FingooModeSelection").transform.FindChild("01_survival").FindChild("00_btn_lock").gameObject.SetActive(false);
			GameController.instance.OnBackButtonPressed();
			GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_fingoo_mode("Score");
			GameController.instance.ShowUnlockMessage(Constants.mode_unlocked_msg+"Survival Mode.", 4, "Congratulations!");
		}
	}
}
