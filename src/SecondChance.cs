/*
 * Shows a popup offering a video ad to continue the current mode. While it is enabled the game is
 * paused, touch and Vungle events are routed here, and the running mode's GamePlay object is
 * located from Constants.GAMEMODETYPE. Each path calls that mode's secondChanceResult: the close
 * button passes false after 0.5 s, and watching the video passes true only if more than 80% was
 * viewed. A 3 s timer, the pause and resume callbacks and a 2 s check stand in for the ad's viewed
 * event when it does not arrive.
 */
using UnityEngine;
using System.Collections;

public class SecondChance : MonoBehaviour 
{


    private Ray ray;
	private RaycastHit hit;

	/// <summary>
	/// Turned false by either button and by videoViewed. OnDisable reports a decline only while it
	/// is still true, so a path that has already sent a result is not reported twice.
	/// </summary>
	private bool allowTouch = true;

	/// <summary>
	/// Set while the app is in the background, which happens while the ad plays. It keeps
	/// startTimer from declining during the ad.
	/// </summary>
	private bool isApplicationPaused;
	/// <summary>
	/// True from showing the ad until a result is handled. VideoCheck uses it to tell whether the
	/// viewed event has already arrived.
	/// </summary>
	private bool isVideoStarted;

	private GameObject game;
	public Sprite saveFinger;

	private bool giveReward;

	Transform localTransform;

	void OnEnable()
	{
		Constants.isGamePaused = true;
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;

		// Vungle ad events
		Vungle.onAdStartedEvent += onAdStartedEvent;
		Vungle.onAdViewedEvent += videoViewed;
		localTransform = transform;


		tk2dTextMesh text = null;

		// Modes 1 and 2 also put the save-finger text and sprite on children 4 and 5. A mode
		// number outside 1 to 7 leaves game unassigned.
		switch(Constants.GAMEMODETYPE)
		{
		case 1:
			game = GameObject.Find("Guillitone").transform.FindChild("GamePlay").gameObject;
			text = localTransform.GetChild(4).GetComponent<tk2dTextMesh>();
			text.text = "Watch Video To Save Finger";
			text.Commit();

			localTransform.GetChild(5).GetComponent<SpriteRenderer>().sprite = saveFinger;

			break;
		case 2:
			game = GameObject.Find("SawMode").transform.FindChild("GamePlay").gameObject;
			text = localTransform.GetChild(4).GetComponent<tk2dTextMesh>();
			text.text = "Watch Video To Save Finger";
			text.Commit();
			
			localTransform.GetChild(5).GetComponent<SpriteRenderer>().sprite = saveFinger;
			break;
		case 3:
			game = GameObject.Find("WrecklessMode").transform.FindChild("GamePlay").gameObject;
			break;
		case 4:
            game = GameObject.Find("SurvivalMode").transform.FindChild("GamePlay").gameObject;
			break;
		case 5:
            game = GameObject.Find("RapidFireMode").transform.FindChild("GamePlay").gameObject;
			break;
		case 6:
            game = GameObject.Find("TransFormerMode").transform.FindChild("GamePlay").gameObject;
			break;
		case 7:
            game = GameObject.Find("BeAKillerMode").transform.FindChild("GamePlay").gameObject;
			break;
		}
	}

	void OnDisable()
	{
		Constants.isGamePaused = false;
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		
		
		Vungle.onAdStartedEvent -= onAdStartedEvent;
		Vungle.onAdViewedEvent -= videoViewed;
		// Closing the window without using either button still tells the mode that the second
		// chance was declined.
		if(allowTouch)
		{
			switch(Constants.GAMEMODETYPE)
			{
			case 1:
				game.GetComponent<Guillitone>().secondChanceResult(false);
				break;
			case 2:
				game.GetComponent<SawMode>().secondChanceResult(false);
				break;
			case 3:
				game.GetComponent<wrecklessMode>().secondChanceResult(false);
				break;
			case 4:
				game.GetComponent<SurvivalMode>().secondChanceResult(false);
				break;
			case 5:
				game.GetComponent<RapidFireMode>().secondChanceResult(false);
				break;
			case 6:
				game.GetComponent<TransformerMode>().secondChanceResult(false);
				break;
			case 7:
				game.GetComponent<BeaKillerMode>().secondChanceResult(false);
				break;
			}
	    }
	}


	private void onAdStartedEvent()
	{
		Constants.showRateUs = false;
	}

	void OnBtnClick(Transform hit) 
	{
		if (Constants.SOUND_STATUS == 0) 
		{
			GameController.instance.OnBtnClickSound();
		}
		allowTouch = false;
		GameController.instance.AddButtonTouchEffect (hit.transform.transform.gameObject, 0.5f);
		// The close button locks clicks for 0.5 s to match the OnNoClick delay; the video button
		// locks them for the default second while the ad starts.
		if (hit.name != "02_btn_watchVideo")
		{
			GameController.instance.DisableTouchForDelay (0.5f, true);
		} 
		else 
		{
			
			GameController.instance.DisableTouchForDelay(1f, true);
		}
	}



