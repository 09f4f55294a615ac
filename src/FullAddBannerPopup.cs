/*
 * Listens for touch and mouse-button presses and raycasts from the main camera up to 20 units. A
 * hit on an object named like "00_Image" opens FullAdBanner.sLINKURL and then closes; a hit on
 * "01_CloseButton" only closes.
 */
using UnityEngine;

public class FullAddBannerPopup : MonoBehaviour {

	private Ray ray;
	private RaycastHit hit;
	void OnEnable () {
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
	}
	
	void OnDisable () {
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
	}
	
	private void onTouchDownE(Vector2 pos)
	{
		ray = Camera.main.ScreenPointToRay (pos);
		if (Physics.Raycast (ray, out hit, 20.0f)) 
		{
			if(hit.transform.name.Contains("00_Image"))
			{
				Application.OpenURL(FullAdBanner.sLINKURL);
				GameController.instance.OnCloseButtonPressed();
			}
				
			else if(hit.transform.name.Contains("01_CloseButton"))
			{
				GameController.instance.OnCloseButtonPressed();
			}
		}
	}
}
