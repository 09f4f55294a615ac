/*
 * Tracks one finger at a time. A touch at index 0 that begins while nothing is tracked becomes
 * fingerId. That finger's begin and end are logged as errors, and its end or cancel resets
 * fingerId to -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class inputTest : MonoBehaviour {



	/// <summary>
	/// -1 means no finger is tracked.
	/// </summary>
	int fingerId = -1;

	public inputTest()
	{
	}

	void OnEnable()
	{
	}
	// Update is called once per frame
	void Update () {
		if (Input.touches.Length > 0) {
			if (fingerId == -1) {
				Touch t = Input.GetTouch (0);
				if (t.phase == TouchPhase.Began)
					fingerId = t.fingerId;
			}

			for (int i = 0; i < Input.touchCount; i++) {
				Touch t = Input.touches [i];

				if (t.phase == TouchPhase.Began) {
					if (t.fingerId == fingerId) {
						Debug.LogError("inside touch began of touch id = "+t.fingerId);
					}
				} else if (t.phase == TouchPhase.Ended ||
					t.phase == TouchPhase.Canceled) {

					if (t.fingerId == fingerId) {
						Debug.LogError("inside touch end of touch id = "+t.fingerId);
						fingerId = -1;
					}
				}
			}
		}
	}
}
