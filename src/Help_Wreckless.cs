/*
 * Help overlay for the wreckless mode: while enabled it holds GameController's isGamePaused flag
 * true, and half a second after each enable it starts looping ping-pong tweens, a rotation on the
 * finger and, if assigned, a diagonal nudge on the arrow. Its button pops the top window and
 * destroys it, but only when touch is available.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Help_Wreckless : MonoBehaviour {

    public Image finger;
    public Image Arrow;

    void OnEnable() {
        GameController.instance.isGamePaused = true;
        StartCoroutine(fingerAnim());

    }

    IEnumerator fingerAnim() {

        yield return new WaitForSeconds(0.5f);
        if (Arrow) {
            iTween.MoveBy(Arrow.gameObject, iTween.Hash("x", -0.25f, "y", 0.25f, "time", 0.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
        }
        iTween.RotateTo(finger.gameObject, iTween.Hash("z", 30, "time", 1.0f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
    }

    void OnDisable() {
        GameController.instance.isGamePaused = false;
    }

    public void OnHelpInstructionsPressed() {
        if (GameController.instance.isTouchAvailable) {
            GameObject g = GameController.instance.PopWindow();
            Destroy(g);
        }
    }
}
