/*
 * Closes the help screen a half second after its menu button is tapped, after a click sound and a
 * button effect.
 */
using UnityEngine;

public class HelpScreen : MonoBehaviour {
	
private bool allow_touch = true;
	void OnEnable()
		{
			Gesture.onTouchDownE += onTouchDownE;
			Gesture.onMouse1DownE +=onTouchDownE;
			
		}
		void OnDisable()
		{
			Gesture.onTouchDownE -= onTouchDownE;
			Gesture.onMouse1DownE -=onTouchDownE;
		}
	
	
	private void onTouchDownE (Vector2 pos)
	{
			Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
				RaycastHit hit;
			
				
			
			if(Physics.Raycast (ray, out hit, 20.0f) && hit.transform.name.Contains("01_menu") && allow_touch)
			{	
				if (Constants.SOUND_STATUS == 0)
				{
					GameController.instance.OnBtnClickSound();
				}
				
				// Cleared so repeated taps during the delay don't queue more closes.
				allow_touch = false;
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,0.5f);
				GameController.instance.DisableTouchForDelay(1.0f, true);
				Invoke("OnClose",0.5f);

				
				
			}
	}
	
	
	private void OnClose()
	{
			GameController.instance.OnBackButtonPressed();
	}
}
