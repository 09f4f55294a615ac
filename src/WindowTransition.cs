/*
 * Animates a popup window in and out with iTween. On enable, PopupBox slides in from x = 7 and
 * WindowBackLay fades from clear black to 0.8 alpha. RemoveThisWindow fades the backlay out and
 * slides the box to x = -7, and OnTransitionComplete then destroys this GameObject. Without a
 * PopupBox, or with removal transitions turned off, a timed Destroy removes the window instead.
 * The backlay opacity is driven by iTween ValueTo, which calls OnWindowBackOpacityUpdate on this
 * object every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class WindowTransition : MonoBehaviour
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
		// The slide-in needs a PopupBox, but the backlay fade below runs whether or not one is
		// set.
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
		if (doAddRemoveTransition) {
            // The fade and the slide start together. When a PopupBox exists, destroying the window
            // is left to the slide's completion callback.
            if (WindowBackLay != null)
            {
				DeactivateWindowBackLay (transitionEndDelay);
			}
			if (PopupBox != null) {
				AddWindowRemoveTransition (transitionEndDelay);
			} else {
				// With no slide there is no completion callback, so a timed Destroy removes the
				// window.
				Destroy (gameObject, transitionEndDelay);
			}
		} else {

			Destroy (gameObject, transitionEndDelay);
		}

	}
	
	
	private void  ActivateWindowBackLay (float delay)
	{
        if (WindowBackLay)
        {
            // The backlay is switched on here in case it starts inactive, so the fade can be seen.
            WindowBackLay.gameObject.SetActive(true);
			// Starting fully transparent keeps the backdrop from showing before the tween's delay
			// has passed.
			WindowBackLay.color = new Color(0, 0, 0, 0);
			bool ignoretimescale=Time.timeScale<=0 ? true : false;

		    // Intro tweens always run on real time, so they still play while Time.timeScale is 0.
		    ignoretimescale = true;

		    // While the game is paused, the delay is dropped so the fade begins at once.
		    delay = Time.timeScale <= 0 ? 0 : delay;

            iTween.ValueTo(WindowBackLay.gameObject, iTween.Hash("from", 0f, "to", 0.8f, "delay", delay, "time", 0.4f, "easetype", "linear", "onupdate", "OnWindowBackOpacityUpdate", "onupdatetarget", gameObject,"ignoretimescale",ignoretimescale));
		}
	}
	
    private void  DeactivateWindowBackLay (float delay)
    {
		if (WindowBackLay)
        {
		    WindowBackLay.color = new Color(0, 0, 0, 0.8f);
		    bool ignoretimescale=Time.timeScale<=0 ? true : false;
		    // Here ignoretimescale stays tied to the pause check, so at normal time scale the
		    // fade-out follows scaled time.
		    delay = Time.timeScale <= 0 ? 0 : delay;
            iTween.ValueTo(WindowBackLay.gameObject, iTween.Hash("from", 0.8f, "to", 0f, "delay", delay, "time", 0.4f, "easetype", "linear", "onupdate", "OnWindowBackOpacityUpdate", "onupdatetarget", gameObject, "oncompletetarget", gameObject, "ignoretimescale", ignoretimescale));
		}
	}
	
	
    /// <summary>
    /// Takes each value that ValueTo interpolates; only alpha changes, and the colour stays black.
    /// </summary>
    private void  OnWindowBackOpacityUpdate (float opacity)
    {
        WindowBackLay.color = new Color (0, 0, 0, opacity);
	}
	
	
	public void  AddWindowInitTransition (float delay)
	{
		bool ignoretimescale=Time.timeScale<=0 ? true : false;
		delay = Time.timeScale <= 0 ? 0 : delay;
		ignoretimescale = true;
		// MoveFrom puts the box at x = 7 and eases it back to where it was placed, with the small
		// overshoot of easeOutBack.
		iTween.MoveFrom(PopupBox, iTween.Hash("x", 7, "y", 0, "time", 0.4f, "delay", delay,"easeType",iTween.EaseType.easeOutBack, "ignoretimescale", ignoretimescale));
	}

	/// <summary>
	/// Passes the caller's Hashtable straight to MoveTo, with no delay or time-scale handling.
	/// </summary>
	public void AddWindowInitTransition(Hashtable hs){
		iTween.MoveTo(PopupBox, hs);
	}

	public void AddWindowRemoveTransition(float delay){
		bool ignoretimescale=Time.timeScale<=0 ? true : false;
		delay = Time.timeScale <= 0 ? 0 : delay;
		ignoretimescale = true;

		// oncompleteparams hands over this GameObject so OnTransitionComplete can destroy the
		// whole window once the box has left.
		iTween.MoveTo(PopupBox, iTween.Hash("x", -7, "y", 0, "time", 0.4f, "delay", delay,"easeType",iTween.EaseType.easeInBack,"oncomplete","OnTransitionComplete","oncompletetarget",gameObject,"oncompleteparams",gameObject, "ignoretimescale", ignoretimescale));
	}
	
	public void AddWindowRemoveTransition(Hashtable hs){
		
		iTween.MoveTo (PopupBox, hs);
	}
	
	private void OnTransitionComplete (GameObject thisObject)
	{
		Destroy (thisObject);
	}
}
