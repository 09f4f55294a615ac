/*
 * Shows a popup for when the player lacks coins to unlock mode 5, 6 or 7. It offers a back button,
 * a free-coins button, and a pay button that either plays a Vungle video or starts a 24-hour free
 * unlock kept in PlayerPrefs. OnEnable reads the level from the mode selection object and
 * subscribes to touch and ad events, and OnDisable removes those subscriptions. Start fills the
 * title and pay-button text. Touches are raycast and routed by the hit object's name. A video
 * watched past 80% unlocks the mode, and pause and resume flags decide who closes the popup after
 * an ad.
 */
using UnityEngine;
using System.Collections;

public class UnlockNotEnoughCoins : MonoBehaviour
{

		/// <summary>
		/// Set false by the first accepted button press and never set back here, so only one button
		/// acts per popup instance.
		/// </summary>
		private bool allow_touch = true;
		private Transform localTransform;
		private bool isVideoAvailable;
		private bool isApplicationPaused;
		/// <summary>
		/// Set only when an ad was watched past 80%, so that destroyPopupOnResume does not pop a
		/// second window after videoViewed already did.
		/// </summary>
		private bool isAdEndedEventCalled;
		/// <summary>
		/// Copied on enable from s_fingooSelection. Only 5, 6 and 7 get title text and lock
		/// handling, and the value also indexes mlist_modeDetails as level - 1.
		/// </summary>
		private int level;
		private bool isVideoClick;

		// Use this for initialization
		void OnEnable ()
		{
				localTransform = transform;
				level = GameObject.Find ("FingooModeSelection").GetComponent<s_fingooSelection> ().level;
				Gesture.onTouchDownE += onTouchDownE;
				Gesture.onMouse1DownE += onTouchDownE;
				// The get button's animation is stopped only when the Video flag and all five
				// social flags are at least 1 and the button has a tk2dSpriteAnimator.
				if (localTransform.FindChild ("btn_get") != null && PlayerPrefs.GetInt ("Video", 0) >= 1
						&& PlayerPrefs.GetInt ("Twitter_Tweet_mode", 0) >= 1 && PlayerPrefs.GetInt ("FacebookLike_mode", 0) >= 1
						&& PlayerPrefs.GetInt ("FacebookPost_mode", 0) >= 1 && PlayerPrefs.GetInt ("Twitter_Twitter_Follow_mode", 0) >= 1
						&& PlayerPrefs.GetInt ("Facebook_Invite_mode", 0) >= 1 && localTransform.FindChild ("btn_get").GetComponent<tk2dSpriteAnimator> () != null) {
						localTransform.FindChild ("btn_get").GetComponent<tk2dSpriteAnimator> ().enabled = false;
				}
				// Each subscription here is paired with an unsubscription in OnDisable, so
				// re-enabling the popup does not stack handlers.
				Vungle.onAdViewedEvent += videoViewed;
		}

		void OnDisable ()
		{
				Gesture.onTouchDownE -= onTouchDownE;
				Gesture.onMouse1DownE -= onTouchDownE;
				Vungle.onAdViewedEvent -= videoViewed;
		}


		void Start ()
		{
				GameObject titleTxt;
				titleTxt = localTransform.FindChild ("title").gameObject;
				tk2dTextMesh txt = titleTxt.GetComponent<tk2dTextMesh> ();
				if (level == 5) {
						// The format adds group separators, so a value of 15000 shows as "15,000
						// Coins Required".
						txt.text = (string.Format ("{0:#,###0}", Constants.rapidForce_Value)) + " Coins Required";
				} else if (level == 6) {
						txt.text = (string.Format ("{0:#,###0}", Constants.transformer_value)) + " Coins Required";
				} else if (level == 7) {
						txt.text = (string.Format ("{0:#,###0}", Constants.be_a_killer_value)) + " Coins Required";
				}
				// maxChars is sized to the new string before Commit so the tk2dTextMesh can hold
				// all of it.
				txt.maxChars = txt.text.Length;
				
				txt.Commit ();
				settingVideoButtonText ();
		}

		void settingVideoButtonText ()
		{
				GameObject vedioText = localTransform.FindChild ("btn_pay").FindChild ("txt_pay").gameObject;
				TextMesh textmesh = vedioText.GetComponent<TextMesh> ();
				textmesh.text = string.Empty;
				// The video is offered only when there is internet, Vungle reports an ad, and the
				// cached flag is set.
				if (GameController.instance.isInternetAvailable () && Vungle.isAdvertAvailable () && Constants.isVungleAdCached) {
						isVideoAvailable = true;
						textmesh.text = "Watch A Video To Unlock Now";

				} else {
						// In the fallback branch the text is moved to local y 0.
						vedioText.transform.localPosition = new Vector3 (vedioText.transform.localPosition.x, 0, vedioText.transform.localPosition.z);
						isVideoAvailable = false;
						textmesh.text = "Click Here To Unlock\nFor Free In 24 Hrs";
						checkTimerStart (textmesh);
				}
		}

