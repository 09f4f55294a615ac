/*
 * Logs each 2D collider's name when it enters this trigger.
 */
using UnityEngine;
public class FingerDetection : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D collider) 
	{
		print("Trigger Detected : " + collider.transform.name);
	}
}
