/*
 * Drives a popup with back, play and get buttons: touches from Gesture are raycast through the UI
 * camera, a matching button plays the click sound and touch effect, and the chosen action runs
 * half a second later through Invoke. OnEnable and OnDisable pair the event subscriptions, and
 * closing the popup asks the mode_selection_other window, when present, to run its
 * Wreckless_ModeUnlock. The level field picks which level or mode OnPlay starts.
 */
using UnityEngine;

public class s_commonpopup : MonoBehaviour {

	private bool allow_touch = true;
	public int level;
	public int FreeCoins;
	
	void OnEnable()
	{
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
	
		if(transform.FindChild("btn_get")!=null)
		{
			// When all six stored flags are at least 1, the get button's animation is switched
			// off; a flag that was never stored reads as 0, so the animation keeps running.
			if(PlayerPrefs.GetInt("Video",0) >= 1 && PlayerPrefs.GetInt("Twitter_Tweet_mode",0) >= 1 && PlayerPrefs.GetInt("FacebookLike_mode",0) >= 1 && PlayerPrefs.GetInt("FacebookPost_mode",0) >= 1 && PlayerPrefs.GetInt("Twitter_Twitter_Follow_mode",0) >= 1 && PlayerPrefs.GetInt("Facebook_Invite_mode",0) >= 1)
			{
				if(transform.FindChild("btn_get").GetComponent<tk2dSpriteAnimator>() != null)
				{
					transform.FindChild("btn_get").GetComponent<tk2dSpriteAnimator>().enabled = false;
				}
			}
		}
	}
	
	void OnDisable()
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		if(GameObject.Find("mode_selection_other"))
		{			
			GameObject.Find("mode_selection_other").GetComponent<s_selectOtherMode>().Wreckless_ModeUnlock();
		}
	}
	
	void onTouchDownE (Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit hit;
		// Names are matched with Contains, so any collider whose name includes the button name
		// counts; allow_touch is cleared on the first match, so one popup queues at most one
		// action.
		if(Physics.Raycast(ray,out hit,20f) && GameController.instance.isTouchAvailable)
		{
			if(hit.transform.name.Contains("btn_back") && allow_touch == true)
			{
				if(Constants.SOUND_STATUS == 0)
				{
					GameController.instance.OnBtnClickSound();
				}
				
				allow_touch = false;
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,0.5f);
						GameController.instance.DisableTouchForDelay(1f, true);
				Invoke("OnClose",(0.5f));
			}
			else if(hit.transform.name.Contains("btn_play") && allow_touch == true)
			{
				if(Constants.SOUND_STATUS == 0)
				{
					GameController.instance.OnBtnClickSound();
				}
				allow_touch = false;
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,0.5f);
						GameController.instance.DisableTouchForDelay(1f, true);
				Invoke("OnPlay",(0.5f));
			}
			else if(hit.transform.name.Contains("btn_get") && allow_touch == true)
			{
				allow_touch = false;
				if(Constants.SOUND_STATUS == 0)
				{
					GameController.instance.OnBtnClickSound();
				}
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,0.5f);
				GameController.instance.DisableTouchForDelay(1f, true);
				Invoke("OnFreeCoins",(0.5f));
			}
		}
	}
	
	void OnFreeCoins()
	{
		GameController.logFlurryEvent("Store","7_Free_Coins_Click","Not_Enough_Coins");
		GameController.instance.OnBackButtonPressed();	
		GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/FreeCoins"));
	}
	
	void OnPlay()
	{
		GameController.instance.OnBackButtonPressed();
		 // Each back press pops one window. Level 1 or 2 pops only this popup, and level 0 starts
		 // nothing. For level 5 with MainScreen absent from the stack, three presses run before
		 // the level starts.
		 if(level != 0 && level < 3)
		{
			Levelmanager.startLevel(level);
		}
		else if ( level ==3)
		{
			if(GameObject.Find("FingooModeSelection"))
			{
				// Setting level_Start stops s_fingooSelection.OnDisable from pushing the other
				// mode selection window when the back press below closes that screen.
				GameObject.Find("FingooModeSelection").GetComponent<s_fingooSelection>().level_Start = true;		
			}
			if(!GameController.instance.getItemOnStack().Contains("MainScreen"))
			{
				GameController.instance.OnBackButtonPressed();
			}
			Levelmanager.startLevel(level);
		}
		else if(level == 4)
		{
			GameController.instance.OnBackButtonPressed();
			if(GameObject.Find("FingooModeSelection"))
			{
				GameObject.Find("FingooModeSelection").GetComponent<s_fingooSelection>().level_Start = true;	
			}
			GameController.instance.OnBackButtonPressed();
			Levelmanager.startLevel(level);
		}
		else if(level > 4)
		{
			GameController.instance.OnBackButtonPressed();
			if(GameObject.Find("FingooModeSelection"))
			{
				GameObject.Find("FingooModeSelection").GetComponent<s_fingooSelection>().level_Start = true;
			}
			if(!GameController.instance.getItemOnStack().Contains("MainScreen"))
			{
				GameController.instance.OnBackButtonPressed();
			}
			Levelmanager.startLevel(level);
		}
	}
	
	void OnClose()
	{
		GameController.instance.OnBackButtonPressed();
	}
}
