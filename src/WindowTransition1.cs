/*
 * Shows and hides a window by fading it. On enable, one tween runs from 0 to 1, and each update
 * sets this object's CanvasGroup alpha to the value and the backlay's black alpha to 0.2 below it.
 * The window therefore reaches full opacity while the backdrop stops at 0.8. If a PopupBox is set,
 * it also moves with iTween toward or from x = 0, y = 0. RemoveThisWindow runs the fade from 1 to
 * 0 and, with a PopupBox, a MoveTo whose completion destroys this GameObject; otherwise a timed
 * Destroy does so.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class WindowTransition1 : MonoBehaviour
{
	public float transitionStartDelay;
	public float transitionEndDelay;

    public GameObject PopupBox;
    public Image WindowBackLay;

	public bool doRequireBackLay = true; 
	public bool doAddInitTransition = true;
	public bool doAddRemoveTransition = true;
	public bool doRemoveBackLayOnDestroy = true;
	
	void OnEnable ()
	{	
		if(doAddInitTransition && PopupBox){
			AddWindowInitTransition(transitionStartDelay);
		}
		
		if (doRequireBackLay) {
			ActivateWindowBackLay (transitionStartDelay);
		}
	}
	
	void OnDisable ()
	{	
	}
	
	public void  RemoveThisWindow ()
	{
		// When removal transitions are on, the backlay fade and the box move start together, and
		// destruction waits for the move to complete.
		if (doAddRemoveTransition) {
            if (WindowBackLay != null)
            {
				DeactivateWindowBackLay (transitionEndDelay);
			}
			if (PopupBox != null) {
				AddWindowRemoveTransition (transitionEndDelay);
			} else {
				Destroy (gameObject, transitionEndDelay);
			}
		} else {

			// A timed Destroy is used here because no completion callback will fire.
			Destroy (gameObject, transitionEndDelay);
		}

	}
	
	
	private void  ActivateWindowBackLay (float delay)
	{
        if (WindowBackLay)
        {
            WindowBackLay.gameObject.SetActive(true);
			// The fade starts at zero so nothing shows during the delay.
			WindowBackLay.color = new Color(0, 0, 0, 0);
			bool ignoretimescale=Time.timeScale<=0 ? true : false;
		    
		    ignoretimescale = true;

		    // While paused, the delay is skipped so the fade begins at once.
		    delay = Time.timeScale <= 0 ? 0 : delay;

            iTween.ValueTo(WindowBackLay.gameObject, iTween.Hash("from", 0f, "to", 1f, "delay", delay, "time", 0.4f, "easetype", "linear", "onupdate", "OnWindowBackOpacityUpdate", "onupdatetarget", gameObject,"ignoretimescale",ignoretimescale));
		}
	}
	
    private void  DeactivateWindowBackLay (float delay)
    {
		if (WindowBackLay)
        {
		    // An alpha of 0.8 matches the first update of the fade-out, where opacity 1 minus 0.2
		    // gives 0.8.
		    WindowBackLay.color = new Color(0, 0, 0, 0.8f);
		    bool ignoretimescale=Time.timeScale<=0 ? true : false;
		    delay = Time.timeScale <= 0 ? 0 : delay;
            iTween.ValueTo(WindowBackLay.gameObject, iTween.Hash("from", 1f, "to", 0f, "delay", delay, "time", 0.4f, "easetype", "linear", "onupdate", "OnWindowBackOpacityUpdate", "onupdatetarget", gameObject, "oncompletetarget", gameObject, "ignoretimescale", ignoretimescale));
		}
	}
	
	
    /// <summary>
    /// Both the window and its backdrop fade from one value. For example, opacity 0.5 gives the
    /// CanvasGroup alpha 0.5 and the backlay alpha 0.3.
    /// </summary>
    private void  OnWindowBackOpacityUpdate (float opacity)
    {
        // This object must carry a CanvasGroup, or this line throws on every update.
        transform.GetComponent<CanvasGroup>().alpha = opacity;
        WindowBackLay.color = new Color(0, 0, 0, opacity - 0.2f);
	}
	
	
	public void  AddWindowInitTransition (float delay)
	{
		bool ignoretimescale=Time.timeScale<=0 ? true : false;
		delay = Time.timeScale <= 0 ? 0 : delay;

			ignoretimescale = true;
		// MoveFrom starts the box at x = 0, y = 0 and eases it back to where it was placed.
		iTween.MoveFrom(PopupBox, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "delay", delay,"easeType",iTween.EaseType.easeOutBack, "ignoretimescale", ignoretimescale));
	}
	
	public void AddWindowInitTransition(Hashtable hs){
		iTween.MoveTo(PopupBox, hs);
	}
	
	public void AddWindowRemoveTransition(float delay){
		bool ignoretimescale=Time.timeScale<=0 ? true : false;
		delay = Time.timeScale <= 0 ? 0 : delay;
		ignoretimescale = true;
		
		// The completion callback receives this GameObject and destroys the window after the
		// 0.4-second move.
		iTween.MoveTo(PopupBox, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "delay", delay,"easeType",iTween.EaseType.easeInBack,"oncomplete","OnTransitionComplete","oncompletetarget",gameObject,"oncompleteparams",gameObject, "ignoretimescale", ignoretimescale));
	}
	
	public void AddWindowRemoveTransition(Hashtable hs){
		
		iTween.MoveTo (PopupBox, hs);
	}
	
	private void OnTransitionComplete (GameObject thisObject)
	{
		Destroy (thisObject);
	}
}
