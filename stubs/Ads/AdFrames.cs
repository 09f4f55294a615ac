// Stand-in helper for the ad networks' stand-ins (stubs/Ads, stubs/MoPub, stubs/AudienceNetwork): runs an
// ad's callbacks a few frames later on a hidden object, as the real SDKs answer on a later frame. Not any SDK.
using System;
using System.Collections;
using UnityEngine;

static class AdFrames
{
	class Runner : MonoBehaviour { }
	static Runner runner;

	/// <summary>An ad can be fetched only while the network is reachable (GAME_ONLINE=1).</summary>
	public static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

	/// <summary>Runs the steps one frame after another, starting after the given delay in seconds.</summary>
	public static void Later(float delay, params Action[] steps)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("AdStandIn");
			go.hideFlags = HideFlags.HideAndDontSave;
			runner = go.AddComponent<Runner>();
		}
		runner.StartCoroutine(Run(delay, steps));
	}
	public static void Later(params Action[] steps) { Later(0f, steps); }

	static IEnumerator Run(float delay, Action[] steps)
	{
		if (delay > 0f) yield return new WaitForSeconds(delay);
		foreach (Action step in steps)
		{
			yield return null;
			step();
		}
	}
}