    private void onTouchDownE(Vector2 pos)
	{
		ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		if(Physics.Raycast(ray, out hit, 20))
		{
			if(hit.transform.name =="01_btn_close" && allowTouch)
			{
				OnBtnClick(hit.transform);
				// The decline waits 0.5 s so the touch effect can play first. allowTouch is
				// already false, so a second tap cannot queue it again.
				Invoke("OnNoClick",0.5f);	
			}
			else if(hit.transform.name =="02_btn_watchVideo" && allowTouch  && Vungle.isAdvertAvailable() && Constants.isVungleAdCached)
			{
				// This branch acts only when Vungle has an advert available and
				// Constants.isVungleAdCached is set. Otherwise the tap does nothing.
				GameController.instance.DisableTouchForDelay(1f, true);
				OnBtnClick(hit.transform);
				OnYesClick();
			}
		}

	}


	private void OnNoClick()
	{
		Destroy(GameController.instance.PopWindow());
		switch (Constants.GAMEMODETYPE) {
		case 1:
			game.GetComponent<Guillitone>().secondChanceResult(false);
			break;
		case 2:
			game.GetComponent<SawMode>().secondChanceResult(false);
			break;
		case 3:
			game.GetComponent<wrecklessMode>().secondChanceResult(false);
			break;
		case 4:
			game.GetComponent<SurvivalMode>().secondChanceResult(false);
			break;
		case 5:
			game.GetComponent<RapidFireMode>().secondChanceResult(false);
			break;
		case 6:
			game.GetComponent<TransformerMode>().secondChanceResult(false);
			break;
		case 7:
			game.GetComponent<BeaKillerMode>().secondChanceResult(false);
			break;
		}
	}
		
	 
	private void OnYesClick()
	{	
		StopCoroutine("VideoCheck");
		StopCoroutine("startTimer");
		GameController.increase_count = 0; 
		Vungle.displayAdvert (false);
		Constants.setVideoTimeStamp();

		isVideoStarted = true;
		StartCoroutine("startTimer");	 
	}

	IEnumerator startTimer()
	{
		// If the ad has not sent the app to the background within 3 s, the popup is treated as
		// declined.
		yield return new WaitForSeconds(3);
		if(!isApplicationPaused){
			isVideoStarted = false;
			OnNoClick();
		}
	}

   	/// <summary>
   	/// Going to the background stops the 3 s fallback. Returning starts VideoCheck, which after 2 s
   	/// calls videoViewed(1, 10) unless the viewed event has already cleared isVideoStarted. That
   	/// call gives no reward, because 1 is not above 0.8 × 10 = 8.
   	/// </summary>
   	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			isApplicationPaused = true;
			StopCoroutine("startTimer");
		}
		else
		{
			GameController.isbackButtonAvailable = true;
			isApplicationPaused = false;
			StartCoroutine("VideoCheck");
		}
	}
	IEnumerator VideoCheck()
	{
		yield return new WaitForSeconds(2);
		if(isVideoStarted)
		{
			videoViewed(1, 10);
		}
	}

	/// <summary>
	/// A reward needs more than 80% watched: 9 of 10 seconds passes (9 &gt; 8), but exactly 8 does
	/// not. Stopping VideoCheck and clearing isVideoStarted keep the fallback from sending a second
	/// result. Setting allowTouch to false keeps OnDisable from adding a decline after the pop.
	/// </summary>
	private void videoViewed(double timeWatched, double totalDuration)
	{
		StopCoroutine ("VideoCheck");
		isVideoStarted = false;
		if(timeWatched > 0.8*totalDuration)
		{
			giveReward = true;
		}
		allowTouch = false;
		Destroy(GameController.instance.PopWindow());
		if(Constants.GAMEMODETYPE == 1)
		{
			game.GetComponent<Guillitone>().secondChanceResult(giveReward);
			
		}else if(Constants.GAMEMODETYPE == 2)
		{
			game.GetComponent<SawMode>().secondChanceResult(giveReward);
		}else if(Constants.GAMEMODETYPE == 3)
		{
			game.GetComponent<wrecklessMode>().secondChanceResult(giveReward);
		}else if(Constants.GAMEMODETYPE == 4)
		{
			game.GetComponent<SurvivalMode>().secondChanceResult(giveReward);
			
		}else if(Constants.GAMEMODETYPE == 5)
		{
			game.GetComponent<RapidFireMode>().secondChanceResult(giveReward);
			
		}else if(Constants.GAMEMODETYPE == 6)
		{
			game.GetComponent<TransformerMode>().secondChanceResult(giveReward);
			
		}else if(Constants.GAMEMODETYPE == 7)
		{
			game.GetComponent<BeaKillerMode>().secondChanceResult(giveReward);
		}
	}
		

}
