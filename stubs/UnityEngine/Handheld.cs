// Stand-in for Unity's engine (UnityEngine): Handheld. Not the real engine: there is no device, so
// Vibrate does nothing.
namespace UnityEngine
{
	public static class Handheld
	{
		public static void Vibrate() { }
	}
}
