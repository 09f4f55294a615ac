/*
 * Signs the player in to Google Play Game Services, unlocks the second game mode on a successful
 * sign-in, and gathers leaderboard scores and avatars. A successful sign-in starts a sweep of
 * score requests. Each response, through loadScoresSucceededEvent, stores up to 25 scores and then
 * asks for the next time scope and mode, so the sweep's requests follow one another. When the
 * sweep ends, the avatars queued by LeaderBoard_Event are fetched one at a time by
 * GoogleDownloadImages, each finished by the image event or by a seven-second timeout. Static
 * fields carry progress between calls and are reset by Logout, and googleBtn_pressed tells the
 * sign-in handlers which screen started the request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class googleplaygameservices : MonoBehaviour {
	public static int googleBtn_pressed = 0; // 0 nothing , 1 for unlock , 2 For Main , 3 GameOver Leaderboard, 4  Setting Screen
	public static string googleUser_Id=string.Empty;
	public static bool isLeaderboardFatchData=false;
	/// <summary>
	/// Every fetched score, one entry per player, mode and time scope. It is static, so it outlives
	/// this component, and it is what GoogleLeaderBoard_Fetchdate reads.
	/// </summary>
	private static List<GoogleFriendsData> GoogleLeaderboard_data=new List<GoogleFriendsData>();
	/// <summary>
	/// True during the default sweep over all modes. A single-mode fetch sets it false, and only
	/// Logout sets it back.
	/// </summary>
	private static bool isdefaultCalled=true;
	/// <summary>
	/// Queue of avatar downloads. Index 0 is the request in flight, and it is removed when its
	/// image arrives, is reused, or times out.
	/// </summary>
	private List<GoogleFriendsImages> FriendImages_data=new List<GoogleFriendsImages>();
	public static int fatchTimeScope=0; // 0 for today , 1 for this week , 2 for all time
	private int leaderBoard_called=0;
	/// <summary>
	/// Mode whose scores are being requested. It is 0 once loading has finished, and 8 means no
	/// unlocked mode is left.
	/// </summary>
	private static int leaderBoard_Count=1; // beginning of leaderboard 1 to 7
	private int imagesCouter=0;
	private bool lateImageDue=false; // the request the timeout last gave up on may still answer
	private bool lateImageTaken=false; // an image was dropped as that late answer while the head waited
	/// <summary>
	/// Set when the first full sweep ends. Until then, GetGoogleLeaderboard ignores calls for a
	/// single mode.
	/// </summary>
	public static bool isDataLoadOver=false;
	public static bool isFatchDataCalled=false;
	public static bool isSingleDataFetch=false;

	/// <summary>
	/// Puts the sweep state back to mode 1 and today's scores, so the next sign-in sweeps again
	/// from the start, and discards stored scores and pending avatars.
	/// </summary>
	public  void Logout () {
		leaderBoard_Count=1;
		isdefaultCalled=true;
		fatchTimeScope=0;
		isLeaderboardFatchData=false;
		isDataLoadOver=false;
		isFatchDataCalled=false;
		lateImageDue=false;
		StopCoroutine("GoogleDownloadImages");
		GoogleLeaderboard_data.Clear();
		FriendImages_data.Clear();
		googleUser_Id=string.Empty;
		PlayerPrefs.SetInt("Display_Leaderboard_Type",1);
	}

	private void OnEnable () {
		// Initialisation runs on every enable whatever the marketplace. The handlers below are
		// attached only for the Google marketplace, and OnDisable removes them under the same
		// condition.
		PlayGameServices.init("YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, true);
		if (Constants.MarketPlace == "google") {
			GPGManager.authenticationSucceededEvent += authentication_SuccededEvent;
			GPGManager.authenticationFailedEvent += authentication_FailedEvent;
			GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
			GPGManager.profileImageLoadedAtPathEvent+=HandleprofileImageLoadedAtPathEvent;
		}
	}

	/// <summary>
	/// Records the sign-in in PlayerPrefs, keeps the player id and unlocks the second mode if it is
	/// still locked, then reacts according to googleBtn_pressed. Every place that starts the
	/// leaderboard sweep checks isLeaderboardFatchData first, so the sweep starts at most once
	/// until Logout clears the flag.
	/// </summary>
	private void authentication_SuccededEvent (string obj) {
		if (PlayerPrefs.GetInt("googleLoginDone",0) == 0) {
			if (PlayGameServices.isSignedIn()) {
				// at this poin of time I assume login done succefully.
				PlayerPrefs.SetInt("googleLoginDone",1);
			}
		}
		googleUser_Id=PlayGameServices.getLocalPlayerInfo().playerId;
		if (Gamedata_Manager.mlist_modeDetails!=null) {
			// Entry 1 is the second mode, and a status at or below zero is treated here as locked.
			if (Gamedata_Manager.mlist_modeDetails[1].status <= 0) {
				GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_sawMode("GPGS_Login");
				if (Gamedata_Manager.mlist_modeDetails!=null) {
					Gamedata_Manager.mlist_modeDetails[1].status=1;
				}
				// With the unlock popup open, the popup is told directly. Otherwise a banner
				// slides to y 4.5 over 0.5 s, slides back to 6.02 after 1.5 s, and is destroyed
				// after 2.5 s.
				if (GameObject.Find("mode_unlock_saw")!=null) {
					GameObject.Find("mode_unlock_saw").GetComponent<s_UnlockSawMode>().authentication_Succeded();
					if (!isLeaderboardFatchData) {
						isLeaderboardFatchData=true;
						GetGoogleLeaderboard(0);
					}
				} else {
					GameObject go=GameController.instance.SpawnUIWindowFromResources("Prefabs/Unlock/UnlockBanner");
					TextMesh txt=go.transform.FindChild("02_Text").GetComponent<TextMesh>();
					txt.fontSize=80;
					txt.text = Constants.mode_unlocked_msg+"\nSaw Mode.";
					iTween.MoveTo(go, iTween.Hash("y", 4.5f, "time", 0.5f,"EaseType", iTween.EaseType.linear));
					iTween.MoveTo(go, iTween.Hash("y", 6.02f, "delay", 1.5f, "time", 0.5f,"EaseType", iTween.EaseType.linear));
					Destroy(go, 2.5f); go=null;
				}
			}
		}
		if (googleBtn_pressed == 1) {
			GameController.logFlurryEvent("Social","1_G+_Login", "SawMode_Unlock");
			googleBtn_pressed = 0 ;
		} 
		else if (googleBtn_pressed == 2) {
			GameController.instance.ShowMessage(Constants.google_login_success_msg,"Congratulations!");
			GameController.logFlurryEvent("Social","1_G+_Login", "Main_Screen");
			if (!isLeaderboardFatchData) {
				isLeaderboardFatchData=true;
				GetGoogleLeaderboard(0);
			}
			googleBtn_pressed = 0 ;
			if (GameObject.Find("MainScreen")) {
				GameObject.Find("MainScreen").GetComponent<MainScreen>().Enable_Click ();
			}
		} 
		else if (googleBtn_pressed == 3) {
			if (!isLeaderboardFatchData) {
				isLeaderboardFatchData=true;
				GetGoogleLeaderboard(0);
			}
			GameController.instance.ShowMessage(Constants.google_login_success_msg,"Congratulations!");
			GameController.logFlurryEvent("Social","1_G+_Login", "Game_Over");
			if (GameObject.Find("ClassicGameOver")!=null) {
				GameObject.Find("ClassicGameOver").GetComponent<ClassicGameOver>().SetCharacterPosition();
				StartCoroutine(GameObject.Find("ClassicGameOver").GetComponent<ClassicGameOver>().Display_FBContainer());
			}
			googleBtn_pressed = 0 ;
		} 
		else if (googleBtn_pressed == 4) {
			if (GameObject.Find("setting_screen")!=null) {
				GameController.logFlurryEvent("Social","1_G+_Login", "Setting_Screen");
				GameController.instance.ShowMessage(Constants.google_login_success_msg,"Congratulations!");
				GameObject.Find("setting_screen").GetComponent<SettingsScreen>().GoogleLoginSuccessfully ();
				googleBtn_pressed = 0 ;
				if (!isLeaderboardFatchData) {
					isLeaderboardFatchData=true;
					GetGoogleLeaderboard(0);
				}
			}
		}
		// Cleared again because branch 4 clears it only when the settings screen exists.
		googleBtn_pressed = 0 ;
		if (GameObject.Find("MainScreen")!=null) {
			tk2dSprite sp=GameObject.Find("MainScreen").transform.FindChild("09_btnleaderboard").FindChild("00_btn").GetComponent<tk2dSprite>();
			// The button gets the sprite whose name has login replaced by logout, so a sprite
			// under that name must exist.
			sp.spriteId = sp.GetSpriteIdByName(sp.CurrentSprite.name.Replace("login","logout"));
		}
		// Covers googleBtn_pressed 0, and branch 4 without a settings screen, so the sweep still
		// starts.
		if (!isLeaderboardFatchData) {
			isLeaderboardFatchData=true;
			GetGoogleLeaderboard(0);
		}
	}

	/// <summary>
	/// Reports a failed sign-in to whichever screen is open and re-enables its clicks. With
	/// googleBtn_pressed 0, no message is shown.
	/// </summary>
	private void authentication_FailedEvent (string obj) {
		if (googleBtn_pressed >= 0) {
			if (GameObject.Find("mode_unlock_saw")!=null) {
				GameObject.Find("mode_unlock_saw").GetComponent<s_UnlockSawMode>().authentication_FailedEvent();
			}
			if (googleBtn_pressed == 2 || googleBtn_pressed == 3 || googleBtn_pressed == 1) {
				GameController.instance.ShowMessage(Constants.google_login_Failed_msg,"Oops!");
			} else if (googleBtn_pressed == 4) {
				if (GameObject.Find("setting_screen")!=null) {
					GameController.instance.ShowMessage(Constants.google_login_Failed_msg,"Oops!");
					GameObject.Find("setting_screen").GetComponent<SettingsScreen>().google_txt.text="Login";
					GameObject.Find("setting_screen").GetComponent<SettingsScreen>().GoogleLoginSuccessfully ();
				}
			}
			if (GameObject.Find("MainScreen")) {
				GameObject.Find("MainScreen").GetComponent<MainScreen>().Enable_Click ();
			}
			googleBtn_pressed = 0 ;
		}
	}

	private void OnDisable () {
		if (Constants.MarketPlace == "google") {
			GPGManager.authenticationSucceededEvent -= authentication_SuccededEvent;
			GPGManager.authenticationFailedEvent -= authentication_FailedEvent;
			GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
			GPGManager.profileImageLoadedAtPathEvent -= HandleprofileImageLoadedAtPathEvent;
		}
	}

	#region Leaderboard
	/// <summary>
	/// Requests one leaderboard page for mode leaderBoard_Count and scope fatchTimeScope. Modeid 0
	/// continues the default sweep. A nonzero Modeid asks for that one mode and is ignored until
	/// the first sweep has ended. Only a call at scope 0 switches to the given mode and ends the
	/// default sweep, so the follow-up calls for scopes 1 and 2 keep that mode. A count outside 1
	/// to 7 leaves the id empty.
	/// </summary>
	public static void GetGoogleLeaderboard( int Modeid=0 ) {
		bool flag=true;
		isSingleDataFetch=false;
		if (Modeid!=0) {
			flag=false;
			if (isDataLoadOver) {
				flag=true;
			}
		}
		if (PlayGameServices.isSignedIn()) {
			if (flag) {
				// We need to get scores for all modes.. 1-7
				if (Modeid!=0 && fatchTimeScope==0) {
					isdefaultCalled=false;
					leaderBoard_Count=Modeid;
				}
				string id=string.Empty;
				if (leaderBoard_Count == 1) {
					id="LEADERBOARD_ID_MODE_1";
				} 
				else if (leaderBoard_Count == 2) {
					id="LEADERBOARD_ID_MODE_2";
				}
				else if (leaderBoard_Count == 3) {
					id="LEADERBOARD_ID_MODE_3";
				} 
				else if (leaderBoard_Count == 4) {
					id="LEADERBOARD_ID_MODE_4";
				} 
				else if (leaderBoard_Count == 5) {
					id="LEADERBOARD_ID_MODE_5";
				} 
				else if (leaderBoard_Count == 6) {
					id="LEADERBOARD_ID_MODE_6";
				} 
				else if (leaderBoard_Count == 7) {
					id="LEADERBOARD_ID_MODE_7";
				}
				// A scope outside 0 to 2 sends no request, and then no response comes to drive the
				// next step.
				if (fatchTimeScope == 0) {
					PlayGameServices.loadScoresForLeaderboard(id, GPGLeaderboardTimeScope.Today, false, false);
				} 
				else if (fatchTimeScope == 1) {
					PlayGameServices.loadScoresForLeaderboard(id, GPGLeaderboardTimeScope.ThisWeek, false, false);
				} 
				else if (fatchTimeScope == 2) {
					PlayGameServices.loadScoresForLeaderboard(id, GPGLeaderboardTimeScope.AllTime, false, false);
				}
			}
		}
	}

	/// <summary>
	/// Returns the 1-based number of the first mode, from ModeId on, whose status is 1, or 8 when
	/// there is none. For example, ModeId 3 with entry 2 locked and entry 3 unlocked returns 4. The
	/// scan starts at index ModeId-1, so ModeId must be at least 1.
	/// </summary>
	private int CheckModeStatus (int  ModeId) {
		for (int i=ModeId-1;i< Gamedata_Manager.mlist_modeDetails.Count;i++ ) {
			if (Gamedata_Manager.mlist_modeDetails[i].status == 1) {
				return i+1;
			}
		}
		return 8;
	}

	/// <summary>
	/// Stores the page, then moves on through scopes 0, 1 and 2 of one mode, then to the next
	/// unlocked mode. From mode 1 the pages are (1,0), (1,1) and (1,2); then the scope wraps to 0
	/// and CheckModeStatus(2) picks the next unlocked mode. After mode 7, CheckModeStatus(8) gives
	/// 8 and the sweep ends. A single-mode fetch stops after its scope 2 page.
	/// </summary>
	private void loadScoresSucceededEvent (List<GPGScore> scores) {
		leaderBoard_called=1;
		// Must run before the counters move, because LeaderBoard_Event keys entries by the current
		// leaderBoard_Count and fatchTimeScope.
		LeaderBoard_Event(scores);
		if (leaderBoard_Count < 8 && isdefaultCalled) {
			fatchTimeScope++;
			if (fatchTimeScope > 2) {
				fatchTimeScope=0;
				leaderBoard_Count++;
				leaderBoard_Count=CheckModeStatus(leaderBoard_Count);
			}
			if (leaderBoard_Count < 8) {
				GetGoogleLeaderboard(0);
			}
			else {
				fatchTimeScope=0;
				leaderBoard_Count=0;
			}
		} 
		else {
			fatchTimeScope++;
			if (fatchTimeScope > 2) {
				fatchTimeScope=0;
				leaderBoard_Count=0;
			}
			else {
				GetGoogleLeaderboard(leaderBoard_Count);
			}
		}
		// Both branches set the count to 0 when loading ends. The flags then let single-mode
		// fetches through, and avatar downloads begin.
		if (leaderBoard_Count == 0) {
			isDataLoadOver=true;
			isFatchDataCalled=true;
			isSingleDataFetch=true;
			fatchTimeScope=0;
			StartCoroutine("GoogleDownloadImages");
		}
	}

	/// <summary>
	/// Merges the first 25 scores at most. A player already stored for this mode and scope gets the
	/// new value, plus another avatar request if no image has loaded yet. Any other player gets a
	/// new entry. A null avatar URL queues nothing.
	/// </summary>
	void LeaderBoard_Event (List<GPGScore> scores) {
		int size=scores.Count;
		if (scores.Count > 25) {
			size=25;
		}
		for (int i=0;i< size;i++) {
			int index=GoogleLeaderboard_data.FindIndex(f=>f.id==scores[i].playerId && f.ModeId==leaderBoard_Count && f.timeScope == fatchTimeScope);
			if (index > -1) {
				GoogleLeaderboard_data[index].level=scores[i].value;
				if (!GoogleLeaderboard_data[index].isImageLoaded) {
					if (scores[i].avatarUrl != null) {
						GoogleFriendsImages gfi=new GoogleFriendsImages(scores[i].playerId,scores[i].avatarUrl, leaderBoard_Count,fatchTimeScope);
						FriendImages_data.Add(gfi);
					}
				}
			}
			else {
				GoogleFriendsData gfd=new GoogleFriendsData(scores[i].playerId,scores[i].displayName, scores[i].value, scores[i].avatarUrl, leaderBoard_Count, fatchTimeScope);
				GoogleLeaderboard_data.Add(gfd);
				if (scores[i].avatarUrl != null) {
					GoogleFriendsImages gfi=new GoogleFriendsImages(scores[i].playerId,scores[i].avatarUrl, leaderBoard_Count,fatchTimeScope);
					FriendImages_data.Add(gfi);
				}
			}
		}
	}

	/// <summary>
	/// One player's score in one mode and time scope, with its avatar state. The first constructor
	/// keeps the avatar URL for a fresh score. The second copies the loaded image state and leaves
	/// profileUrl null.
	/// </summary>
	public class GoogleFriendsData {
		public double level;
		public string id;
		public string name;
		public string profileUrl;
		public Texture2D photoTexture;
		public bool isImageLoaded;
		public int ModeId;
		public int timeScope; // 0 for today,1 for this week 2 for all time

		public GoogleFriendsData(string _id,string _name,double _level,string _profileUrl,int _modeId,int _timeScope) {
			this.id=_id;
			this.name=_name;
			this.level=_level;
			this.profileUrl=_profileUrl;
			this.ModeId=_modeId;
			this.timeScope=_timeScope;
		}

		public GoogleFriendsData(string _id,string _name,double _level,bool _isImageLoaded,Texture2D _photo,int _modeId,int _timeScope) {
			this.id=_id;
			this.name=_name;
			this.level=_level;
			this.isImageLoaded=_isImageLoaded;
			this.photoTexture=_photo;
			this.ModeId=_modeId;
			this.timeScope=_timeScope;
		}
	}

	/// <summary>
	/// An avatar request: the URL to load and the player, mode and scope of the entry that receives
	/// the image.
	/// </summary>
	public class GoogleFriendsImages {
		public string id=string.Empty;
		public string profileUrl=string.Empty;
		public int modeid;
		public int timeScope;

		public GoogleFriendsImages(string _id,string _profileUrl, int _modeid, int _timeScope) {
			this.id=_id;
			this.profileUrl=_profileUrl;
			this.modeid=_modeid;
			this.timeScope=_timeScope;
		}
	}

	/// <summary>
	/// Returns copies of all entries for Mode_Id with a nonzero score, across all three time
	/// scopes. The copies are new objects, so changing them leaves the stored list alone, but
	/// photoTexture still refers to the same Texture2D.
	/// </summary>
	public static List<GoogleFriendsData>  GoogleLeaderBoard_Fetchdate (int Mode_Id) {
		List<GoogleFriendsData> gd=new  List<GoogleFriendsData>();
		List<GoogleFriendsData> tempList=GoogleLeaderboard_data.FindAll(fdate => fdate.ModeId == Mode_Id && fdate.level != 0);
		foreach (GoogleFriendsData tempGd in tempList) {
			GoogleFriendsData gfd=new GoogleFriendsData(tempGd.id,tempGd.name,tempGd.level,tempGd.isImageLoaded,tempGd.photoTexture,tempGd.ModeId,tempGd.timeScope);
			gd.Add(gfd);
		}
		return gd;
	}

	#endregion
	static void MakeList () {
		for (int i=0;i<3;i++) {
			for (int j=UnityEngine.Random.Range(1,15),counter=0;counter<j;counter++) {
				GoogleFriendsData gd=new GoogleFriendsData("123"+i+counter ,"Abc",1525, false,null,1,i);
			}
		}
	}

	#region Download Images
	/// <summary>
	/// Handles the head of FriendImages_data. It first reuses a texture already loaded for the same
	/// player in an entry with ModeId 0; this is tried for heads of other modes and for ModeId 0
	/// heads at scope 1 or 2. Otherwise it requests the image and starts the timeout, and the image
	/// handler or GoogleDownloadImagesCounter then removes the head and restarts this coroutine.
	/// Reused heads and blank or null URLs are removed at once. It stops when signed out or when
	/// the queue is empty.
	/// </summary>
	IEnumerator GoogleDownloadImages () {
		// Stops a timeout left from the previous head so it cannot drop the new one.
		StopCoroutine("GoogleDownloadImagesCounter");
		if (PlayGameServices.isSignedIn()) {
			if (FriendImages_data!=null && FriendImages_data.Count>0) {
				if (FriendImages_data[0].profileUrl!=null && FriendImages_data[0].profileUrl.Trim() != string.Empty) {
					bool isImageFound = false;
					int ModeId = FriendImages_data[0].modeid;
					if (FriendImages_data[0].modeid!=0) {		
						int  index=GoogleLeaderboard_data.FindIndex(f=> f.id==FriendImages_data[0].id && f.ModeId==0);
						if (index > -1) {
							int  indext=GoogleLeaderboard_data.FindIndex(f=> f.id==FriendImages_data[0].id && f.ModeId==FriendImages_data[0].modeid && f.timeScope== FriendImages_data[0].timeScope);
							if (indext > -1) {
								if (GoogleLeaderboard_data[index].isImageLoaded) {
									isImageFound=true;
									GoogleLeaderboard_data[indext].photoTexture=GoogleLeaderboard_data[index].photoTexture;
									GoogleLeaderboard_data[indext].isImageLoaded=true;
								}
							}
						}
					}
					else {
						if (FriendImages_data[0].timeScope!=0) {
							int  index=GoogleLeaderboard_data.FindIndex(f=> f.id==FriendImages_data[0].id && f.ModeId==0);
							if (index > -1) {
								int  indext=GoogleLeaderboard_data.FindIndex(f=> f.id==FriendImages_data[0].id && f.ModeId==FriendImages_data[0].modeid && f.timeScope== FriendImages_data[0].timeScope);
								if (indext > -1) {
									if (GoogleLeaderboard_data[index].isImageLoaded) {
										isImageFound=true;
										GoogleLeaderboard_data[indext].photoTexture=GoogleLeaderboard_data[index].photoTexture;
										GoogleLeaderboard_data[indext].isImageLoaded=true;
									}
								}
							}	
						}
					}
					if (!isImageFound) {
						if (PlayGameServices.isSignedIn()) {
							PlayGameServices.loadProfileImageForUri(FriendImages_data[0].profileUrl);
						}
						else {
							FriendImages_data.RemoveAt(0);
							StopCoroutine("GoogleDownloadImages");
							StopCoroutine("GoogleDownloadImagesCounter");
							StartCoroutine("GoogleDownloadImages");
						}
						// A new wait begins with nothing yet dropped as a late answer.
						lateImageTaken=false;
						StartCoroutine("GoogleDownloadImagesCounter");
					}
					else {
						FriendImages_data.RemoveAt(0);
						StopCoroutine("GoogleDownloadImages");
						StartCoroutine("GoogleDownloadImages");
					}
					yield return new WaitForSeconds (0.1f);
				}
				else {
					FriendImages_data.RemoveAt(0);
					StopCoroutine("GoogleDownloadImages");
					StartCoroutine("GoogleDownloadImages");
				}
			}
		}
	}

	void HandleprofileImageLoadedAtPathEvent (string obj) {
		// make texture and update in google leaderboard_data for for counter.. 
		if (lateImageDue) {
			// The first image after a timeout is taken as the late answer of the request given up
			// on, not the queue head's, even when it comes while signed out.
			lateImageDue=false;
			lateImageTaken=true;
			File.Delete(obj);
			return;
		}
		// When signed out, the image is ignored and its file kept, and the pending timeout later
		// drops the head.
		if (PlayGameServices.isSignedIn()) {
			// LoadImage replaces the 96 by 96 starting size with the image's own size.
			byte[] fileData=File.ReadAllBytes(obj);
			Texture2D texture=new Texture2D(96,96,TextureFormat.RGBA32,false);
			texture.LoadImage(fileData);
			// With a late answer skipped above, the loaded image belongs to the current queue head.
			if (FriendImages_data.Count > 0) {
				int index=GoogleLeaderboard_data.FindIndex(f=>f.id==FriendImages_data[0].id && f.ModeId==FriendImages_data[0].modeid && f.timeScope == FriendImages_data[0].timeScope);
				if (index > -1) {
					GoogleLeaderboard_data[index].photoTexture=texture;
					GoogleLeaderboard_data[index].isImageLoaded=true;
				}
			}
			// The file is deleted whether or not a matching entry was found.
			File.Delete(obj);
			if (FriendImages_data.Count >0) {
				FriendImages_data.RemoveAt(0);
			}
			StopCoroutine("GoogleDownloadImagesCounter");
			StartCoroutine("GoogleDownloadImages");
		}
	}

	/// <summary>
	/// Timeout for the head's request. After 7 seconds without an image, it drops the head and
	/// starts on the next one.
	/// </summary>
	IEnumerator GoogleDownloadImagesCounter () {
		yield return new WaitForSeconds (7);
		StopCoroutine("GoogleDownloadImagesCounter");
		if (FriendImages_data.Count >0) {
			// The head's request may still answer late. If an image was already dropped as a late
			// answer during this wait, it may have been the head's own (the request before never
			// answered), so nothing is taken as due and one lost request does not drop every image.
			lateImageDue=!lateImageTaken;
			FriendImages_data.RemoveAt(0);
			StartCoroutine("GoogleDownloadImages");
		}
	}
	#endregion
}
