/*
 * Pauses gameplay while the dialog is active and handles its quit and resume buttons. Enabling it
 * freezes Time.timeScale, sets the paused flag, subscribes the touch and mouse handlers, and
 * pauses the wreckless-mode wheel sound if it is playing. Disabling reverses each of these and
 * tells the active mode's GamePlay component to re-allow touch or resume. A hit on a "_Quit" or
 * "_Resume" collider records the button in button_clicked and starts a shrink tween. Its
 * completion chains to ComScaleTo, whose grow tween ends in Quit or Resume. Every tween ignores
 * time scale because the clock stands at zero while paused.
 */
using UnityEngine;

public class PauseDialog : MonoBehaviour
{
		/// <summary>
		/// Which button started the press animation: 0 none, 1 quit, 2 resume. ComScaleTo reads it
		/// to pick the final callback, and with 0 it starts nothing.
		/// </summary>
		private int button_clicked = 0;
		private float buttonEffectTime = 0.3f;
		/// <summary>
		/// Cleared on the first accepted press and never set back here, so each dialog instance
		/// acts on at most one quit or resume.
		/// </summary>
		private bool allow_touch = true;
		/// <summary>
		/// Becomes 1 only when OnEnable actually paused the wheel sound, so OnDisable restarts the
		/// sound just in that case.
		/// </summary>
		private int soundStopped = 0;
		/// <summary>
		/// Stays null when no "WrecklessMode" object exists, which turns off both the pause and the
		/// restart of the wheel sound.
		/// </summary>
		private wrecklessMode wreckless;
		
		void OnEnable ()
		{
				// The pop-in must ignore time scale because the next line sets timeScale to 0, and
				// a scaled tween would never advance.
				iTween.ScaleFrom (transform.FindChild ("container").gameObject, iTween.Hash ("x", 0.0f, "y", 0.0f, "time", 0.8f, "ignoreTimeScale", true, "easeType", iTween.EaseType.easeOutBounce));
				Time.timeScale = 0;
				Constants.isGamePaused = true;
				// Touch-down and mouse-button events feed the same handler. OnDisable removes them
				// with new but equal delegates, which C# matches by target and method.
				Gesture.onTouchDownE += new Gesture.TouchDownHandler (onTouchDownE);
				Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler (onTouchDownE);
				GameController.instance.UpdateGameCurrencyFromConstans ();
				// In game mode type 2 the "_2" button variants replace the plain ones. Both sets
				// still match the "_Quit"/"_Resume" substring checks in onTouchDownE.
				if (Constants.GAMEMODETYPE == 2) {
						Transform Container = transform.FindChild ("container");
						Container.FindChild ("01_2_Quit").gameObject.SetActive (true);
						Container.FindChild ("02_2_Resume").gameObject.SetActive (true);
						Container.FindChild ("01_Quit").gameObject.SetActive (false);
						Container.FindChild ("02_Resume").gameObject.SetActive (false);
				}
				GameObject gameobj = GameObject.Find ("WrecklessMode");
				if (gameobj != null) {
					wreckless = gameobj.transform.FindChild ("GamePlay").GetComponent<wrecklessMode>();
				}
				// Sound is paused only when SOUND_STATUS is 0 and the clip is really playing, so a
				// clip that was already silent is not started on close.
				if (wreckless != null && Constants.SOUND_STATUS == 0 && wreckless.audioWheelRotation.isPlaying) {
					soundStopped = 1;
					wreckless.audioWheelRotation.Pause ();
				}
		}
		
		void OnDisable ()
		{
				Gesture.onTouchDownE -= new Gesture.TouchDownHandler (onTouchDownE);
				Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler (onTouchDownE);
				// Normal time is restored before any mode is notified, so the mode's resume logic
				// runs with the clock running.
				Time.timeScale = 1;
				Constants.isGamePaused = false;
				// At most one mode component is notified, chosen by GAMEMODETYPE. Types 1 and 2
				// get resetAllowTouch, and 3 to 7 get resumeGamePlay. Nothing is called when
				// isGamePlayMode is false, which is the case after Quit clears it.
				if (Constants.GAMEMODETYPE == 1) {
						if (GameObject.Find ("Guillitone") && Constants.isGamePlayMode)
								GameObject.Find ("Guillitone").transform.FindChild ("GamePlay").GetComponent<Guillitone> ().resetAllowTouch ();
				} else if (Constants.GAMEMODETYPE == 2) {
						if (GameObject.Find ("SawMode") && Constants.isGamePlayMode)
								GameObject.Find ("SawMode").transform.FindChild ("GamePlay").GetComponent<SawMode> ().resetAllowTouch ();
				} else if (Constants.GAMEMODETYPE == 3) {
						if (GameObject.Find ("WrecklessMode") && Constants.isGamePlayMode)
								GameObject.Find ("WrecklessMode").transform.FindChild ("GamePlay").GetComponent<wrecklessMode> ().resumeGamePlay ();
				} else if (Constants.GAMEMODETYPE == 4) { 
					if (GameObject.Find ("SurvivalMode") && Constants.isGamePlayMode)
						GameObject.Find ("SurvivalMode").transform.FindChild ("GamePlay").GetComponent<SurvivalMode> ().resumeGamePlay ();
				} else if (Constants.GAMEMODETYPE == 5) {
						if (GameObject.Find ("RapidFireMode") && Constants.isGamePlayMode)
								GameObject.Find ("RapidFireMode").transform.FindChild ("GamePlay").GetComponent<RapidFireMode> ().resumeGamePlay ();
				} else if (Constants.GAMEMODETYPE == 6) {
						if (GameObject.Find ("TransFormerMode") && Constants.isGamePlayMode)
								GameObject.Find ("TransFormerMode").transform.FindChild ("GamePlay").GetComponent<TransformerMode> ().resumeGamePlay ();
				} else if (Constants.GAMEMODETYPE == 7) {
						if (GameObject.Find ("BeAKillerMode") && Constants.isGamePlayMode)
								GameObject.Find ("BeAKillerMode").transform.FindChild ("GamePlay").GetComponent<BeaKillerMode> ().resumeGamePlay ();
				}
				if (wreckless != null && Constants.SOUND_STATUS == 0 && soundStopped == 1) {
					wreckless.audioWheelRotation.Play ();
				}
		}
		
