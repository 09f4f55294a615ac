using System.Collections;
using UnityEngine;

/// <summary>
/// Settings: sound and vibration on or off (kept in PlayerPrefs through Constants), and the Google
/// Play Games sign-in or sign-out (googleBtn_pressed = 4 tells the sign-in came from here).
/// </summary>
public class SettingsScreen : MonoBehaviour
{
	public TextMesh google_txt;
	private bool allowClick = true;
	private float buttonEffectTime = 0.5f;

	void OnEnable()
	{
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		ShowToggles();
		GoogleLoginSuccessfully();
	}

	void OnDisable()
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
	}

	/// <summary>Shows Logout while signed in and Login otherwise.</summary>
	public void GoogleLoginSuccessfully()
	{
		google_txt.text = PlayGameServices.isSignedIn() ? "Logout" : "Login";
		allowClick = true;
	}

	private void ShowToggles()
	{
		transform.FindChild("btn_sound").FindChild("txt_state").GetComponent<TextMesh>().text = Constants.SOUND_STATUS == 0 ? "On" : "Off";
		transform.FindChild("btn_vibrate").FindChild("txt_state").GetComponent<TextMesh>().text = Constants.VIBRATE_STATUS == 0 ? "On" : "Off";
	}

	void onTouchDownE(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit, 20f) || !allowClick || !GameController.instance.isTouchAvailable)
			return;
		string button = hit.transform.name;
		if (button != "btn_sound" && button != "btn_vibrate" && button != "btn_google" && button != "btn_close")
			return;
		// The sound toggle sounds its click only when sound is on before the tap.
		if (Constants.SOUND_STATUS == 0)
			GameController.instance.OnBtnClickSound();
		GameController.instance.AddButtonTouchEffect(hit.transform.gameObject, buttonEffectTime);
		GameController.instance.DisableTouchForDelay(buttonEffectTime, true);
		if (button == "btn_sound")
		{
			Constants.SOUND_STATUS = Constants.SOUND_STATUS == 0 ? 1 : 0;
			ShowToggles();
		}
		else if (button == "btn_vibrate")
		{
			Constants.VIBRATE_STATUS = Constants.VIBRATE_STATUS == 0 ? 1 : 0;
			ShowToggles();
		}
		else if (button == "btn_google")
		{
			OnGoogle();
		}
		else
		{
			GameController.instance.OnBackButtonPressed();
		}
	}

	private void OnGoogle()
	{
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.signOut();
			FindObjectOfType<googleplaygameservices>().Logout();
			// The leaderboard button goes back to its signed-out sprite (sign-in turns "login" into "logout").
			if (GameObject.Find("MainScreen") != null)
			{
				tk2dSprite sp = GameObject.Find("MainScreen").transform.FindChild("09_btnleaderboard").FindChild("00_btn").GetComponent<tk2dSprite>();
				sp.spriteId = sp.GetSpriteIdByName(sp.CurrentSprite.name.Replace("logout", "login"));
			}
			GoogleLoginSuccessfully();
		}
		else if (GameController.instance.isInternetAvailable())
		{
			allowClick = false;
			GameController.increase_count = 0;
			googleplaygameservices.googleBtn_pressed = 4;
			PlayGameServices.authenticate();
		}
		else
		{
			GameController.instance.ShowMessage(Constants.connection_error_msg, "ALERT!");
		}
	}
}
