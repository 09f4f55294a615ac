// Stand-in for 2D Toolkit (tk2d) text, animation and scrolling components: tk2dTextMesh,
// tk2dSpriteAnimator, tk2dUIScrollableArea. Not the real library: they hold their values and draw nothing.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	string _text = "";
	public string text { get { return _text; } set { _text = value ?? ""; } }
	public int maxChars = 16;
	public int textureGradient;
	/// <summary>Applies the text to the mesh; there is no mesh here.</summary>
	public void Commit() { }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public bool Playing { get; private set; }
	public void Play() { Playing = true; }
	public void Stop() { Playing = false; }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength { get; set; }
	public float swipeCurrVelocity;
}
