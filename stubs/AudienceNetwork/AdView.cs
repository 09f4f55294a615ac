// Stand-in for Facebook's Audience Network Unity SDK (AudienceNetwork.AdView, AdSize, AdSettings,
// Utility.AdUtility): a banner view reports loaded on a later frame and draws nothing. Not the SDK.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AudienceNetwork
{
	public delegate void FBAdViewBridgeCallback();
	public delegate void FBAdViewBridgeErrorCallback(string error);

	public enum AdSize { BANNER_HEIGHT_50 }

	public static class AdSettings
	{
		static readonly List<string> testDevices = new List<string>();
		public static void AddTestDevice(string deviceID) { testDevices.Add(deviceID); }
	}

	public class AdView : IDisposable
	{
		readonly string placementId;
		readonly AdSize size;
		bool disposed;

		public FBAdViewBridgeCallback adViewDidLoad { get; set; }
		public FBAdViewBridgeErrorCallback AdViewDidFailWithError { get; set; }
		public FBAdViewBridgeCallback AdViewDidClick { get; set; }

		public AdView(string placementId, AdSize size) { this.placementId = placementId; this.size = size; }

		public void Register(GameObject gameObject) { }

		/// <summary>
		/// Loads only on a later frame and never fails, unlike the SDK, whose load goes over the
		/// network and can end in AdViewDidFailWithError.
		/// </summary>
		public void LoadAd()
		{
			AdFrames.Later(() => { if (!disposed && adViewDidLoad != null) adViewDidLoad(); });
		}

		/// <summary>
		/// Only logs, while the SDK's Show puts the banner on screen at y.
		/// </summary>
		public bool Show(double y)
		{
			if (disposed) return false;
			Debug.Log("AudienceNetwork: banner " + placementId + " (" + size + ") shown at " + y);
			return true;
		}

		public void Dispose() { disposed = true; }

		public static implicit operator bool(AdView adView) { return !ReferenceEquals(adView, null) && !adView.disposed; }
	}
}

namespace AudienceNetwork.Utility
{
	public static class AdUtility
	{
		/// <summary>Screen pixels to density-independent points (160 dpi).</summary>
		public static double convert(double deviceSize) { return deviceSize / (Screen.dpi / 160.0); }
	}
}
