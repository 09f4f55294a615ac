/*
 * Backs a review prompt with two paths. Review closes the window and opens the app's review page,
 * then closes again after half a second of real time. Feedback records ReviewNo in PlayerPrefs and
 * closes the window, then after 0.3 s spawns and pushes the feedback window prefab.
 */
using UnityEngine;
using System.Collections;

public class ReviewGame : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
   
    }
	
	public void OnReviewButtonPressed()
    {
        GameController.instance.OnCloseButtonPressed();
        GameController.instance.DisableTouchForDelay(0.5f, true);
        GameController.instance.OpenApplicationReviewPage();
      StartCoroutine(OnYesClick());
  
    } 
    IEnumerator OnYesClick()
    {
        // Uses real time, as OnNoClick does, so the wait still runs out when the time scale is zero.
        float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        GameController.instance.OnCloseButtonPressed();
        GameController.instance.DisableTouchForDelay(0.5f, true);
    }
    public void OnReviewFeedBackPressed()
    {
        PlayerPrefs.SetInt("ReviewNo", 1);
        GameController.instance.OnCloseButtonPressed();
        GameController.instance.DisableTouchForDelay(0.5f, true);
        StartCoroutine(OnNoClick());
    }

   IEnumerator OnNoClick()
    {
        // Together with the call in OnReviewFeedBackPressed, OnCloseButtonPressed runs twice in a
        // row before the feedback window opens.
        GameController.instance.OnCloseButtonPressed();
        float pauseEndTime = Time.realtimeSinceStartup + 0.3f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        GameObject FeedBack = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/ReviewFeedBack");
        GameController.instance.PushWindow(FeedBack);
    }
    public void OnCloseBtnPressed()
    {
        // Unlike the review and feedback buttons, this button is ignored while touch is
        // unavailable.
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.OnCloseButtonPressed();
            GameController.instance.DisableTouchForDelay(0.5f, true);
        }
    }
}
