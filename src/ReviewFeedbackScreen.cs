/*
 * Drives a feedback text window. On enable it focuses the input field and dims and locks the OK
 * button. Each text change unlocks OK only when the trimmed text is non-empty. OK closes the
 * window, and forwards the text with leading spaces removed, plus a purchase count, to the
 * frequency manager. IsEditingTextField is set on each change and cleared half a second after
 * editing ends.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class ReviewFeedbackScreen : MonoBehaviour {

    public InputField SubmissionText;             //The inputfield where the user enters their review/bug report
    private string Msg = string.Empty;            //Message displayed above the textfield.
    private bool IsEditingTextField;              //tracks if currently inside the editable textfield
    public Button OkButton;
    private int purchaseCount;
    // Use this for initialization
    private void OnEnable()
    {
        SubmissionText.ActivateInputField();
        OkButton.interactable = false;
        // Alpha 0.6 marks OK as unavailable, and OnValueChange restores alpha 1 once text is
        // entered.
        OkButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
    }

    IEnumerator Start () {
        yield return new WaitForSeconds(1);
        // One second after start, the panel is moved to z -700.
        GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -700);
     
	}
    void disableEditing()
    {
        IsEditingTextField = false;
    }
    public void OnEndEditTextField(string Text)
    {
        // Cancelling first restarts the 0.5 s timer, so several end-edit events clear the flag
        // only once, after the last one.
        CancelInvoke("disableEditing");
        Invoke("disableEditing", 0.5f);
    }
    public void OnValueChange(string Text)
    {
        IsEditingTextField = true;
        if (SubmissionText.text.Trim().Length > 0)
        {
            OkButton.interactable = true;
            OkButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            OkButton.interactable = false;
            OkButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
        }
    }
    public void OnYesClick(Button clickedButton)
    {
        if (GameController.instance.isTouchAvailable)
        {
            Debug.LogError(SubmissionText.text + "  : SubmissionText.text");
            GameController.instance.OnCloseButtonPressed();
            GameController.instance.DisableTouchForDelay(0.5f, true);
            // A single non-space character is enough to unlock OK, but it is not submitted,
            // because more than one character is required here.
            if (SubmissionText.text.TrimStart().Length > 1)
            {
                string submitedText = SubmissionText.text.TrimStart();
                FrequencyManager.instance.CallCommnetFunc(submitedText, purchaseCount);
                IsEditingTextField = false;
            }
        }
    }
    private void onyes()
    {
        OnCloseClick();
    }
    public void OnCloseClick()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.OnCloseButtonPressed();
            GameController.instance.DisableTouchForDelay(0.5f, true);
        }

    }
}
