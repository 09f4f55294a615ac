using UnityEngine;

/// <summary>
/// How the screen differs from the 720x1280 the UI was laid out for: 1 at that size. The width is
/// kept; a taller screen stretches vertical placements (as CameraAspectSetter does for the older screens).
/// </summary>
public class UIAspectManager {

	public static UIAspectManager instance = new UIAspectManager();

	public float AspectMultiplier_X { get { return 1f; } }
	public float AspectMultiplier_Y { get { return (Screen.height / (float)Screen.width) / (1280f / 720f); } }
}
