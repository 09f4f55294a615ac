using UnityEngine;

/// <summary>
/// How much taller the screen is than the 9:16 the screens were laid out for; the modes scale
/// their vertical placements by it.
/// </summary>
public static class CameraAspectSetter
{
	public static float CurrentCameraAspectMultiplier = (Screen.height / (float)Screen.width) / (16f / 9f);
}
