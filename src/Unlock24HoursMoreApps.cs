/*
 * Handles taps on a popup with two buttons. Each touch or mouse press is raycast from the UI
 * camera, and a hit on 04_btnOk or 02_btnClose plays feedback and blocks further taps. After 0.2 s
 * the first opens an external store page and then destroys the popup, while the second only
 * destroys it. Start fills the fourth child's text mesh with a fixed message.
 */
using UnityEngine;

public class Unlock24HoursMoreApps : MonoBehaviour 
{

	Ray ray;
	RaycastHit hit;
	Transform localTransform;
	/// <summary>
	/// Cleared by the first accepted press and never set back, so each popup instance acts on one
	/// click only.
	/// </summary>
	bool allowTouch = true;
	
	void OnEnable() 
	{
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		// Cached here because Start reads it, and Unity runs OnEnable before Start.
		localTransform = transform;
	}
	
	void OnDisable() 
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
	}
	
	void onTouchDownE(Vector2 pos) 
	{
		ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		if (Physics.Raycast(ray, out hit, 20)) 
		{
			if(hit.transform.name == ("04_btnOk") && allowTouch == true)
			{
				OnBtnClick(hit.transform);
				Invoke("MoreApps",0.2f);
			}
			else if(hit.transform.name == ("02_btnClose") && allowTouch == true)
			{
				OnBtnClick(hit.transform);
				Invoke("closePopup",0.2f);
			}
		}	
	}

	void OnBtnClick(Transform hit)
	{
		if(Constants.SOUND_STATUS==0)
		{
			GameController.instance.OnBtnClickSound();
		}
		allowTouch = false;
		GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,0.5f);
		GameController.instance.DisableTouchForDelay(0.5f, true);
	}

	void closePopup()
	{
		Destroy(GameController.instance.PopWindow());
	}

	void MoreApps()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Northwind+Play");		
		Destroy(GameController.instance.PopWindow());
	}

	void Start()
	{
		TextMesh textMesh = localTransform.GetChild(3).GetComponent<TextMesh>();
		textMesh.text = "While You're Waiting For This Mode\nTo Unlock Checkout Another Free\nNorthwind Play Games.";
	}
}
