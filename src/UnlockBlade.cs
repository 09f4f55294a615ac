using UnityEngine;

/// <summary>
/// The window that shows the Guillotine blade just won from the gift box; the mode animates its
/// Container, rays and blade.
/// </summary>
public class UnlockBlade : MonoBehaviour {

	public string UnlockBlade_name;
}
