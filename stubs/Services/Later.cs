// Stand-in helper for the service and ad stand-ins (Vungle, Play Games, billing, FacebookHelper, ads): runs their
// callbacks a few frames later, as a device's SDK answers asynchronously. Not part of any SDK.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIns
{
	internal static class Later
	{
		static readonly List<(int due, Action act)> pending = new List<(int, Action)>();
		// An inactive object marks the current scene: Engine.Reset destroys it and drops the frame hook.
		static GameObject sentinel;

		public static void Run(int frames, Action act)
		{
			if (sentinel == null)
			{
				pending.Clear();
				sentinel = new GameObject("~services");
				sentinel.SetActive(false);
				Engine.BeforeFrame += Tick;
			}
			pending.Add((Time.frameCount + Math.Max(1, frames), act));
		}

		static void Tick()
		{
			foreach (var p in pending.ToArray())
				if (p.due <= Time.frameCount) { pending.Remove(p); p.act(); }
		}
	}
}
