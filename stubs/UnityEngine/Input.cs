// Stand-in for Unity's engine (UnityEngine): cameras, raycasts against box colliders, and the touch and key
// input that the host sets for each frame. Not the real engine: the screen is 720x1280, cameras are
// orthographic (size 6.4, 100 px a unit, looking along +z), and no physics is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();
		public bool orthographic = true;
		public float orthographicSize = 6.4f, depth, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public Color backgroundColor = Color.black;
		public int cullingMask = -1;
		public float aspect { get { return Screen.width / (float)Screen.height; } }
		public Camera() { all.Add(this); }

		/// <summary>
		/// When no enabled, active camera has the MainCamera tag, this falls back to the first
		/// enabled, active camera; Unity's Camera.main returns null then.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera best = null;
				foreach (Camera c in all)
					if (c && c.enabled && c.gameObject.activeInHierarchy && (best == null || (c.CompareTag("MainCamera") && !best.CompareTag("MainCamera")))) best = c;
				return best;
			}
		}
		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }
		/// <summary>
		/// Always a ray along +z from the orthographic projection; the orthographic flag,
		/// fieldOfView and camera rotation are ignored, unlike Unity.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward); }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w) { Vector3 s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = default(RaycastHit);
			float best = float.PositiveInfinity;
			foreach (GameObject go in Engine.AllObjects.ToArray())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (BoxCollider b in go.GetComponents<BoxCollider>())
				{
					if (!b.enabled) continue;
					Vector3 s = Vector3.Scale(b.size, go.transform.lossyScale);
					// Only BoxColliders are tested, axis-aligned with the object's rotation
					// ignored, while Unity casts against rotated colliders of every shape.
					float d = Box.Hit(ray.origin, ray.direction, go.transform.TransformPoint(b.center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
					if (d >= 0f && d <= maxDistance && d < best) { best = d; hit = new RaycastHit { collider = b, point = ray.GetPoint(d), distance = d }; }
				}
			}
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			// A 2-D cast from a camera ray's origin: the boxes that hold the point, nearest to the camera first.
			RaycastHit2D hit = default(RaycastHit2D);
			float best = float.PositiveInfinity;
			foreach (GameObject go in Engine.AllObjects.ToArray())
			{
				// No layer mask is taken and every layer can be hit, whereas Unity's
				// Physics2D.Raycast by default skips the Ignore Raycast layer.
				if (!go.activeInHierarchy) continue;
				foreach (BoxCollider2D b in go.GetComponents<BoxCollider2D>())
				{
					if (!b.enabled) continue;
					Vector3 c = go.transform.TransformPoint(b.offset);
					Vector3 s = Vector3.Scale(b.size, go.transform.lossyScale);
					float d;
					if (direction == Vector2.zero) d = Box.Hit(origin, Vector3.forward, c, new Vector3(Math.Abs(s.x), Math.Abs(s.y), float.PositiveInfinity)) >= 0f ? 0f : -1f;
					else d = Box.Hit(origin, direction, new Vector3(c.x, c.y, 0f), new Vector3(Math.Abs(s.x), Math.Abs(s.y), 1f));
					if (d < 0f && Math.Abs(origin.x - c.x) <= Math.Abs(s.x) / 2f && Math.Abs(origin.y - c.y) <= Math.Abs(s.y) / 2f) d = 0f;
					float order = d + c.z * 1e-3f;
					if (d >= 0f && d <= distance && order < best) { best = order; hit = new RaycastHit2D { collider = b, point = origin + direction * d, distance = d }; }
				}
			}
			return hit;
		}
	}

	static class Box
	{
		/// <summary>Distance along the ray to the axis-aligned box, or -1 when it is missed.</summary>
		internal static float Hit(Vector3 o, Vector3 d, Vector3 center, Vector3 size)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - size[i] / 2f, hi = center[i] + size[i] / 2f;
				if (Math.Abs(d[i]) < 1e-6f) { if (o[i] < lo || o[i] > hi) return -1f; continue; }
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			if (tmax < tmin || tmax < 0f) return -1f;
			return Math.Max(tmin, 0f);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
		public int tapCount { get; internal set; }
	}
	public enum KeyCode { None = 0, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323 }

	/// <summary>What the host touches and presses; one finger, which the mouse mirrors.</summary>
	public static class Input
	{
		static Touch? finger;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool multiTouchEnabled { get; set; }

		/// <summary>Host: the finger for the coming frame (Began, Moved, Stationary or Ended).</summary>
		public static void SetTouch(Vector2 position, TouchPhase phase)
		{
			Vector2 last = finger.HasValue ? finger.Value.position : position;
			finger = new Touch { fingerId = 0, position = position, deltaPosition = position - last, phase = phase, tapCount = 1 };
		}
		/// <summary>Host: a key pressed in the coming frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		/// <summary>Engine: after a frame, a began or moved finger rests and an ended one is lifted.</summary>
		internal static void EndFrame()
		{
			keysDown.Clear();
			if (!finger.HasValue) return;
			Touch t = finger.Value;
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) finger = null;
			else { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; finger = t; }
		}
		internal static void Clear() { finger = null; keysDown.Clear(); }

		public static int touchCount { get { return finger.HasValue ? 1 : 0; } }
		public static Touch[] touches { get { return finger.HasValue ? new[] { finger.Value } : new Touch[0]; } }
		public static Touch GetTouch(int index) { if (!finger.HasValue || index != 0) throw new ArgumentException("Index out of bounds."); return finger.Value; }
		public static bool touchSupported { get { return true; } }
		public static Vector3 mousePosition { get { return finger.HasValue ? (Vector3)finger.Value.position : Vector3.zero; } }
		public static bool GetMouseButton(int button) { return button == 0 && finger.HasValue && finger.Value.phase != TouchPhase.Ended; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && finger.HasValue && finger.Value.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && finger.HasValue && finger.Value.phase == TouchPhase.Ended; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// True only in a frame where the host pressed the key, like GetKeyDown and GetKey; in
		/// Unity, GetKeyUp fires on release and GetKey while held.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
	}
}
