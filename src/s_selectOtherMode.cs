using System.Collections;
using UnityEngine;

/// <summary>
/// Other-mode picker: mode 3 (Wreckless) plays once unlocked, else its unlock popup opens; the
/// Fingoo button swaps this picker for the Play-with-Fingoo picker, which brings it back when closed.
/// </summary>
public class s_selectOtherMode : MonoBehaviour
{
	private bool allowClick = true;
	private float buttonEffectTime = 0.5f;

	void OnEnable()
	{
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		Wreckless_ModeUnlock();
		// As the other pickers check theirs: a 24-hour wait for Wreckless (slot 2) that has run out unlocks it here.
		if (Constants.checkTimerStart(2))
		{
			GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_other_mode("Score");
			Wreckless_ModeUnlock();
		}
	}

	void OnDisable()
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
	}

	/// <summary>Hides the lock on the Wreckless button once mode 3 is unlocked.</summary>
	public void Wreckless_ModeUnlock()
	{
		if (Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[2].status >= 1)
			transform.FindChild("02_Container").FindChild("03_btn_wreckless").FindChild("00_btnLock").gameObject.SetActive(false);
	}

	private void OnBtnClick(Transform hit)
	{
		if (Constants.SOUND_STATUS == 0)
			GameController.instance.OnBtnClickSound();
		allowClick = false;
		GameController.instance.AddButtonTouchEffect(hit.gameObject, buttonEffectTime);
		GameController.instance.DisableTouchForDelay(1f, true);
	}

	void onTouchDownE(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit hit;
		// Only while on top: the popups opened from here have a btn_close of their own.
		if (Physics.Raycast(ray, out hit, 20f) && allowClick && GameController.instance.isTouchAvailable && GameController.instance.getItemOnStack() == name)
		{
			if (hit.transform.name == "03_btn_wreckless" || hit.transform.name == "04_btn_fingoo" || hit.transform.name == "btn_close")
			{
				OnBtnClick(hit.transform);
				StartCoroutine("closePopup", hit.transform.name);
			}
		}
	}

	private IEnumerator closePopup(string button)
	{
		yield return new WaitForSeconds(0.5f);
		allowClick = true;
		if (button == "03_btn_wreckless")
		{
			if (Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[2].status >= 1)
			{
				GameController.instance.OnBackButtonPressed();
				Levelmanager.startLevel(3);
			}
			else
			{
				GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/mode_selection/mode_unlock_other"));
			}
		}
		else if (button == "04_btn_fingoo")
		{
			GameController.instance.OnBackButtonPressed();
			GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/mode_selection/FingooModeSelection"));
		}
		else
		{
			GameController.instance.OnBackButtonPressed();
		}
	}
}
