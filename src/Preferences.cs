using System.Collections.Generic;

/// <summary>
/// The settings an older native install left on the device ("key=value" strings). This build
/// has no older install to read from, so both lists come back empty.
/// </summary>
public class Preferences {

	public static List<string> characterStatus(){
		return new List<string>();
	}

	public static List<string> getData(){
		return new List<string>();
	}
}
