// Stand-in for the native utility plug-in (UtilityPack): gives this machine's name as the device ID.
// Not the plug-in.
using System;

public class UtilityPack
{
	static UtilityPack _instance;
	bool ready;

	public static UtilityPack getInstance() { return _instance ?? (_instance = new UtilityPack()); }
	public void init() { ready = true; }
	public string GetDeviceID() { return ready ? Environment.MachineName : string.Empty; }
}
