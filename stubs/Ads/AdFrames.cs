// Stand-in helper for the ad networks' stand-ins (stubs/Ads, stubs/MoPub, stubs/AudienceNetwork): runs an
// ad's callbacks on later frames, as the real SDKs answer on a later frame. Not any SDK.
using System;
using UnityEngine;

static class AdFrames
{
	/// <summary>An ad can be fetched only while the network is reachable (GAME_ONLINE=1).</summary>
	public static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

	/// <summary>Runs the steps one frame after another, starting after the given delay in seconds.</summary>
	public static void Later(float delay, params Action[] steps)
	{
		int start = (int)Math.Round(delay / Engine.FrameTime);
		for (int i = 0; i < steps.Length; i++) StandIns.Later.Run(start + i + 1, steps[i]);
	}
	public static void Later(params Action[] steps) { Later(0f, steps); }
}
