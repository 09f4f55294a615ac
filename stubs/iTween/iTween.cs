// Stand-in for iTween (the tweening library): a small working replacement written from the scripts' calls.
// Not the real library. Each call adds an iTween component to the target that moves, scales, rotates,
// fades or counts a value over "time" seconds after "delay", with easing and loops, and sends onstart /
// onupdate / oncomplete to their targets by name. Hash keys are case-insensitive.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInSine, easeInOutSine, easeInQuart, easeInBack, easeOutBack, easeOutBounce, easeOutExpo }
	public enum LoopType { none, loop, pingPong }

	// ---- the calls ----
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("x", scale.x, "y", scale.y, "z", scale.z, "time", time)); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, "scale", "by"); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	/// <summary>Turns by the given numbers of whole turns (x 360 degrees).</summary>
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
	/// <summary>Turns by the given degrees.</summary>
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotate", "add"); }
	/// <summary>Counts from "from" to "to" and sends each value to onupdate.</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "fade", "to"); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	/// <summary>Readies a target for tweens; nothing needs readying here.</summary>
	public static void Init(GameObject target) { }
	public static void Stop(GameObject target) { Stop(target, false); }
	public static void Stop(GameObject target, bool includechildren)
	{
		if (target == null) return;
		foreach (iTween t in includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>()) t.Dispose();
	}

	// ---- one tween ----
	Dictionary<string, object> args;
	string kind, method;
	float delay, duration = 1f, percent;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop = LoopType.none;
	bool local, ignoreTimeScale, running, reverse, disposed;
	Vector3 from, to;
	Vector3? fixedTo;

	static void Launch(GameObject target, Hashtable h, string kind, string method)
	{
		if (target == null) return;
		Dictionary<string, object> a = new Dictionary<string, object>();
		foreach (DictionaryEntry e in h) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween t = target.AddComponent<iTween>();
		t.args = a; t.kind = kind; t.method = method;
		t.duration = t.Float("time", 1f);
		t.delay = t.Float("delay", 0f);
		t.local = t.Bool("islocal");
		t.ignoreTimeScale = t.Bool("ignoretimescale");
		object v;
		if (a.TryGetValue("easetype", out v)) t.ease = v is EaseType e1 ? e1 : (EaseType)Enum.Parse(typeof(EaseType), v.ToString(), true);
		if (a.TryGetValue("looptype", out v)) t.loop = v is LoopType l1 ? l1 : (LoopType)Enum.Parse(typeof(LoopType), v.ToString(), true);
		if (method == "from")
		{
			// The target jumps to the given values at once and tweens back to where it was.
			Vector3 now = t.Get();
			t.Set(t.Axes(now));
			t.fixedTo = now;
		}
	}

	float Float(string key, float dflt) { object v; return args.TryGetValue(key, out v) && v != null ? Convert.ToSingle(v) : dflt; }
	bool Bool(string key) { object v; return args.TryGetValue(key, out v) && v != null && Convert.ToBoolean(v); }
	Vector3 Axes(Vector3 v) { return new Vector3(Float("x", v.x), Float("y", v.y), Float("z", v.z)); }

	Vector3 Get()
	{
		Transform t = transform;
		switch (kind)
		{
			case "move": return local ? t.localPosition : t.position;
			case "scale": return t.localScale;
			case "rotate": return local ? t.localEulerAngles : t.eulerAngles;
			case "fade": return new Vector3(GetAlpha(gameObject), 0f, 0f);
			default: return new Vector3(Float("from", 0f), 0f, 0f);
		}
	}
	void Set(Vector3 v)
	{
		Transform t = transform;
		switch (kind)
		{
			case "move": if (local) t.localPosition = v; else t.position = v; break;
			case "scale": t.localScale = v; break;
			case "rotate": if (local) t.localEulerAngles = v; else t.eulerAngles = v; break;
			case "fade": SetAlpha(gameObject, v.x); break;
			default: Callback("onupdate", v.x); break;
		}
	}

	void Begin()
	{
		running = true;
		// A newer tween of the same kind takes over the object from an older one still running.
		foreach (iTween o in GetComponents<iTween>())
			if (o != this && o.running && !o.disposed && o.kind == kind) o.Dispose();
		from = Get();
		if (fixedTo.HasValue) to = fixedTo.Value;
		else if (kind == "fade") to = new Vector3(Float("alpha", 0f), 0f, 0f);
		else if (kind == "value") to = new Vector3(Float("to", 0f), 0f, 0f);
		else if (method == "to")
		{
			to = Axes(from);
			// Rotations take the short way round.
			if (kind == "rotate") to = new Vector3(from.x + Delta(from.x, to.x), from.y + Delta(from.y, to.y), from.z + Delta(from.z, to.z));
		}
		else if (kind == "scale") to = Vector3.Scale(from, new Vector3(Float("x", 1f), Float("y", 1f), Float("z", 1f)));
		else
		{
			Vector3 amount = new Vector3(Float("x", 0f), Float("y", 0f), Float("z", 0f));
			if (kind == "rotate") to = from + (method == "by" ? amount * 360f : amount);
			else to = from + (local ? amount : transform.rotation * amount); // MoveBy: along the object's own axes
		}
		Callback("onstart", null);
	}
	static float Delta(float a, float b) { float d = (b - a) % 360f; if (d > 180f) d -= 360f; if (d < -180f) d += 360f; return d; }

	void Update()
	{
		if (disposed) return;
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!running)
		{
			delay -= dt;
			if (delay > 0f) return;
			Begin();
		}
		percent += duration > 0f ? dt / duration : 1f;
		bool end = percent >= 0.9999f; // float sums of frame times fall just short of 1
		float p = end ? 1f : percent;
		Set(Vector3.LerpUnclamped(from, to, Ease(ease, reverse ? 1f - p : p)));
		if (kind != "value") Callback("onupdate", null);
		if (!end) return;
		if (loop == LoopType.none) { Callback("oncomplete", null); Dispose(); return; }
		// Each pass of a loop, and each half of a ping-pong, ends with oncomplete.
		percent = Mathf.Max(0f, percent - 1f);
		if (loop == LoopType.pingPong) reverse = !reverse;
		Callback("oncomplete", null);
	}

	void Callback(string key, object value)
	{
		object name, target, param;
		if (disposed || !args.TryGetValue(key, out name) || name == null) return;
		GameObject go = args.TryGetValue(key + "target", out target) && target is GameObject g ? g : gameObject;
		if (value == null && args.TryGetValue(key + "params", out param)) value = param;
		if (go != null) go.SendMessage(name.ToString(), value, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		if (disposed) return;
		disposed = true;
		Destroy(this);
	}

	// ---- fading: renderer material, SpriteRenderer and tk2d sprite colours, children included ----
	static float GetAlpha(GameObject go)
	{
		foreach (tk2dBaseSprite s in go.GetComponentsInChildren<tk2dBaseSprite>(true)) return s.color.a;
		foreach (SpriteRenderer r in go.GetComponentsInChildren<SpriteRenderer>(true)) return r.color.a;
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true)) return r.material.color.a;
		return 1f;
	}
	static void SetAlpha(GameObject go, float a)
	{
		foreach (tk2dBaseSprite s in go.GetComponentsInChildren<tk2dBaseSprite>(true)) { Color c = s.color; c.a = a; s.color = c; }
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
		{
			Color c = r.material.color; c.a = a; r.material.color = c;
			if (r is SpriteRenderer sr) { c = sr.color; c.a = a; sr.color = c; }
		}
	}

	// ---- easing: t runs 0..1; the back eases overshoot ----
	static float Ease(EaseType e, float t)
	{
		const float s = 1.70158f;
		switch (e)
		{
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
			default: return t;
		}
	}
}
