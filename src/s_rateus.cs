/*
 * Runs the rate-us popup. While the component is enabled it listens for touches and raycasts each
 * one from the UI camera. A tap on the no button closes the popup after half a second. A tap on
 * the yes button, after the same wait, saves rateus_done, resets the ad counter, opens the store
 * page and closes the popup.
 */
using System.Collections;
using UnityEngine;

public class s_rateus : MonoBehaviour
{
	/// <summary>
	/// Cleared by the first button tap and never set back, so at most one tap is handled while this
	/// component lives.
	/// </summary>
	private bool allowClick = true;

	public s_rateus()
		: base()
	{
	}

	private void OnEnable()
	{
		Gesture.onTouchDownE += new Gesture.TouchDownHandler(this.onTouchDownE);
		Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(this.onTouchDownE);
	}

	private void OnDisable()
	{
		Gesture.onTouchDownE -= new Gesture.TouchDownHandler(this.onTouchDownE);
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(this.onTouchDownE);
	}

	private void OnBtnClick(Transform hit)
	{
		if(Constants.SOUND_STATUS == 0)
		{
			GameController.instance.OnBtnClickSound ();
		}
		allowClick = false;
		GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,0.5f); //Adding Effect
		GameController.instance.DisableTouchForDelay (0.5f, true);
	}

	private void onTouchDownE(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit hit;

		// Only the first collider within 20 units is checked, by the name of the object that was
		// hit.
		if (Physics.Raycast (ray, out hit, 20f)) {
			if (hit.transform.name == "btn_no" && allowClick) {
				OnBtnClick (hit.transform);
				StartCoroutine (OnNoClick ());
			} else if (hit.transform.name == "btn_yes" && allowClick) {
				GameController.logFlurryEvent("Main_Screen","8_Rate_US","Popup");
				OnBtnClick (hit.transform);
				StartCoroutine (OnYesClick ());
			}
		}
	}

	private IEnumerator OnNoClick()
	{
		yield return new WaitForSeconds (0.5f);
		GameController.instance.OnBackButtonPressed ();
	}

	private IEnumerator OnYesClick()
	{
		// The 0.5 s wait matches the touch effect and touch lock from OnBtnClick, so the effect is
		// seen before the page opens.
		yield return new WaitForSeconds (0.5f);
		GameController.increase_count = 0; //setting variable to load ads
		PlayerPrefs.SetInt("rateus_done", 1);
		Application.OpenURL(Constants.RATE_US_URL);
		GameController.instance.OnBackButtonPressed ();
	}
}
