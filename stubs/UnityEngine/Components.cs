// Stand-in for Unity's engine (UnityEngine): assets, renderer-side components and immediate-mode GUI. Not
// the real engine: they hold their values and draw nothing; AudioSource records what would sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { public Texture2D texture; public Rect rect; }
	/// <summary>
	/// Lengths default to one second here, while Unity reports the clip's real length.
	/// </summary>
	public class AudioClip : Object { public float length = 1f; }
	public class Texture : Object { public int width = 1, height = 1; }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Any non-empty bytes count as loaded and the size stays unchanged, while Unity decodes
		/// PNG or JPG data, resizes the texture and returns false on data it cannot read.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}
	public class PhysicMaterial : Object { }
	public class RuntimeAnimatorController : Object { }
	public class AnimationClip : Object { public float length = 1f; }
	public struct AnimatorClipInfo { public AnimationClip clip; public float weight; }

	public class Renderer : Component
	{
		Material _material;
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
		/// <summary>
		/// Both return the same object, while in Unity, material gives a per-renderer copy of the
		/// shared one.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		/// <summary>
		/// The bounds are centred on the position and sized by the scale, not by the mesh or sprite
		/// as in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}
	public class MeshRenderer : Renderer { }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public class TextMesh : Component
	{
		public string text = "";
		public int fontSize;
		public float characterSize = 1f, lineSpacing = 1f;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly HashSet<string> triggers = new HashSet<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		/// <summary>
		/// Play changes nothing, and the clip info is always one clip named after the controller,
		/// while Unity reports the clips of the playing state.
		/// </summary>
		public void Play(string stateName) { }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = runtimeAnimatorController != null ? runtimeAnimatorController.name : "" }, weight = 1f } };
		}
	}
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string animation) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}
	public class ParticleSystem : Component
	{
		public bool loop = true, playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int count) { }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>Every clip that would have sounded, in order; the host prints and clears it.</summary>
		public static readonly List<string> Sounded = new List<string>();
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; if (clip != null && !mute) Sounded.Add(clip.name); }
		public void PlayOneShot(AudioClip c) { if (c != null && !mute) Sounded.Add(c.name); }
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public Vector3 velocity;
		public float mass = 1f;
		public void AddForce(Vector3 force) { }
	}
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
		public float gravityScale = 1f;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public PhysicMaterial material;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
	}
	public class Collider2D : Behaviour { public bool isTrigger; }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset = Vector2.zero, size = Vector2.one;
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public bool overrideSorting;
		public int sortingOrder;
		public RenderMode renderMode;
		public Camera worldCamera;
	}
	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true;
	}

	/// <summary>Immediate-mode GUI: nothing is drawn, so no button is ever pressed (OnGUI is not called).</summary>
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static bool Button(Rect position, string text) { return false; }
	}
}
