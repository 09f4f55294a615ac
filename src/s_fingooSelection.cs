/*
 * Runs a mode selection screen with four mode buttons and a close button. On enable it hides the
 * lock icon of each mode whose stored status is above 0 or for which Constants.checkTimerStart
 * reports true, and Start gives three buttons their sprites. A tap goes through OnBtnClick for
 * sound, effect and a short touch lock, then an Invoke calls the mode's handler, which buys the
 * mode with coins, opens an unlock window, or starts the level through the startLevel coroutine.
 * The level_Start flag decides whether disabling the screen pushes the other mode selection
 * window.
 */
using UnityEngine;
using System.Collections;

public class s_fingooSelection : MonoBehaviour
{
	public bool level_Start;

	private Transform localTransform;
	[HideInInspector]
	public Sprite rapidForceUnlock ;
	[HideInInspector]
	public Sprite transformer ;
	[HideInInspector]
	public Sprite beAKiller ;
	private Transform hitTransform;
	[HideInInspector]
	public int level;

	private bool allow_touch = true;
	private float buttonEffectTime = 0.3f;
	private float delay = 1f;


	void OnEnable()
	{
	
		localTransform = transform;
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;		
			// Status indices 3 to 6 map to the survival, rapid force, transformers and be-a-killer
			// buttons, in the same order as timer ids 4 to 7 in checkTimer.
			if(Gamedata_Manager.mlist_modeDetails!=null && Gamedata_Manager.mlist_modeDetails[3].status > 0)
			{
				localTransform.FindChild("01_survival").FindChild("00_btn_lock").gameObject.SetActive(false);
			}
			if(Gamedata_Manager.mlist_modeDetails!=null && Gamedata_Manager.mlist_modeDetails[4].status > 0)
			{
				localTransform.FindChild("02_rapid_force").FindChild("00_btn_lock").gameObject.SetActive(false);
			}
			if(Gamedata_Manager.mlist_modeDetails!=null && Gamedata_Manager.mlist_modeDetails[5].status > 0)
			{
				localTransform.FindChild("03_transformers-lock").FindChild("00_btn_lock").gameObject.SetActive(false);
			}
			if(Gamedata_Manager.mlist_modeDetails!=null && Gamedata_Manager.mlist_modeDetails[6].status > 0)
			{
				localTransform.FindChild("04_be-a-killer-lock").FindChild("00_btn_lock").gameObject.SetActive(false);
			}
		checkTimer();	
	}

	void checkTimer()
	{
		// For each timer id for which Constants.checkTimerStart returns true, the matching mode is
		// unlocked through Gamedata_Manager with the source "Score" and its lock icon hidden; this
		// runs whether or not the status check above already hid it.
		if(Constants.checkTimerStart(4))
		{
			GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_fingoo_mode("Score");		
			localTransform.FindChild("01_survival").FindChild("00_btn_lock").gameObject.SetActive(false);
		}	
		if(Constants.checkTimerStart(5))
		{			
			GameController.instance.UICamera.GetComponent<Gamedata_Manager>().Unlock_fingoo_subMode("Score",5);		
			localTransform.FindChild("02_rapid_force").FindChild("00_btn_lock").gameObject.SetActive(false);
		}
		if(Constants.checkTimerStart(6))
		{			
			GameController.instance.UICamera.GetComponent<Gamedata_Manager>().Unlock_fingoo_subMode("Score",6);		
			localTransform.FindChild("03_transformers-lock").FindChild("00_btn_lock").gameObject.SetActive(false);
		}	
		if(Constants.checkTimerStart(7))
		{			
			GameController.instance.UICamera.GetComponent<Gamedata_Manager>().Unlock_fingoo_subMode("Score",7);		
			localTransform.FindChild("04_be-a-killer-lock").FindChild("00_btn_lock").gameObject.SetActive(false);
		}
	}

