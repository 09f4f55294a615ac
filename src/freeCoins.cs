using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class freeCoins : MonoBehaviour
{
	bool isYoutubeCalled	= false;
	private Transform Clicked_object;
	int reward_value = 0;
	string result_type;
	private bool allow_touch = true;
	
	int FBClickValue = 0;
	float delay = 1f;
	bool isFacebookLikeCalled = false;
	bool isTwitterFollowUsCalled = false;
	
	GameObject FBLoadingbar = null;
	
	#region rewards value
	int invite_reward;
	int post_reward;
	int like_reward;
	int tweet_reward;
	int follow_reward;
	int video_reward;
	#endregion

	void OnEnable() {
		Gesture.onTouchDownE       += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;

		GameController.shop_count++;
		PlayerPrefs.SetInt("shop_count",GameController.shop_count);
	}

	void OnDisable() {
		Gesture.onTouchDownE       -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;

		if(Gamedata_Manager.mlist_modeDetails!=null){
			if(Gamedata_Manager.mlist_modeDetails[1].status<=0 || Gamedata_Manager.mlist_modeDetails[2].status<=0 || Gamedata_Manager.mlist_modeDetails[3].status<=0) {
				if(GameController.instance.isInternetAvailable() && PlayerPrefs.GetInt("AnyInAppDone",0)==0)
					Constants.showInterstitialAd();
			}
		}
		GameController.instance.UpdateGameCurrencyFromConstans ();
	}

	// Use this for initialization
	void Start ()
	{		
		invite_reward		= 20000;
		post_reward			= 10000;
		like_reward			= 7500;
		tweet_reward		= 15000;
		follow_reward		= 10000;
		video_reward		= 7500;

		#region show rewords
		var mContainer = transform.FindChild("Container");
		mContainer.FindChild("btn_FB_like").FindChild("price_val").GetComponent<TextMesh>().text = like_reward.ToString("##,#",CultureInfo.InvariantCulture);
		mContainer.FindChild("btn_FB_post").FindChild("price_val").GetComponent<TextMesh>().text = post_reward.ToString("##,#",CultureInfo.InvariantCulture);
		mContainer.FindChild("btn_tw_follow").FindChild("price_val").GetComponent<TextMesh>().text = follow_reward.ToString("##,#",CultureInfo.InvariantCulture);
		mContainer.FindChild("btn_tw_tweet").FindChild("price_val").GetComponent<TextMesh>().text = tweet_reward.ToString("##,#",CultureInfo.InvariantCulture);
		mContainer.FindChild("btn_video").FindChild("price_val").GetComponent<TextMesh>().text = video_reward.ToString("##,#",CultureInfo.InvariantCulture);
		#endregion

		#region if already rewareded
		if(PlayerPrefs.GetInt("FacebookLike_mode",0) == 1) {
			Clicked_object=transform.FindChild("Container").FindChild("btn_FB_like");result_type = "FB_Like";OnTrueResult(1);}
		
		if(PlayerPrefs.GetInt("FacebookPost_mode",0) >= 1) {
			Clicked_object=transform.FindChild("Container").FindChild("btn_FB_post");result_type = "FB_Post";OnTrueResult(1);}
		
		if(PlayerPrefs.GetInt("Twitter_Twitter_Follow_mode",0) >= 1) {
			Clicked_object=transform.FindChild("Container").FindChild("btn_tw_follow");result_type = "TW_Follow";OnTrueResult(1);}
		
		if(PlayerPrefs.GetInt("Twitter_Tweet_mode",0) == 1) {
			Clicked_object=transform.FindChild("Container").FindChild("btn_tw_tweet");result_type = "TW_Tweet";OnTrueResult(1);}
		
		if(PlayerPrefs.GetInt("Video",0) == 1) {
			Clicked_object=transform.FindChild("Container").FindChild("btn_video");result_type = "Video";OnTrueResult(1);}
		#endregion
	}

	void OnSuccess(bool result) {
		if(result){
			if(reward_value != 0) { 
				Constants.coins += reward_value;
				GameController.instance.UpdateGameCurrencyFromConstans();
				if(GameObject.Find("Shopscreen")!=null)
					GameObject.Find("Shopscreen").GetComponent<s_shopScreen>().update_currancy();
			}
			OnTrueResult(0);
		}
	}

	void OnTrueResult(int called_from_Start) {
		if(result_type.Contains("FB_Like")) {
			PlayerPrefs.SetInt("FacebookLike_mode",1);
		}
		else if(result_type.Contains("FB_Post")) {  
			PlayerPrefs.SetInt("FacebookPost_mode",1);
		}
		else if(result_type.Contains("See_Offers")) { 
			PlayerPrefs.SetInt("See_Offers",1);
		}
		else if(result_type.Contains("Email")) { 
			PlayerPrefs.SetInt("Email",1);
		}
		else if(result_type.Contains("TW_Tweet")) {
			PlayerPrefs.SetInt("Twitter_Tweet_mode",1);
		}
		else if(result_type.Contains("TW_Follow")) {
			PlayerPrefs.SetInt("Twitter_Twitter_Follow_mode",1);
		}
		else if(result_type.Contains("FB_Invite")) {
			PlayerPrefs.SetInt("Facebook_Invite_mode",1);
		}
		else if(result_type.Contains("Video")) {
			PlayerPrefs.SetInt("Video",1);
		}

		if(Clicked_object!=null) {
			Clicked_object.FindChild("btn_orange").FindChild("check").gameObject.SetActive(true);
			Clicked_object.FindChild("btn_orange").FindChild("thumb").gameObject.SetActive(false);
			Clicked_object.FindChild("price_val").gameObject.SetActive(false);
			Clicked_object.GetComponent<BoxCollider>().enabled=false;
			Clicked_object = null;
		}

		if(called_from_Start == 0) {
			GameController.instance.ShowMessage("You've Earned FREE "+reward_value+" Coins.","Congratulations");
		}

		if(Gamedata_Manager.mlist_modeDetails!=null) {
			if(Gamedata_Manager.mlist_modeDetails[2].status<=0 && PlayerPrefs.GetInt("FacebookLike_mode",0) == 1 && PlayerPrefs.GetInt("FacebookPost_mode",0) == 1 && PlayerPrefs.GetInt("Facebook_Invite_mode",0) >= 1) {
				GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_other_mode("FreeCoins");
				showUnlockMessage("Fun Mode");
			}
			
			if(Gamedata_Manager.mlist_modeDetails[3].status<=0 && PlayerPrefs.GetInt("Twitter_Tweet_mode",0) == 1 && PlayerPrefs.GetInt("Twitter_Twitter_Follow_mode",0) == 1) {
				GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_fingoo_mode("FreeCoins");
				
				if(GameObject.Find("FingooModeSelection")!=null) {
					GameObject.Find("FingooModeSelection").transform.FindChild("01_survival").FindChild("00_btn_lock").gameObject.SetActive(false);
				}
				
				showUnlockMessage("Survival Mode");
			}
		}
	}

	void OnBtnClick(Transform hit) {
		if(Constants.SOUND_STATUS == 0)
			GameController.instance.OnBtnClickSound();
		
		allow_touch = false;
		Invoke("Enable_Click",delay/2);
		GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,delay/2);
		GameController.instance.DisableTouchForDelay(delay, true);
	}
	
	void showUnlockMessage(string Mode_name) {
		GameObject UnloackBanner = GameController.instance.SpawnUIWindowFromResources("Prefabs/Unlock/UnlockBanner");
		TextMesh mTextMash = UnloackBanner.transform.FindChild("02_Text").GetComponent<TextMesh>();
		mTextMash.fontSize = 80;
		mTextMash.text = Constants.mode_unlocked_msg+"\n"+Mode_name+".";
		iTween.MoveTo(UnloackBanner, iTween.Hash("y", 4.50f , "time", 0.50f, "EaseType", iTween.EaseType.linear)); 
		iTween.MoveTo(UnloackBanner,iTween.Hash("y", 6.02f, "delay", 1.50f,   "time", 0.50f,"EaseType", iTween.EaseType.linear)); 
		Destroy(UnloackBanner,2.50f);
		UnloackBanner = null;
	}
	
	private void onTouchDownE(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit, 20f))	{
			if(hit.transform.name.Contains("btn_FB_like") && allow_touch && PlayerPrefs.GetInt("FacebookLike",0) == 0) {
				OnBtnClick(hit.transform);
				Clicked_object = hit.transform;
				reward_value	= like_reward;
				result_type		= "FB_Like";
				FBClickValue	= 2;
				StartCoroutine(OnFB_Like());
			}
			else if(hit.transform.name.Contains("btn_FB_post") && allow_touch && PlayerPrefs.GetInt("FacebookPost",0) == 0) {
				OnBtnClick(hit.transform);
				Clicked_object = hit.transform;
				reward_value 	= post_reward;
				result_type		= "FB_Post";
				FBClickValue	= 3;
				StartCoroutine(OnFB_Post());
			}
			else if(hit.transform.name.Contains("btn_tw_follow") && allow_touch && PlayerPrefs.GetInt("Twitter_Twitter_Follow_mode",0) == 0) {
				OnBtnClick(hit.transform);
				Clicked_object = hit.transform;
				reward_value	= follow_reward;
				result_type		= "TW_Follow";
				StartCoroutine(On_TW_Follow());
			}
			else if(hit.transform.name.Contains("btn_tw_tweet") && allow_touch && PlayerPrefs.GetInt("Twitter_Tweet_mode",0) == 0) {
				OnBtnClick(hit.transform);
				Clicked_object = hit.transform;
				reward_value	= tweet_reward;
				result_type		= "TW_Tweet";
				StartCoroutine(OnTW_Tweet());
			}
			else if(hit.transform.name.Contains("btn_video") && allow_touch && PlayerPrefs.GetInt("Video",0) == 0) {
				OnBtnClick(hit.transform);
				Clicked_object = hit.transform;
				reward_value 	= video_reward;
				result_type		= "Video";
				StartCoroutine(OnVideo());
			}
			else if(hit.transform.name.Contains("btn_FB_invite") && allow_touch) {
				OnBtnClick(hit.transform);
				FBClickValue	= 1;
				StartCoroutine(On_FB_Invite());
			}
			else if(hit.transform.name.Contains("btn_close_coins") && allow_touch) {
				OnBtnClick(hit.transform);
				Invoke("OnClose",delay/2);
			}
		}
	}

	IEnumerator OnFB_Like() {
		yield return new WaitForSeconds(delay/2);   
		if(GameController.instance.isInternetAvailable()) {		
			if(FacebookHelper.facebookInstance.IsUserLogedIn()) {
				CheckforPageLiked();
			} else {
				OnFBLogin();
			}
		} else {
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}
	// to check PageLiked
	public void CheckforPageLiked()
	{
		if(FBLoadingbar==null) { 
			FBLoadingbar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Loading/Loading");
			FBLoadingbar.transform.parent		= transform;
			FBLoadingbar.transform.localPosition= new Vector3(0,0,-1);
		}
		FacebookHelper.facebookInstance.pageLiked(PageLikeCheckResult);
	}
	
	void PageLikeCheckResult(bool isresult)
	{
		if(FBLoadingbar!=null) {
			Destroy(FBLoadingbar);
			FBLoadingbar = null;		
		}
		if(isresult) {
			#if UNITY_EDITOR
			#else
			GameController.logFlurryEvent("Store","4_Free_Coins","Like_Us_On_Facebook");
			GameController.logFlurryEvent("Social","5_Like_Us_On_Facebook","Free_Coins");
			#endif
			OnSuccess(true);
		} 
		else
		{
			isFacebookLikeCalled = true;
			Application.OpenURL("http://www.facebook.com/examplepage");
		}
	}

	void OnApplicationPause(bool isPause)
	{		
		if(!isPause) {
			if(isFacebookLikeCalled) {
				isFacebookLikeCalled = false;
				FacebookHelper.facebookInstance.pageLiked(PageLikeResult);	
			} else if(isYoutubeCalled) {
				isYoutubeCalled = false;
				OnSuccess(true);
			}
            else if(isTwitterFollowUsCalled)
            {
				isTwitterFollowUsCalled = false;
			}
		}	
	}
	
	void PageLikeResult(bool isresult)
	{
		if(isresult) {
			#if UNITY_EDITOR
			#else
			GameController.logFlurryEvent("Store","4_Free_Coins","Like_Us_On_Facebook");
			GameController.logFlurryEvent("Social","5_Like_Us_On_Facebook","Free_Coins");
			#endif
			OnSuccess(true);
		} 
	}
	
	void OnFBLogin() {
		if(GameController.instance.isInternetAvailable()) {
			FBLoadingbar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Loading/Loading");
			FBLoadingbar.transform.parent 		= transform;
			FBLoadingbar.transform.localPosition= new Vector3(0,0,-1);
			
			GameController.instance.UICamera.GetComponent<FacebookHelper>().Login(delegate(bool IsUserLogedIn) {	
				// A popup closed during the login is gone, with its loading bar.
				if(this == null)
					return;
				FBLoadingbar = transform.FindChild("Loading") != null ? transform.FindChild("Loading").gameObject : null;
				if(FBLoadingbar!=null) {
					Destroy(FBLoadingbar);
					FBLoadingbar = null;					
				}
				if(IsUserLogedIn) {
					#if UNITY_EDITOR
					#else
					GameController.logFlurryEvent("Social","2_Facebook_Login","FREE_Coins");
					#endif
					if(FBClickValue == 1) {
						StartCoroutine(On_FB_Invite());
					} else if(FBClickValue == 2) {
						StartCoroutine(OnFB_Like());
					} else if(FBClickValue == 3) {
						StartCoroutine(OnFB_Post());
					}
				}
			});
		} else {
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

	IEnumerator OnFB_Post() {
		yield return new WaitForSeconds(delay/2);
		if(GameController.instance.isInternetAvailable()) {
			if(FacebookHelper.facebookInstance.IsUserLogedIn()) {
				FBLoadingbar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Loading/Loading");
				FBLoadingbar.transform.parent 		= transform;
				FBLoadingbar.transform.localPosition= new Vector3(0,0,-1);
				string MessagetoDisplay = "This is hard, but loving the game. Addicted to Finger Slayer! http://short.example/game"; 
				string MessageTitle = "Finger Slayer";

				FacebookHelper.facebookInstance.Post(MessagetoDisplay,Constants.FB_StoreLink,"Finger Slayer","http://images.example/finger-slayer-iphone.jpg",MessageTitle,PostHandler);
			} else {
				OnFBLogin();
			}
		} else {
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

    void PostHandler(string PostId)
    {
        if (FBLoadingbar != null)
        {
            Destroy(FBLoadingbar);
            FBLoadingbar = null;
        }

        if (PostId.Trim().Length > 0)
        {
#if UNITY_EDITOR
#else
			GameController.logFlurryEvent("Store","4_Free_Coins","Post_On_Facebook");
			GameController.logFlurryEvent("Social","4_Share_On_Facebook","Free_Coins");
#endif
            OnSuccess(true);
        }
    }
    void PostHandler1(bool isresult)
    {
        if (FBLoadingbar != null)
        {
            Destroy(FBLoadingbar);
            FBLoadingbar = null;
        }

        if (isresult)
        {
#if UNITY_EDITOR
#else
			GameController.logFlurryEvent("Store","4_Free_Coins","Post_On_Facebook");
			GameController.logFlurryEvent("Social","4_Share_On_Facebook","Free_Coins");
#endif
            OnSuccess(true);
        }
    }

	IEnumerator On_FB_Invite() {
		yield return new WaitForSeconds(delay/2);		
		if(GameController.instance.isInternetAvailable()) {
			if(FacebookHelper.facebookInstance.IsUserLogedIn()) {
				GameController.instance.OnBackButtonPressed();
				GameObject Temp = GameController.instance.SpawnUIWindowFromResources("Prefabs/InviteFriends/supportYourFriends");
				Temp.GetComponent<s_FBInviteFriend>().called_screen = "FreeCoins";
				GameController.instance.PushWindow(Temp);
				Temp = null;
			} else {
				OnFBLogin();
			}
		} else {
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

	IEnumerator OnTW_Tweet() {
		yield return new WaitForSeconds(delay/2);
		if(GameController.instance.isInternetAvailable()) {
			if(!FacebookHelper.twitterInstance.isUserLoggin()) {
				FBLoadingbar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Loading/Loading");
				FBLoadingbar.transform.parent 		= transform;
				FBLoadingbar.transform.localPosition= new Vector3(0,0,-1);
				FacebookHelper.twitterInstance.Login(delegate(bool IsUserLogedIn) {	
					if(this == null)
						return;
					if(FBLoadingbar!=null){
						Destroy(FBLoadingbar);
						FBLoadingbar = null;
					}	
					
					if(IsUserLogedIn) {
						TwitterPost();
					}
				});
			} else {
				TwitterPost();
			}
		} else {
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

	void TwitterPost() {
		FBLoadingbar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Loading/Loading");
		FBLoadingbar.transform.parent 		= transform;
		FBLoadingbar.transform.localPosition= new Vector3(0,0,-1);
		FacebookHelper.twitterInstance.PostDialog(string.Empty,delegate(bool isShare) {	
			if(FBLoadingbar!=null) {
				Destroy(FBLoadingbar);
				FBLoadingbar = null;			
			}
			
			if(isShare) {
				#if UNITY_EDITOR
				#else
				GameController.logFlurryEvent("Store","4_Free_Coins","Share_On_Twitter");
				GameController.logFlurryEvent("Social","7_Post_On_Twitter","Free_Coins");
				#endif
				OnSuccess(true);
			}
		});
	}

	IEnumerator OnVideo() {
		yield return new WaitForSeconds(delay/2);
		if(GameController.instance.isInternetAvailable()) {
			GameController.logFlurryEvent("Store","4_Free_Coins ","Subscribe_To_You_Tube");
			Application.OpenURL("http://m.youtube.com/user/ExampleStudio?sub_confirmation=1");
			isYoutubeCalled = true;
		} else {
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

	IEnumerator On_TW_Follow() {
		yield return new WaitForSeconds(delay/2);
		if(GameController.instance.isInternetAvailable()) {
			TwitterFollowUs();
		} else {
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}

	void TwitterFollowUs(){
		isTwitterFollowUsCalled = true;
		#if UNITY_EDITOR
		#else
		GameController.logFlurryEvent("Store","4_Free_Coins","Follow_On_Twitter");
		GameController.logFlurryEvent("Social","6_Follow_On_Twitter ","Free_Coins");
		#endif
        Application.OpenURL("https://mobile.twitter.com/ExampleStudio");
		OnSuccess(true);
	}

	void OnClose() {
		GameController.instance.OnBackButtonPressed();
	}
	
	void Enable_Click() {
		allow_touch = true;
	}
}
