/*
 * Grants a one-time 500-coin reward when this UI element is pressed three times, each press within
 * 1 s of the last; each press cancels and re-arms the reset timer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FreeRewardHidden : MonoBehaviour, IPointerDownHandler
{
    private int clickCount = 0;

    void Start()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        clickCount++;
        CancelInvoke("ResetClickCount");

        if (clickCount < 3)
        {
            Invoke("ResetClickCount", 1.0f);
        }
        else
        {
            CheckForFreeHiddenRewards();
            clickCount = 0;
        }
    }

    void ResetClickCount()
    {
        clickCount = 0;
    }

    void CheckForFreeHiddenRewards()
    {
        // A missing key reads as 0, so only the first triple press pays.
        if (PlayerPrefs.GetInt("FreeRewardGiven") == 0)
        {
            GameController.Coins += 500;
            GameController.instance.UpdateGameCurrencyFromConstans();
            PlayerPrefs.SetInt("FreeRewardGiven", 1);
        }
    }
}
