// Stand-in for EasyFont's EasyFontTextMesh: holds the text it would draw. Not the real library.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string text = "";
}
