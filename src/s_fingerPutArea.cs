using UnityEngine;
using System;

/// <summary>
/// The area where the finger is put: tells the modes what entered it (a blade's trigger).
/// </summary>
public class s_fingerPutArea : MonoBehaviour {

	public static event Action<Collider2D> OnTriggerEnterE;

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (OnTriggerEnterE != null)
			OnTriggerEnterE(collider);
	}
}