		void checkTimerStart (TextMesh txt)
		{
				// Only the mode recorded in 24HoursMode shows a countdown. TimeStamp holds the
				// unlock time, so difference is seconds remaining; 5400 reads "Unlocks in 1 hrs 30
				// mins".
				if (PlayerPrefs.GetInt ("24HoursMode", 0) == level) {
						double currentDate = Constants.GetCurrentTimeStamp ();
						double date = double.Parse (PlayerPrefs.GetString ("TimeStamp", "0"));
						double difference = date - currentDate;
						
						System.TimeSpan diffSpan = System.TimeSpan.FromSeconds (difference);
						// When both the hour and minute parts are zero or less, the wait is
						// treated as over. A difference of -10 gives Hours 0 and Minutes 0.
						if (diffSpan.Hours <= 0 && diffSpan.Minutes <= 0) {
								// The unlock runs only while the mode's status is 0 or less, but
								// the text reads Mode Unlocked either way.
								if (Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails [level - 1].status <= 0) {
										GameController.instance.UICamera.GetComponent<Gamedata_Manager> ().Unlock_fingoo_subMode ("Score", level);
										if (level == 5) {
												GameObject.Find ("FingooModeSelection").transform.FindChild ("02_rapid_force").FindChild ("00_btn_lock").gameObject.SetActive (false);
										} else if (level == 6) {
												GameObject.Find ("FingooModeSelection").transform.FindChild ("03_transformers-lock").FindChild ("00_btn_lock").gameObject.SetActive (false);
										} else if (level == 7) {
												GameObject.Find ("FingooModeSelection").transform.FindChild ("04_be-a-killer-lock").FindChild ("00_btn_lock").gameObject.SetActive (false);
										}
								}
								txt.text = "Mode Unlocked";
						} else {
								txt.text = "Unlocks in " + diffSpan.Hours + " hrs " + diffSpan.Minutes + " mins";
						}
				}
		}

		void onTouchDownE (Vector2 pos)
		{
				Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
				RaycastHit hit;
				// The ray goes from the UI camera and reaches at most 20 units.
				if (Physics.Raycast (ray, out hit, 20)) {
						if (GameController.instance.isTouchAvailable) {
								// Back and get are matched by a substring of the name, while pay
								// needs an exact name.
								if (hit.transform.name.Contains ("btn_back") && allow_touch) {

										if (Constants.SOUND_STATUS == 0) {
												GameController.instance.OnBtnClickSound ();
										}
										allow_touch = false;
										GameController.instance.AddButtonTouchEffect (hit.transform.gameObject, 0.5f);
										GameController.instance.DisableTouchForDelay (1.0f, true);
										// The 0.5 s delay matches the touch effect length before
										// the popup closes.
										Invoke ("OnClose", 0.5f);

								} else if (hit.transform.name.Contains ("btn_get") && allow_touch) {
										allow_touch = false;
										if (Constants.SOUND_STATUS == 0) {
												GameController.instance.OnBtnClickSound ();
										}
										GameController.instance.AddButtonTouchEffect (hit.transform.gameObject, 0.5f);
										GameController.instance.DisableTouchForDelay (1.0f, true);
										Invoke ("OnFreeCoins", 0.5f);
								} else if (hit.transform.name == "btn_pay" && allow_touch) {
										allow_touch = false;
										if (Constants.SOUND_STATUS == 0) {
												GameController.instance.OnBtnClickSound ();
										}
										GameController.instance.AddButtonTouchEffect (hit.transform.gameObject, 0.5f);
										// Once the wait has run out and the button reads Mode Unlocked, it only closes the popup.
										if (hit.transform.FindChild ("txt_pay").GetComponent<TextMesh> ().text.Equals ("Mode Unlocked")) {
												Destroy (GameController.instance.PopWindow ());
										} else {
												StartCoroutine (OnPayClick ());
										}
								}
						}
				}
		}

