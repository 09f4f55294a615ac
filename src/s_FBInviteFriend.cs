/*
 * Builds and runs a Facebook friend-invite list. Display_FBContainer reads
 * FacebookHelper.fb_InviteData, spawns one row prefab per friend under "Content-FBFriends", and
 * keeps a matching FriendsData entry in lstFriendData at the same index as the row's name suffix
 * and child position. Gesture events drive the UI: presses on named buttons send, close, select
 * all or unselect all, and a release on a row toggles its selection. allowClick is a lockout
 * shared by both handlers, and Invoke of Enable_Click lifts it. A send goes through
 * FacebookHelper.appRequests into invite_Callback, which records progress per called_screen and
 * then rebuilds the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class s_FBInviteFriend : MonoBehaviour {
	/// <summary>
	/// Set to this GameObject when Display_FBContainer runs, and used as the root for finding
	/// "FBMoveContainer" and the row container.
	/// </summary>
	private GameObject FBDetails = null;
	/// <summary>
	/// Loading overlay for a send; invite_Callback destroys it. Display_FBContainer uses its own
	/// local of the same name, so its overlay is separate.
	/// </summary>
	private GameObject FBLoadingbar;
	/// <summary>
	/// invite_Callback compares this to "other_mode", "playWithFingoo_mode" and "FreeCoins" to pick
	/// progress and rewards; any other value only rebuilds the list.
	/// </summary>
	public string called_screen;
	/// <summary>
	/// Refilled with the selected uids on every send.
	/// </summary>
	private List<string> friends_id = new List<string>();
	/// <summary>
	/// Seconds. Button taps are locked for the full value, and row taps and the close action use
	/// half of it.
	/// </summary>
	private float delay=1;
	/// <summary>
	/// Per-row state. SendInvite is the selection flag: 0 unselected, 1 selected; taps only toggle
	/// rows whose SendInvite is 0 or 1.
	/// </summary>
	public class FriendsData
	{
		public int SendInvite;
		/// <summary>
		/// Row position: equals the number in the row's name and its child index under the row
		/// container.
		/// </summary>
		public int Index;
		public string friendUid;
		public string friendName;
		public bool isAppinstalled;
		public bool isImageDownload;
		public Texture2D UserPhoto;
		
		public FriendsData(int index,int sendInvite,string uid, string fname,bool isimagedownload,Texture2D userphoto)
		{
			Index = index;
            SendInvite = sendInvite;
            friendUid = uid;
            friendName = fname;
            isImageDownload = isimagedownload;
            UserPhoto = userphoto;
		}	
    }
	/// <summary>
	/// One entry per spawned row, in spawn order, so an index taken from a row name maps straight
	/// to its data.
	/// </summary>
	private List<FriendsData> lstFriendData = new List<FriendsData>();
	/// <summary>
	/// The friends picked for display, all with SendInvite 0, before rows are built from them.
	/// </summary>
	private List<FriendsData> lstFriendSort;
	/// <summary>
	/// True from the appRequests call until invite_Callback runs; InviteFriend refuses a second
	/// send while it is set.
	/// </summary>
	private bool isSendInviteFriend;
	/// <summary>
	/// Set by drag events and cleared on drag end; a release while it is set toggles no row.
	/// </summary>
	bool isDragging = false;
	private void Awake()
	{
		// Loading starts in Awake, so lstFriendData stays empty until the coroutine fills it; the
		// buttons find no rows before then.
		StartCoroutine("Display_FBContainer");
	}
	/// <summary>
	/// A single flag shared by every tap branch: each accepted tap clears it and schedules
	/// Enable_Click.
	/// </summary>
	private bool allowClick = true;
	
	/// <summary>
	/// Appends five offline entries; for example, i = 0 gives id "123430" and name "Name1", and i =
	/// 4 gives "123434" and "Name5".
	/// </summary>
	private void AddDataInFacebook()
	{
		for(int i =0;i<5;i++)
		{
				FacebookHelper.FacebookFriendsData TempData  =  new FacebookHelper.FacebookFriendsData();
				TempData.OfflineSet("0","12343"+i,"Name"+(i+1),false);
				FacebookHelper.fb_InviteData.Add(TempData);
				TempData =null;
		}
	}
	/// <summary>
	/// The six handlers added here are the same six OnDisable removes, so a disabled popup receives
	/// no gesture events.
	/// </summary>
	private void OnEnable()
	{
		Gesture.onMouse1DownE += OnShortTapEvent;
		Gesture.onTouchDownE += OnShortTapEvent;
		Gesture.onMouse1UpE += HandleOnUpEvent;
		Gesture.onTouchUpE += HandleOnUpEvent;
		Gesture.onDraggingE +=OnDraggingEvent;
		Gesture.onDraggingEndE +=HandleonDraggingEndE;
	}
	/// <summary>
	/// Row selection toggles on release rather than on press, and the ray goes through the UI
	/// camera, not the main camera.
	/// </summary>
	void HandleOnUpEvent (Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit hit;
		
		int layerMask = (1 << 8);
		
		// This would cast rays only against colliders in layer 8.
		// But instead we want to collide against everything except layer 8. The ~ operator does this, it inverts a bitmask.
		layerMask = ~layerMask;
		if (Physics.Raycast (ray, out hit, 20.0f ,layerMask ) && !isDragging) 
		{
			if (hit.transform.name.Contains("FB_InviteContainer_") && allowClick)
			{
				// Locks taps for delay/2 seconds, so rows can be toggled faster than the buttons
				// can be pressed.
				allowClick = false;
                Invoke("Enable_Click", delay/2);
				
                // A row named "FB_InviteContainer_7" splits on '_' into "FB", "InviteContainer"
                // and "7"; element 2 gives index 7.
                int Index = int.Parse(hit.transform.name.Split('_')[2]);
	            // Rows built with SendInvite 2 are never toggled here.
	            if (lstFriendData[Index].SendInvite <= 1)
                {
                    if (Constants.SOUND_STATUS == 0)
		            {
                        GameController.instance.OnBtnClickSound();
		            }
		         
		            GameController.instance.AddButtonTouchEffect(hit.transform.gameObject, 0.5f);
                    GameController.instance.DisableTouchForDelay(delay, true);
                    tk2dSprite tmpSprite = hit.transform.FindChild("check_image").GetComponent<tk2dSprite>();
                    // The sprite is chosen from the old SendInvite before it flips: 1 becomes
                    // "arrow-disable", 0 becomes "arrow-active".
                    tmpSprite.spriteId = tmpSprite.GetSpriteIdByName((lstFriendData[Index].SendInvite == 1) ? "arrow-disable" : "arrow-active");
                    lstFriendData[Index].SendInvite = (lstFriendData[Index].SendInvite == 0)?1:0 ;
                    // Refreshes the select-all sprite and the invite button after a single toggle.
                    CheckSelectAll();
                }
			}
		}
    }
	
    private void OnDraggingEvent(DragInfo dragInfo)
	{
		isDragging =true;
	}
	void OnDisable()
	{
		Gesture.onMouse1DownE -= OnShortTapEvent;
		Gesture.onTouchDownE -= OnShortTapEvent;
		Gesture.onMouse1UpE -= HandleOnUpEvent;
		Gesture.onTouchUpE -= HandleOnUpEvent;
		Gesture.onDraggingE -= OnDraggingEvent;
		Gesture.onDraggingEndE -= HandleonDraggingEndE;
	}
	
	void HandleonDraggingEndE(DragInfo dragInfo)
	{
		isDragging =false ;
	}
	
	/// <summary>
	/// Buttons fire on press and are matched by exact name; at most one branch runs per tap, and
	/// each needs allowClick.
	/// </summary>
	private void OnShortTapEvent(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 20.0f)) 
		{
			if (hit.transform.name == "btn-invitefriend" && allowClick )
			{
				allowClick = false;
                // InviteFriend plays its own sound and effect and does nothing when no row is
                // selected or a send is pending; the lockout applies either way.
                InviteFriend();
                Invoke("Enable_Click", delay);
                GameController.instance.DisableTouchForDelay(delay, true);
			}
			else if (hit.transform.name == "btn-fbinviteclose" && allowClick)
			{
				allowClick = false;
				
				Invoke("Enable_Click",delay);
                // The back action runs delay/2 seconds later, after the sound and touch effect
                // below have started.
                Invoke("onClose", delay/2);
				if(Constants.SOUND_STATUS == 0)
				{
					GameController.instance.OnBtnClickSound();
				}
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,0.5f);
                GameController.instance.DisableTouchForDelay(delay, true);
			}
            else if (hit.transform.name == "btn-selectall" && allowClick)
            {
                allowClick = false;
                // Select-all plays its sound only if some row was unselected; unselect-all plays
                // it here whether or not anything changes.
                SelectAll_InviteFriend();
                Invoke("Enable_Click", delay);
            }
            else if (hit.transform.name == "btn-unselectall" && allowClick)
            {
                if(Constants.SOUND_STATUS == 0)
				{
					GameController.instance.OnBtnClickSound();
				}
                allowClick = false;
                UnSelectAll_InviteFriend();
                Invoke("Enable_Click", delay);
            }
        }
	}
	
	/// <summary>
	/// Called by name through Invoke strings, so renaming it silently stops the lockout from
	/// lifting.
	/// </summary>
	private void Enable_Click()
	{
		allowClick = true;
	}
	
	/// <summary>
	/// Also called through an Invoke string.
	/// </summary>
	private void onClose()
	{
		GameController.instance.OnBackButtonPressed();
	}
	
	/// <summary>
	/// Counts the selected rows. The select-all sprite is active only when every row is selected;
	/// the invite button goes to half alpha with its collider off when none are. With 50 rows and
	/// 50 selected it shows "checkAll-active", and with 49 it shows "checkAll-disable". An empty
	/// list gives 0 == 0, which is active select-all and a disabled invite.
	/// </summary>
	private void CheckSelectAll()
	{
		List<FriendsData> tmpfriendList = lstFriendData.FindAll(f => f.SendInvite == 1);
		
		int fCount = tmpfriendList.Count;
		
		tk2dSprite tmpSprite = transform.FindChild("btn-selectall").GetComponent<tk2dSprite>();
		if(fCount == lstFriendData.Count)
		{
			tmpSprite.spriteId = tmpSprite.GetSpriteIdByName("checkAll-active");
		}
		else
		{
			tmpSprite.spriteId = tmpSprite.GetSpriteIdByName("checkAll-disable");
		}
		
		tmpSprite = transform.FindChild("btn-invitefriend").GetComponent<tk2dSprite>();
		if(fCount == 0)
		{
            tmpSprite.color = new Color(1, 1, 1,0.5f);
			tmpSprite.collider.enabled = false;
		}
		else
		{
			tmpSprite.color = new Color(1, 1, 1,1f);
			tmpSprite.collider.enabled =true;
		}
	}
	
	/// <summary>
	/// Does nothing when offline or when login fails; a successful login goes straight into
	/// InviteFriend.
	/// </summary>
	void OnFBLoginBtnClick()
	{
		if(GameController.instance.isInternetAvailable())
		{
			GameController.instance.UICamera.GetComponent<FacebookHelper>().Login((bool IsUserLogedIn) => 
			{
				if(IsUserLogedIn)
				{
					InviteFriend();
				}
			});
		}
	}
    
    /// <summary>
    /// Sends only the rows with SendInvite 1, and only when no other send is waiting for its
    /// callback.
    /// </summary>
    private void InviteFriend()
    {
        List<FriendsData> tmpSelectedFriends = lstFriendData.FindAll(f => f.SendInvite == 1); 

        int fCount = tmpSelectedFriends.Count;
        if (fCount > 0 && !isSendInviteFriend)
        {
            if(Constants.SOUND_STATUS == 0)
		    {
                GameController.instance.OnBtnClickSound();
            }

            GameController.instance.AddButtonTouchEffect(transform.FindChild("btn-invitefriend").gameObject, 0.5f);
            // Kept in the field so invite_Callback can destroy it when the request returns.
            FBLoadingbar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Loading/Loading");
            FBLoadingbar.transform.parent = transform;
            FBLoadingbar.transform.localPosition = new Vector3(0, 0, -2);
            // Only this send's selection goes out; ids from earlier sends are dropped.
            friends_id.Clear();
            foreach (FriendsData s in tmpSelectedFriends)
            {
                friends_id.Add(s.friendUid);
            }
            List<string> tmpFriends_id = new List<string>();
            // GetRange(0, Count) copies the list, so the request gets its own list, separate from
            // friends_id, which the next send clears.
            tmpFriends_id = friends_id.GetRange(0, friends_id.Count);//Clone the List
            Fb_InviteFriend(tmpFriends_id);        
        }
    }

    void Fb_InviteFriend(List<string> friendId)
    {
        // The title uses only the first space-separated word of FacebookHelper.MeName.
        string tmpTitle = FacebookHelper.MeName.Split(' ')[0] + " has sent you a Finger Slayer request:", tmpMessage = "Come on its time to join Finger Slayer. Play the best reaction time game ever.";

        // Set before the request, so taps during the dialog cannot start another send until
        // invite_Callback clears it.
        isSendInviteFriend = true;
        List<string> suggestedPeople = new List<string> { };
        FacebookHelper.appRequests(tmpTitle, tmpMessage, friendId, "invite", string.Empty, suggestedPeople, invite_Callback);
        suggestedPeople.Clear();
        suggestedPeople = null;

        tmpTitle = null;
        tmpMessage = null;
    }
    /// <summary>
    /// Destroys every row under the container and runs the whole load-and-build coroutine again.
    /// </summary>
    void Device_Callback()
    {
        Transform fbContainerTransform = FBDetails.transform.FindChild("FBMoveContainer").FindChild("Content-FBFriends");
        foreach (Transform child in fbContainerTransform)
        {
            Destroy(child.gameObject);
        }
        StartCoroutine("Display_FBContainer");
    }
	/// <summary>
	/// Always removes the send overlay and clears isSendInviteFriend. On failure the rows and their
	/// selection stay, so the user can send again; on success the rows are cleared, a banner shows,
	/// progress is recorded and the list is rebuilt.
	/// </summary>
	void invite_Callback(bool isSent)
    {
        if (FBLoadingbar != null)
        {
            Destroy(FBLoadingbar);
            FBLoadingbar = null;
        }
        isSendInviteFriend = false;
        if (isSent)
        {
            Transform fbContainerTransform = FBDetails.transform.FindChild("FBMoveContainer").FindChild("Content-FBFriends");
            foreach (Transform child in fbContainerTransform)
            {
                Destroy(child.gameObject);
            }
            GameObject banner = GameController.instance.SpawnUIWindowFromResources("Prefabs/Unlock/UnlockBanner");
            TextMesh txt01 = banner.transform.FindChild("02_Text").GetComponent<TextMesh>();
            txt01.fontSize = 98;
            txt01.text = "You've Successfully Invited!";

            // The banner slides to y 4.5 over 0.5 s, waits until 1.5 s, slides to y 6.02 by 2.0 s,
            // and is destroyed at 2.5 s.
            iTween.MoveTo(banner, iTween.Hash("y", 4.5f, "time", 0.5f, "EaseType", iTween.EaseType.linear));
            iTween.MoveTo(banner, iTween.Hash("y", 6.02f, "delay", 1.5f, "time", 0.5f, "EaseType", iTween.EaseType.linear));
            Destroy(banner, 2.5f);
            banner = null;

            // Facebook_Invite_mode values used here: 1 after an invite from other_mode, 2 from the
            // Fingoo or FreeCoins screens, and 3 once the free-coins reward is paid. This branch
            // writes 1 only over 0, so 2 or 3 is never lowered.
            if (called_screen == "other_mode")
            {
                if (PlayerPrefs.GetInt("Facebook_Invite_mode", 0) == 0)
                {
                    PlayerPrefs.SetInt("Facebook_Invite_mode", 1);
                }
                GameController.logFlurryEvent("Social", "3_Invite_Friends", "Other_Mode");
				// Mode entry 2 unlocks only while its status is 0 or less and both the like and
				// post flags are 1.
				if (Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[2].status <=0)
				{
					if (PlayerPrefs.GetInt("FacebookLike_mode", 0) == 1 && PlayerPrefs.GetInt("FacebookPost_mode", 0) == 1)
					{
						GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_other_mode("FB_Invite");
					}
				}
            }
            else if (called_screen == "playWithFingoo_mode")
            {
                // Raised to 2 only if lower, so a stored 3 survives.
                if (PlayerPrefs.GetInt("Facebook_Invite_mode", 0) < 2)
                {
                    PlayerPrefs.SetInt("Facebook_Invite_mode", 2);
                }
                GameController.logFlurryEvent("Social", "3_Invite_Friends", "Play_With_Fingoo_Mode");
				// Mode entry 3 needs the post, like, tweet and follow flags all at 1 and an invite
				// value of at least 2.
				if (Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[3].status <=0)
				{
					if (PlayerPrefs.GetInt("FacebookPost_mode", 0) == 1 && PlayerPrefs.GetInt("FacebookLike_mode", 0) == 1
					    && PlayerPrefs.GetInt("Twitter_Tweet_mode", 0) == 1 && PlayerPrefs.GetInt("Twitter_Twitter_Follow_mode", 0) == 1
					    && PlayerPrefs.GetInt("Facebook_Invite_mode", 0) >= 2)
					{
						GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_fingoo_mode("FB_Invite");
					}
				}

            }
            else if (called_screen == "FreeCoins")
            {
                // Pays the reward once. Starting from 0, the value becomes 2 here, matches == 2
                // below, becomes 3 and pays 20000 coins. On a later invite 3 passes neither check
                // and nothing is paid. A stored 2 from the Fingoo screen also pays on the first
                // FreeCoins invite.
                if (PlayerPrefs.GetInt("Facebook_Invite_mode", 0) < 2)
                {
                    PlayerPrefs.SetInt("Facebook_Invite_mode", 2);
                }

                GameController.logFlurryEvent("Store", "4_Free_Coins", "Invite_Friends");
                GameController.logFlurryEvent("Social", "3_Invite_Friends", "Free_Coins");

                if (PlayerPrefs.GetInt("Facebook_Invite_mode", 0) == 2)
                {
                    PlayerPrefs.SetInt("Facebook_Invite_mode", 3);

                    int ecoins = 20000;
                    Constants.coins += ecoins;
                    GameController.instance.UpdateGameCurrencyFromConstans();
                    // Refreshes the shop's currency display only if a "Shopscreen" object exists.
                    if (GameObject.Find("Shopscreen") != null)
                    {
                        GameObject.Find("Shopscreen").GetComponent<s_shopScreen>().update_currancy();
                    }
                    GameController.instance.ShowMessage("You've Earned FREE " + ecoins + " Coins.", "Congratulations");
                }
				// This check runs after the value may have become 3, so 2 and 3 both count as an
				// invite from here.
				if (Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[3].status <=0)
				{
					if (PlayerPrefs.GetInt("FacebookPost_mode", 0) == 1 && PlayerPrefs.GetInt("FacebookLike_mode", 0) == 1
					    && PlayerPrefs.GetInt("Twitter_Tweet_mode", 0) == 1 && PlayerPrefs.GetInt("Twitter_Twitter_Follow_mode", 0) == 1
					    && PlayerPrefs.GetInt("Facebook_Invite_mode", 0) >= 2)
					{
						GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_fingoo_mode("FB_Invite");
					}
				}
            }
            // With more than 50 friends, the rebuild shows the next page, because the saved start
            // offset has already moved.
            StartCoroutine("Display_FBContainer");
        }
    }

  
	/// <summary>
	/// Runs from Awake and after each successful send. It ends by destroying its overlay on both
	/// branches, and leaves lstFriendData untouched when there is no friend data.
	/// </summary>
	IEnumerator Display_FBContainer()
	{
        FBDetails = this.gameObject;
        // A local that shadows the field, so this overlay and the send overlay are tracked
        // separately.
        GameObject FBLoadingbar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Loading/Loading");
        FBLoadingbar.transform.parent = transform;
        FBLoadingbar.transform.localPosition = new Vector3(0, 0, -2);
        transform.FindChild("txtDisplayMsg").gameObject.SetActive(false);
		// The waits are fixed times, not completion checks: friends are fetched only if none are
		// cached (2 s), then images are started (1 s). Rows use whatever fb_InviteData holds
		// afterwards, and photos not yet loaded stay hidden.
		if(FacebookHelper.facebookInstance.IsUserLogedIn())
		{
			if(FacebookHelper.fb_InviteData.Count < 1)
			{
				GameController.instance.UICamera.GetComponent<FacebookHelper>().getAllFriendData();
				yield return new WaitForSeconds(2);
			}
			GameController.instance.UICamera.GetComponent<FacebookHelper>().StartCoroutine("InvitedownloadImage");
			yield return new WaitForSeconds(1);
		}
		if (FacebookHelper.fb_InviteData.Count > 0)
        {

            GameObject FBMoveContainer = FBDetails.transform.FindChild("FBMoveContainer").FindChild("Content-FBFriends").gameObject;
            // Kept hidden while rows are built, and shown again 0.7 s after the last row.
            FBMoveContainer.SetActive(false);

            if(lstFriendData == null)
            {
                lstFriendData = new List<FriendsData>();
            }
            lstFriendData.Clear();

            if(lstFriendSort == null)
            {
                lstFriendSort = new List<FriendsData>();
            }
            lstFriendSort.Clear();
             
            float XPosition = 0.0f, Yposition = 2.7f;
            int Container = 0;
            // Page size: at most 50 friends are shown per build.
            int InviteFriendCount = 50;
            List<FacebookHelper.FacebookFriendsData> tmpInviteFD = FacebookHelper.fb_InviteData;
            int RangeValue = 0;
            // Pages through the list, wrapping to the start. With 120 friends and a saved start of
            // 80, items 80..119 (40) are taken plus 0..9 (10), and 10 is saved. With a start of
            // 10, items 10..59 are taken and 60 is saved.
            if (FacebookHelper.fb_InviteData.Count > InviteFriendCount)
            {
                // A saved start past the end of a list that has since shrunk wraps around.
                int StartRange = PlayerPrefs.GetInt("InviteDispalyList", 0) % FacebookHelper.fb_InviteData.Count;
                if (FacebookHelper.fb_InviteData.Count - StartRange >= InviteFriendCount)
                {
                    tmpInviteFD = FacebookHelper.fb_InviteData.GetRange(StartRange, InviteFriendCount);
                }
                else
                {
                    tmpInviteFD = FacebookHelper.fb_InviteData.GetRange(StartRange, FacebookHelper.fb_InviteData.Count - StartRange);
                }

                foreach (FacebookHelper.FacebookFriendsData ffd in tmpInviteFD)
                {
                    lstFriendSort.Add(new FriendsData(0, 0, ffd.id, ffd.name, ffd.isImageLoaded, ffd.photoTexture));
                }
                if (lstFriendSort.Count < InviteFriendCount)
                {
                    int Range = (InviteFriendCount - lstFriendSort.Count);
                    tmpInviteFD = FacebookHelper.fb_InviteData.GetRange(0, Range);
                    foreach (FacebookHelper.FacebookFriendsData ffd in tmpInviteFD)
                    {
                        lstFriendSort.Add(new FriendsData(0, 0, ffd.id, ffd.name, ffd.isImageLoaded, ffd.photoTexture));
                    }
                    RangeValue = Range;
                }
                else
                {
                    RangeValue = StartRange + InviteFriendCount;
                }
                PlayerPrefs.SetInt("InviteDispalyList", RangeValue);
            }
            else
            {
                // With 50 or fewer friends, all are shown and the saved offset is left as is.
                foreach (FacebookHelper.FacebookFriendsData ffd in FacebookHelper.fb_InviteData)
                {
                    lstFriendSort.Add(new FriendsData(0, 0, ffd.id, ffd.name, ffd.isImageLoaded, ffd.photoTexture));
                }
            }

            // ContentLength is the row count times a factor that grows with the count, rounded up:
            // 12 rows give 12, 30 give 36, 50 give 63.
            if (lstFriendSort.Count < 13)
            {
                FBMoveContainer.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = Mathf.Ceil(lstFriendSort.Count * 1.0f);
            }
            else if (lstFriendSort.Count < 21)
            {
                FBMoveContainer.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = Mathf.Ceil(lstFriendSort.Count * 1.1f);
            }
            else if (lstFriendSort.Count < 36)
            {
                FBMoveContainer.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = Mathf.Ceil(lstFriendSort.Count * 1.2f);
            }
            else
            {
                FBMoveContainer.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = Mathf.Ceil(lstFriendSort.Count * 1.25f);
            }

            GameObject FBData;
            // Rows start at y 2.7 and step down 1.3 each, so row 1 sits at 1.4 and row 49 at
            // -61.0.
            foreach (FriendsData FD in lstFriendSort)
            {
                FBData = GameController.instance.SpawnUIWindowFromResources("Prefabs/InviteFriends/FB_InviteContainer");
                // This suffix is what HandleOnUpEvent parses, and it matches the entry's index in
                // lstFriendData.
                FBData.name = "FB_InviteContainer_" + Container;
                FBData.transform.parent = FBMoveContainer.transform;
                FBData.transform.localPosition = new Vector3(XPosition, Yposition, 0);

                string FriendName = FD.friendName;
                // Names longer than 18 characters are cut to 17 plus "..", so a 20-character name
                // shows as 19 characters.
                if (FriendName.Length > 18)
                {
                    FriendName = FriendName.Substring(0, 17) + "..";
                }

                TextMesh txt_temp = FBData.transform.FindChild("fr_name").GetComponent<TextMesh>();
                txt_temp.text = FriendName;
                txt_temp = null;

                FriendName = string.Empty;

                int SendInvite = 2;
                // The photo object stays hidden unless this friend's image finished downloading.
                FBData.transform.FindChild("FBLevelFRImg").gameObject.SetActive(false);
                if (FD.isImageDownload == true)//Here Check For isimageDownloadSucessful 
                {
                    FBData.transform.FindChild("FBLevelFRImg").renderer.material.mainTexture = FD.UserPhoto;
                    FBData.transform.FindChild("FBLevelFRImg").gameObject.SetActive(true);
                }
                // All rows come in with SendInvite 0, which maps to 1: every row starts selected.
                if (FD.SendInvite == 0)
                {
                    SendInvite = 1;
                }
                else
                {
                    SendInvite = 2;
                }
                lstFriendData.Add(new FriendsData(Container, SendInvite, FD.friendUid, FD.friendName, FD.isImageDownload, FD.UserPhoto));

                Container++;
                Yposition = Yposition - 1.3f;
            }
            FBData = null;
            yield return new WaitForSeconds(0.7f);
            FBMoveContainer.SetActive(true);
            // Sets the select-all and invite buttons for the all-selected start state.
            CheckSelectAll();
        }
        else
        {
            // With no friend data: show the message, hide select-all, and leave invite at 0.3
            // alpha with its collider off.
            transform.FindChild("txtDisplayMsg").gameObject.SetActive(true);
            transform.FindChild("txtDisplayMsg").transform.GetComponent<TextWrap>().Wrapping();
            transform.FindChild("btn-selectall").gameObject.SetActive(false);
            tk2dSprite btninvite = transform.FindChild("btn-invitefriend").GetComponent<tk2dSprite>();
            btninvite.color = new Color(1, 1, 1, 0.30f);
            btninvite.collider.enabled = false;
        }
		
        Destroy(FBLoadingbar);
	}
    /// <summary>
    /// Changes only the rows at 0, and plays sound and effect only if there are any. Each row is
    /// found as the child at its Index under FBMoveContainer's first child.
    /// </summary>
    private void SelectAll_InviteFriend()
    {
        List<FriendsData> tmpFriend = lstFriendData.FindAll(data => data.SendInvite == 0);
        if(tmpFriend.Count > 0)
        {
            if(Constants.SOUND_STATUS == 0)
		    {
                GameController.instance.OnBtnClickSound();
            }
            
            GameController.instance.AddButtonTouchEffect(transform.FindChild("btn-selectall").gameObject, 0.5f);
            GameObject tmpContainer = FBDetails.transform.FindChild("FBMoveContainer").GetChild(0).gameObject; 
            foreach(FriendsData tmpData in tmpFriend)
            {
                GameObject tmpChild = tmpContainer.transform.GetChild(tmpData.Index).gameObject;
                tmpData.SendInvite =  1 ;
                tk2dSprite tmpSprite = tmpChild.transform.FindChild("check_image").GetComponent<tk2dSprite>();
                // SendInvite was just set to 1, so this always picks "arrow-active".
                tmpSprite.spriteId = tmpSprite.GetSpriteIdByName((tmpData.SendInvite == 1)? "arrow-active" : "arrow-disable");
            }
            CheckSelectAll();
        }
    }

    /// <summary>
    /// Clears every selected row. Rows at 2, if any, are left alone.
    /// </summary>
    private void UnSelectAll_InviteFriend()
    {
        List<FriendsData> tmpFriend = lstFriendData.FindAll(data => data.SendInvite == 1);
        if (tmpFriend.Count > 0)
        {
            GameObject tmpContainer = FBDetails.transform.FindChild("FBMoveContainer").GetChild(0).gameObject;
            foreach (FriendsData tmpData in tmpFriend)
            {
                GameObject tmpChild = tmpContainer.transform.GetChild(tmpData.Index).gameObject;
                tmpData.SendInvite = 0;
                // Shows the row unselected as the tap handler does, on "check_image".
                tk2dSprite tmpSprite = tmpChild.transform.FindChild("check_image").GetComponent<tk2dSprite>();
                tmpSprite.spriteId = tmpSprite.GetSpriteIdByName("arrow-disable");
                // Also tints the row's first grandchild to a dark color (0.13, 0.11, 0.10).
                tmpSprite = tmpChild.transform.GetChild(0).GetChild(0).GetComponent<tk2dSprite>();
                tmpSprite.color = new Color(0.13f, 0.11f, 0.10f);
            }
        }
        // Runs even when nothing was selected, so the buttons are refreshed anyway.
        CheckSelectAll();
    }
}