	void OnDisable()
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		
		// Closing without starting a level returns to the other mode selection window; startLevel
		// and s_commonpopup.OnPlay set level_Start first so this is skipped.
		if(!level_Start)
		{
			GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/mode_selection/mode_selection_other"));
		}

	}

	void OnBtnClick(Transform hit)
	{
		if(Constants.SOUND_STATUS == 0)
		{
			GameController.instance.OnBtnClickSound();
		}
		
		allow_touch = false;
		// Touch returns after half of delay, 0.5 s, while DisableTouchForDelay blocks the controller
		// for the full 1 s.
		Invoke("Enable_Click", delay / 2);
		GameController.instance.AddButtonTouchEffect(hit.transform.gameObject, buttonEffectTime);
		GameController.instance.DisableTouchForDelay(delay, true);
	
	}

	void onTouchDownE (Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit,20f) && GameController.instance.isTouchAvailable)
		{
			// Saved for the delayed purchase handlers, which swap the sprite of this transform
			// half a second later.
			hitTransform = hit.transform;
			if(hit.transform.name.Equals("01_survival") && allow_touch == true)
			{
				OnBtnClick(hit.transform);
				Invoke("startSurvivalMode",(0.5f));
			}
			else if(hit.transform.name.Equals("02_rapid_force") && allow_touch == true)
			{
				OnBtnClick(hit.transform);
				Invoke("rapidForceClick",(0.5f));
			}
			else if(hit.transform.name.Equals("03_transformers-lock") && allow_touch == true)
			{
				OnBtnClick(hit.transform);
				Invoke("transformerClick",(0.5f));
			}
			else if(hit.transform.name.Equals("04_be-a-killer-lock") && allow_touch == true)
			{
				OnBtnClick(hit.transform);
				Invoke("beAKillerClick",(0.5f));
			}
			else if(hit.transform.name.Equals("05_closeButton") && allow_touch == true)
			{
				OnBtnClick(hit.transform);
				Invoke("OnCloseTap",(delay / 2));
			}
		}
	}

	void beAKillerClick()
	{
		// Purchase rule shared by the three paid modes: the balance must be strictly greater than
		// the price, so with a price of 500, for example, a balance of 500 is refused and 501
		// leaves 1. A locked mode that is paid for is marked unlocked but not started; an already
		// unlocked mode starts level 7 here.
		if(Gamedata_Manager.mlist_modeDetails[6].status == 0)
		{
			if(Constants.coins > Constants.be_a_killer_value)
			{
				Constants.coins -= Constants.be_a_killer_value;
				GameController.instance.UpdateGameCurrencyFromConstans();
				Gamedata_Manager.mlist_modeDetails[6].status = 1;
			
				hitTransform.gameObject.GetComponent<SpriteRenderer>().sprite = beAKiller;
				GameController.instance.UICamera.GetComponent<Gamedata_Manager>().Unlock_fingoo_subMode("coins",7);
				GameController.instance.ShowUnlockMessage(Constants.mode_unlocked_msg+ "Be A Killer Mode.",7,"Congratulations!");
				localTransform.FindChild("04_be-a-killer-lock").FindChild("00_btn_lock").gameObject.SetActive(false);
			}
			else
			{

				// Records the requested mode before the not-enough message is shown.
				level = 7;
				GameController.instance.ShowNotEnough_Message(false);
			}
		}
		else
		{	
			
			StartCoroutine(startLevel(7));
		}
	}
	
	void transformerClick()
	{
		if(Gamedata_Manager.mlist_modeDetails[5].status == 0)
		{
			if(Constants.coins > Constants.transformer_value)
			{
				Constants.coins -= Constants.transformer_value;
				GameController.instance.UpdateGameCurrencyFromConstans();
				Gamedata_Manager.mlist_modeDetails[5].status = 1;
				hitTransform.gameObject.GetComponent<SpriteRenderer>().sprite = transformer;
				GameController.instance.UICamera.GetComponent<Gamedata_Manager>().Unlock_fingoo_subMode("coins",6);
				GameController.instance.ShowUnlockMessage(Constants.mode_unlocked_msg+ "Transformer Mode.",6,"Congratulations!");
				localTransform.FindChild("03_transformers-lock").FindChild("00_btn_lock").gameObject.SetActive(false);
			}
			else
			{

				level = 6;
				GameController.instance.ShowNotEnough_Message(false);
			}
		}
		else
		{	
			
			StartCoroutine(startLevel(6));
		}
	}
	
	void rapidForceClick()
	{
		if(Gamedata_Manager.mlist_modeDetails[4].status == 0)
		{
			if(Constants.coins > Constants.rapidForce_Value)
			{
				Constants.coins -= Constants.rapidForce_Value;
				GameController.instance.UpdateGameCurrencyFromConstans();
				Gamedata_Manager.mlist_modeDetails[4].status = 1;
				hitTransform.gameObject.GetComponent<SpriteRenderer>().sprite = rapidForceUnlock;
				GameController.instance.UICamera.GetComponent<Gamedata_Manager>().Unlock_fingoo_subMode("coins",5);
				GameController.instance.ShowUnlockMessage(Constants.mode_unlocked_msg+ "Rapid Fire Mode.",5,"Congratulations!");
				localTransform.FindChild("02_rapid_force").FindChild("00_btn_lock").gameObject.SetActive(false);
			}
			else
			{

				level = 5;
				GameController.instance.ShowNotEnough_Message(false);
			}
		}
		else
		{	
			StartCoroutine(startLevel(5));
		}
		
	}

	void startSurvivalMode()
	{	
		// A locked survival mode cannot be bought here; it opens the mode_unlock_fingoo_twitter
		// window instead, and once unlocked it starts level 4.
		if(Gamedata_Manager.mlist_modeDetails!=null && Gamedata_Manager.mlist_modeDetails[3].status == 0)
		{
			GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/mode_selection/mode_unlock_fingoo_twitter"));
		}
		else
		{	
			StartCoroutine(startLevel(4));
		}
	}

	/// <summary>
	/// level_Start is set before the wait so the OnDisable run by the back press skips pushing the
	/// other mode selection window; the level starts delay / 2, half a second, later.
	/// </summary>
	IEnumerator startLevel(int levelMode)
	{
    
		level_Start = true;
		yield return new WaitForSeconds(delay / 2);	
		GameController.instance.OnBackButtonPressed();	
		Levelmanager.startLevel(levelMode);	
	}

	void OnCloseTap()
	{
		GameController.instance.OnBackButtonPressed();
	}
	
	// Use this for initialization
	void Start ()
	{
		// Start runs after the first OnEnable, so localTransform is already set here. The survival
		// button keeps its own sprite; the other three take the sprites held in the public fields,
		// the same ones the purchase handlers assign.
		GameObject temp = localTransform.FindChild("02_rapid_force").gameObject;
		temp.GetComponent<SpriteRenderer>().sprite = rapidForceUnlock;	
		
		temp = localTransform.FindChild("03_transformers-lock").gameObject;
		temp.GetComponent<SpriteRenderer>().sprite = transformer;

		temp = localTransform.FindChild("04_be-a-killer-lock").gameObject;
		temp.GetComponent<SpriteRenderer>().sprite = beAKiller;
	}



	void Enable_Click()
	{
		// Invoked by OnBtnClick after 0.5 s to let the next tap through.
		allow_touch = true;
	}
	

	
}