		IEnumerator OnPayClick ()
		{
            if (isVideoAvailable)
            {
                GameController.increase_count = 0;
                // Cursor is disabled with no duration while the ad plays; startTimer or the ad
                // callback closes the popup. Only a pause from here on counts for startTimer.
                isApplicationPaused = false;
                Vungle.displayAdvert(false);
                isVideoClick = true;
                Constants.setVideoTimeStamp();
                // Started by name, and it acts only if no pause arrives within its 2 s wait.
                StartCoroutine("startTimer");
                GameController.instance.DisableTouchForDelay(1f, true);
            }
            else
            {
                Destroy(GameController.instance.PopWindow());
                GameController.instance.DisableTouchForDelay(1.0f, true);
                // A value of 0 means no mode is waiting. Only the first requested mode stores its
                // level and an unlock time of now plus ModeUnlockInterval; a later request for any
                // mode gets the other-mode window instead.
                if (PlayerPrefs.GetInt("24HoursMode", 0) == 0)
                {
                    PlayerPrefs.SetInt("24HoursMode", level);
                    PlayerPrefs.SetString("TimeStamp", (Constants.GetCurrentTimeStamp() + Constants.ModeUnlockInterval).ToString());
                    GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/Unlock/Unlock24HoursMoreApps"));
                    LocalNotificationPlugin.setNotification(1440, "Mode Unlocked", Constants.getModeName(level) + " Mode Unlocked! Have Fun With Addictive Gameplay!", "tag", "0", "0");

                }
                else
                {
                    GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/Unlock/Unlock24HoursOtherMode"));
                }
            }
            yield return new WaitForSeconds(0.5f);
		}

		IEnumerator startTimer ()
		{
				yield return new WaitForSeconds (2.0f);
				// A pause within the 2 s means the ad took over, so closing is left to the resume
				// path.
				if (!isApplicationPaused) {
						Invoke ("OnClose", 0.1f);
				}
		}

		void OnApplicationPause (bool pause)
		{
				if (pause) {
						isApplicationPaused = true;
				} else {
						// On resume, back-button use is allowed again.
						GameController.isbackButtonAvailable = true;
						// The 0.2 s delay makes destroyPopupOnResume read isAdEndedEventCalled a
						// little after the resume itself.
						Invoke ("destroyPopupOnResume", 0.2f);
				}
		}

		void destroyPopupOnResume ()
		{
				// Only a resume from a video started here closes the popup.
				if (isVideoClick && !isAdEndedEventCalled) {
						Destroy (GameController.instance.PopWindow ());
				}
		}

		void OnFreeCoins ()
		{

				GameController.logFlurryEvent ("Store", "7_Free_Coins_Click", "Not_Enough_Coins");
				// The popup is closed through back handling first, then the FreeCoins window is
				// pushed in its place.
				GameController.instance.OnBackButtonPressed ();
				GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/FreeCoins"));
		}

		void OnClose ()
		{
				GameController.instance.OnBackButtonPressed ();
		}

		void videoViewed (double timeWatched, double totalDuration)
		{

				// The ad counts only past 80% of its length; for a 30 s ad, more than 24 s must be
				// watched.
				if (timeWatched > 0.8 * totalDuration) {
						isAdEndedEventCalled = true;
						if (level == 5) {
								GameObject.Find ("FingooModeSelection").transform.FindChild ("02_rapid_force").FindChild ("00_btn_lock").gameObject.SetActive (false);
								Gamedata_Manager.mlist_modeDetails [4].status = 1;
						} else if (level == 6) {
								GameObject.Find ("FingooModeSelection").transform.FindChild ("03_transformers-lock").FindChild ("00_btn_lock").gameObject.SetActive (false);
								Gamedata_Manager.mlist_modeDetails [5].status = 1;
						} else if (level == 7) {
								GameObject.Find ("FingooModeSelection").transform.FindChild ("04_be-a-killer-lock").FindChild ("00_btn_lock").gameObject.SetActive (false);
								Gamedata_Manager.mlist_modeDetails [6].status = 1;
						}
	
						// For levels 5 to 7 this repeats the index set just above, and for any
						// other level it is the only status change.
						Gamedata_Manager.mlist_modeDetails [level - 1].status = 1;
						// The popup is popped before the unlock is saved through Gamedata_Manager
						// and the congratulation message is shown.
						DestroyObject (GameController.instance.PopWindow ());
						GameController.instance.UICamera.GetComponent<Gamedata_Manager> ().Unlock_fingoo_subMode ("Score", level);
						GameController.instance.ShowUnlockMessage (Constants.mode_unlocked_msg + " " + Constants.getModeName (level) + ".", level, "Congratulations!");
				}
		}
}