		void onTouchDownE (Vector2 pos)
		{
				Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 20)) {
						// The collider is disabled so the same button cannot be hit again.
						// DisableTouchForDelay also blocks other input for 1 s while the animation
						// and callback run.
						if (hit.transform.name.Contains ("_Quit") && allow_touch) {
								if (hit.transform.GetComponent<BoxCollider> () != null)
										hit.transform.collider.enabled = false;
								allow_touch = false;
								if (Constants.SOUND_STATUS == 0)
										GameController.instance.OnBtnClickSound ();
								
								GameController.instance.AddButtonTouchEffect (hit.transform.gameObject, buttonEffectTime);
								GameController.instance.DisableTouchForDelay (1.0f, true);
								button_clicked = 1;

								// Shrinks the button by 0.2 on x and y over 0.05 s and passes it
								// to ComScaleTo. Example: a scale of (1,1,1) goes to (0.8,0.8,1),
								// then ComScaleTo returns it to (1,1,1).
								Vector3 scale = hit.transform.gameObject.transform.localScale;
		
								iTween.ScaleTo (hit.transform.gameObject, iTween.Hash ("x", scale.x - 0.2f, "y", scale.y - 0.2f, "time", 0.05f,
							"easeType", iTween.EaseType.linear, "ignoretimescale", true, "oncomplete", "ComScaleTo", "oncompletetarget", this.gameObject, "oncompleteparams", hit.transform.gameObject));
						} else if (hit.transform.name.Contains ("_Resume") && allow_touch) {
								if (hit.transform.GetComponent<BoxCollider> () != null)
										hit.transform.collider.enabled = false;
								allow_touch = false;
								if (Constants.SOUND_STATUS == 0)
										GameController.instance.OnBtnClickSound ();
				
								GameController.instance.AddButtonTouchEffect (hit.transform.gameObject, buttonEffectTime);
								GameController.instance.DisableTouchForDelay (1.0f, true);
								button_clicked = 2;
								Vector3 scale = hit.transform.gameObject.transform.localScale;
				
								iTween.ScaleTo (hit.transform.gameObject, iTween.Hash ("x", scale.x - 0.2f, "y", scale.y - 0.2f, "time", 0.05f,
						"easeType", iTween.EaseType.linear, "ignoretimescale", true, "oncomplete", "ComScaleTo", "oncompletetarget", this.gameObject, "oncompleteparams", hit.transform.gameObject));
						}
				}
		}
		
		/// <summary>
		/// Second half of the press animation: it grows the button back by 0.2 from its current
		/// scale, then calls Quit or Resume on this object according to button_clicked.
		/// </summary>
		void ComScaleTo (GameObject game)
		{
				Vector3 scale = game.transform.localScale;
				if (button_clicked == 1) {
						iTween.ScaleTo (game, iTween.Hash ("x", scale.x + 0.2f, "y", scale.y + 0.2f, "time", 0.05f,
					"easeType", iTween.EaseType.linear, "ignoretimescale", true, "onComplete", "Quit", "onCompleteTarget", this.gameObject));
				} else if (button_clicked == 2) {
						iTween.ScaleTo (game, iTween.Hash ("x", scale.x + 0.2f, "y", scale.y + 0.2f, "time", 0.05f,
					"easeType", iTween.EaseType.linear, "ignoretimescale", true, "onComplete", "Resume", "onCompleteTarget", this.gameObject));
				}
		}
		
		/// <summary>
		/// Quit clears isGamePlayMode before the dialog is popped and destroyed. The dialog's
		/// OnDisable then restores time but skips resuming the mode, and the main screen is spawned
		/// in its place.
		/// </summary>
		void Quit ()
		{
				GameController.instance.OnCloseButtonPressed ();
				Constants.isGamePlayMode = false;
				Destroy (GameController.instance.PopWindow ());
				GameController.instance.SpawnUIWindowFromResources ("Prefabs/MainScreen");
		}
		
		/// <summary>
		/// Delegates entirely to the controller's back action; time scale, the paused flag and the
		/// mode's resume are handled in OnDisable once the dialog is disabled.
		/// </summary>
		void Resume ()
		{
				GameController.instance.OnBackButtonPressed ();
		}
}
