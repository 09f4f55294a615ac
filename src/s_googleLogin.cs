/*
 * Handles a sign-in popup: a tap on btn_login plays the click feedback and, after half a second,
 * starts Play Games authentication if there is an internet connection, while btn_close and
 * sign_later just close the popup. The saw mode's lock icon is hidden on enable when its stored
 * status is at least 1.
 */
using UnityEngine;

public class s_googleLogin : MonoBehaviour {
	bool allowClick = true;
	
	void OnEnable()
	{
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;		
		if(Gamedata_Manager.mlist_modeDetails!=null && Gamedata_Manager.mlist_modeDetails[1].status >= 1)
		{
			transform.FindChild("btn_saw").FindChild("btn_lock").gameObject.SetActive(false);			
		}
	}
	
	void OnDisable()
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;	
	}
	
	void Enable_Click()
	{
		allowClick = true;
	}
	
	void onTouchDownE (Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit hit;
		// Unlike the other popups, GameController.instance.isTouchAvailable is not checked here; allowClick
		// alone blocks repeat taps.
		if(Physics.Raycast(ray,out hit,20f))
		{
			if(hit.transform.name == "btn_login" && allowClick == true)
			{
				if(Constants.SOUND_STATUS == 0)
				{
					GameController.instance.OnBtnClickSound();
				}
				allowClick = false;
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,0.5f);
				GameController.instance.DisableTouchForDelay(1f, true);
				// allowClick returns after 1 s, half a second after the action runs.
				Invoke("Enable_Click",1f);
				Invoke("OnLogin",(0.5f));
			}
			else if(hit.transform.name == "btn_close" || hit.transform.name == "sign_later")
			{
				if(allowClick == true)
				{
					if(Constants.SOUND_STATUS == 0)
					{
						GameController.instance.OnBtnClickSound();
					}
					allowClick = false;
					GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,0.5f);
					GameController.instance.DisableTouchForDelay(1f, true);
					Invoke("Enable_Click",1f);
					Invoke("closePopup",(0.5f));
				}
			}
		}
	}
	
	
	
	void OnLogin()
	{
		if(GameController.instance.isInternetAvailable())
		{
			if(GameObject.Find("MainScreen"))
			{
				GameObject.Find("MainScreen").GetComponent<MainScreen>().disable_Click();
			}
			GameController.instance.OnBackButtonPressed();
			// Clears GameController.increase_count and sets
			// googleplaygameservices.googleBtn_pressed to 2 before authenticate is called, after
			// MainScreen clicks were disabled and this popup was closed.
			GameController.increase_count = 0;
			googleplaygameservices.googleBtn_pressed = 2;
			PlayGameServices.authenticate();
		}
		else
		{
			// Without a connection the popup stays open and only an alert is shown.
			GameController.instance.ShowMessage(Constants.connection_error_msg,"ALERT!");
		}
	}
	
	void closePopup()
	{
		GameController.instance.OnBackButtonPressed();
	}
}
