/*
 * Shows how long remains until a stored timestamp and closes the popup when 00_btn_close is
 * tapped. Start takes the difference between the saved and current timestamps and writes the mode
 * name, hours and minutes into three tk2d text meshes.
 */
using UnityEngine;
using System;

public class Unlock24HoursOtherMode : MonoBehaviour 
{

	Ray ray;
	RaycastHit hit;
	Transform localTransform;
	bool allowTouch = true;
	
	void OnEnable() 
	{
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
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
			if(hit.transform.name == ("00_btn_close") && allowTouch == true)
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

	void Start()
	{
		tk2dTextMesh tk2dText = localTransform.FindChild("02_Container").FindChild("03_txt_msg_Mode").GetComponent<tk2dTextMesh>();
		double currentTimeStamp=Constants.GetCurrentTimeStamp();
		// A missing key parses "0", which makes the difference negative, so the popup closes at
		// once.
		double futureTimeStamp=double.Parse(PlayerPrefs.GetString("TimeStamp","0"));
		double difference=futureTimeStamp-currentTimeStamp;
		TimeSpan t = TimeSpan.FromSeconds(difference);
		// These are components, not totals: 26 h 5 min left gives 2 and 5.
		int hours=t.Hours;
		int minutes=t.Minutes;
		
		// 30 s left also gives 0 and 0 and closes the popup. Unity defers Destroy to the end of
		// the frame, so the text writes below still run.
		if(hours<=0 && minutes<=0)
		{
			closePopup();
		}
		tk2dText.text = Constants.getModeName(PlayerPrefs.GetInt("24HoursMode",0));
		// tk2d rebuilds the mesh only on Commit.
		tk2dText.Commit();
		tk2dText = localTransform.FindChild("02_Container").FindChild("04_txt_msg_hours").GetComponent<tk2dTextMesh>();
		tk2dText.text = hours.ToString();
		tk2dText.Commit();
		tk2dText = localTransform.FindChild("02_Container").FindChild("05_txt_msg_mins").GetComponent<tk2dTextMesh>();
		tk2dText.text = minutes.ToString();
		tk2dText.Commit();
	}
}
