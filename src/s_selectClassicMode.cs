/*
 * Runs the classic mode selection popup. It offers a free mode, a second mode that starts locked
 * (mode details entry 1), and a close button. When enabled and on Start it hides the lock icon if
 * the mode is unlocked, if a timer from Constants has run out, or if the player is signed in to
 * game services. Taps are raycast from the UI camera and handled by closePopup after half a
 * second, which starts a level, shows the unlock popup or just closes.
 */
using System.Collections;
using UnityEngine;

public class s_selectClassicMode : MonoBehaviour
{
	/// <summary>
	/// 0 lets taps through and 1 blocks them. OnBtnClick sets it, and EnableClick clears it 2
	/// seconds later.
	/// </summary>
	private int clickBlocked;
	private Transform localTransform;
	private float buttonEffectTime = 0.5f;
	private float delay = 1f;

	public s_selectClassicMode()
		: base()
	{
	}

	private void OnEnable()
	{
		Gesture.onTouchDownE += new Gesture.TouchDownHandler(this.onTouchDownE);
		Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(this.onTouchDownE);

		localTransform = this.transform;


		//Check For Game Mode Unlock
		if(Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[1].status >= 1)
		{
			 // Only hides the lock icon. The mode itself is already unlocked in the saved data.
			 this.localTransform.FindChild("btn_saw").FindChild("btn_lock").gameObject.SetActive(false);
		}

		// When this returns true for mode 1, the mode is unlocked with the "Score" source every
		// time the popup is enabled.
		if(Constants.checkTimerStart(1))
		{
			GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_sawMode("Score");
			this.localTransform.FindChild("btn_saw").FindChild("btn_lock").gameObject.SetActive(false);
		}
	}

	public void SawMode_Unlock()
	{
		this.localTransform.FindChild("btn_saw").FindChild("btn_lock").gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler(this.onTouchDownE);
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(this.onTouchDownE);
	}

	private void Start()
	{
		// Unity runs Start after the first OnEnable, so this sign-in unlock comes after the checks
		// there.
		if(Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[1].status <= 0  && PlayGameServices.isSignedIn())
		{
			GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_sawMode("GPGS_Login");
			if (Gamedata_Manager.mlist_modeDetails != null)
			{
				// The status is also set in the shared list, so closePopup(2) sees the mode as
				// unlocked right away.
				Gamedata_Manager.mlist_modeDetails[1].status = 1;
			}
			this.localTransform.FindChild("btn_saw").FindChild("btn_lock").gameObject.SetActive(false);
		}
		transform.FindChild("blackbg").gameObject.SetActive(true);
	}

	private void OnBtnClick(Transform hit)
	{
		if(Constants.SOUND_STATUS == 0)
		{
			GameController.instance.OnBtnClickSound ();
		}
		clickBlocked = 1;
		GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime); //Adding Effect
		GameController.instance.DisableTouchForDelay (delay, true);
		// The local block lasts 2 s, longer than the 1 s global touch lock.
		Invoke("EnableClick",2f);
	}

	private void EnableClick() {
		clickBlocked = 0;
	}
	private void onTouchDownE(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, 20.0f))
		{
			if(hit.collider.name == "btn_gullitone" && clickBlocked == 0) // Classic mode play button
			{
				OnBtnClick(hit.transform);
				StartCoroutine(closePopup(1));
			}
			else if(hit.collider.name == "btn_saw" && clickBlocked == 0) // Classic smiley mode play button
			{
				OnBtnClick(hit.transform);
				showLog("btn_saw");
				StartCoroutine(closePopup(2));
			}
			else if(hit.collider.name == "btn_close" && clickBlocked == 0) // close button
			{
				OnBtnClick(hit.transform);
				showLog("btn_close");
				StartCoroutine(closePopup(0));
			}
		}
	}

	/// <summary>
	/// Mode 1 always starts level 1. Mode 2 starts level 2 only when entry 1 is unlocked, and
	/// otherwise shows the unlock popup on top of this one. Mode 0 only closes.
	/// </summary>
	private IEnumerator closePopup(int mode)
	{
		yield return new WaitForSeconds(0.5f);
		if (mode == 1) // Bitten Mode
		{
			GameController.instance.OnBackButtonPressed ();
			Levelmanager.startLevel(1);
		}
		else if(mode == 2) // Smiley Mode
		{
			if(Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[1].status >= 1)
			{
				GameController.instance.OnBackButtonPressed();
				Levelmanager.startLevel(2);
			}
			else if(Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[1].status == 0)
			{
				GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/mode_selection/mode_unlock_saw")); // showing locked popup by default
			}
		}
		else if (mode == 0)
		{
			GameController.instance.OnBackButtonPressed ();
		}
	}

	private void showLog(string message)
	{
	}
}
