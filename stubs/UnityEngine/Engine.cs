// Stand-in for Unity's engine (UnityEngine): the player loop that the host steps, frame by frame
// (Start, Update, invokes, coroutines, end of frame, deferred Destroy), Time, and Instantiate's copy of
// objects. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>
		/// Returns deltaTime unchanged, whereas Unity's smoothDeltaTime is a smoothed average over
		/// recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Set by Application.Quit: the host ends its loop.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>Hooks that the host and other stand-ins run at the start of each frame (input, say).</summary>
		public static event Action BeforeFrame;

		public static void Reset()
		{
			// As a scene unloads: enabled behaviours get OnDisable, so what they hooked to static events is unhooked;
			// again for what an OnDisable spawns meanwhile (a picker that reopens the one below it).
			for (bool more = true; more; )
			{
				more = false;
				foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.enableSent && !mb.destroyed) { mb.enableSent = false; Call(mb, "OnDisable", null); more = true; }
			}
			// Components too, so a static reference to one (IAPManager.instance) is null afterwards.
			foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); doomed.Clear(); invokes.Clear();
			BeforeFrame = null;
			Input.Clear();
			QuitRequested = false;
			Time.timeScale = 1f; Time.time = 0f; Time.unscaledTime = 0f; Time.realtimeSinceStartup = 0f; Time.frameCount = 0;
			Time.deltaTime = 0f; Time.unscaledDeltaTime = 0f;
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Step()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += FrameTime;
			// This advances by exactly one 1/60 s step per frame, ignoring the wall clock, whereas
			// Unity's realtimeSinceStartup reads real elapsed time.
			Time.realtimeSinceStartup += FrameTime;
			BeforeFrame?.Invoke();

			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && Runs(b)) { b.started = true; object r = Call(b, "Start", null); if (r is IEnumerator e) StartCoroutine(b, e, null); }
			// Only Start and Update are called here. Unlike Unity's player loop, no FixedUpdate or
			// LateUpdate runs, so code placed in those never executes.
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Runs(b)) Call(b, "Update", null);

			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || inv.at > Time.time) continue;
				if (inv.target.destroyed) { invokes.Remove(inv); continue; }
				if (inv.repeat >= 0f) inv.at += Math.Max(inv.repeat, FrameTime); else invokes.Remove(inv);
				CallByName(inv.target, inv.method, null, false);
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
				foreach (Coroutine c in b.coroutines.ToArray())
					if (!c.done && !(c.waitingFor is WaitForEndOfFrame) && Ready(c)) Advance(c);
			foreach (MonoBehaviour b in behaviours.ToArray())
				foreach (Coroutine c in b.coroutines.ToArray())
					if (!c.done && c.waitingFor is WaitForEndOfFrame) { c.waitingFor = null; Advance(c); }

			foreach (var d in doomed.ToArray())
				if (d.at <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy; }

		/// <summary>Sends a message such as OnApplicationPause to every behaviour of the active objects.</summary>
		public static void SendToAll(string message, object value)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) CallByName(b, message, value, true);
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		public static IEnumerable<GameObject> AllObjects { get { return objects.Where(o => !o.destroyed); } }

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in objects)
					if (!go.destroyed && go.activeInHierarchy && go.name == parts[0] && go.transform.parent == null)
					{
						Transform t = go.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in objects) if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		internal static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in objects) if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in objects)
				if (!go.destroyed && go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go)) return go;
					Component c = go.GetComponent(type);
					if (c != null) return c;
				}
			return null;
		}

		// ---- lifecycle ----
		internal static void Awaken(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (!behaviours.Contains(mb)) behaviours.Add(mb);
				if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
				if (!mb.destroyed && mb.enabled && !mb.enableSent && mb.gameObject.activeInHierarchy) { mb.enableSent = true; Call(mb, "OnEnable", null); }
			}
		}

		internal static void ActivationChanged(GameObject go, bool now)
		{
			if (now) Activate(go); else Deactivate(go);
		}
		static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) if (!c.destroyed) Awaken(c);
			foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Activate(t.gameObject);
		}
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.enableSent)
				{
					mb.enableSent = false;
					StopCoroutines(mb, x => true);
					Call(mb, "OnDisable", null);
				}
			foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Deactivate(t.gameObject);
		}
		internal static void EnabledChanged(MonoBehaviour mb, bool value)
		{
			if (value) Awaken(mb);
			else if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable", null); }
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			doomed.Add((obj, Time.time + delay));
		}
		public static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				Transform p = go.transform.parentField;
				if (!ReferenceEquals(p, null)) p.children.Remove(go.transform);
				go.transform.parentField = null;
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.enableSent) { mb.enableSent = false; StopCoroutines(mb, x => true); Call(mb, "OnDisable", null); }
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			objects.Remove(go);
		}
		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, x => true);
				if (mb.awoken) Call(mb, "OnDestroy", null);
				behaviours.Remove(mb);
				invokes.RemoveAll(i => i.target == mb);
			}
			c.destroyed = true;
		}

		// ---- messages by name ----
		static MethodInfo Method(Type type, string name, int argc)
		{
			var key = (type, name + "/" + argc);
			if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
			methodCache[key] = m;
			return m;
		}
		static object Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Method(b.GetType(), name, 0);
			return m == null ? null : Run(b, m, new object[0]);
		}
		static object Run(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			// As in the player: a script's exception is logged and the frame goes on.
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
		/// <summary>Calls a method by name with one argument (or none if it takes none). Returns false when there is no such method.</summary>
		internal static bool CallByName(MonoBehaviour b, string name, object value, bool quiet)
		{
			// A message sent to a method that returns IEnumerator starts it as a coroutine, as in Unity.
			MethodInfo m = Method(b.GetType(), name, 1);
			object r = m != null ? Run(b, m, new[] { Convert(value, m.GetParameters()[0].ParameterType) }) : null;
			if (m == null && (m = Method(b.GetType(), name, 0)) != null) r = Run(b, m, new object[0]);
			if (r is IEnumerator e) StartCoroutine(b, e, null);
			if (m != null) return true;
			if (!quiet) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
			return false;
		}
		static object Convert(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			try { return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture); } catch { return v; }
		}
		internal static object Invoke(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = value == null ? (Method(b.GetType(), name, 0) ?? Method(b.GetType(), name, 1)) : Method(b.GetType(), name, 1);
			if (m == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
			return Run(b, m, m.GetParameters().Length == 0 ? new object[0] : new[] { Convert(value, m.GetParameters()[0].ParameterType) });
		}

		// ---- invokes ----
		internal static void ScheduleInvoke(MonoBehaviour b, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { target = b, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour b, string method) { invokes.RemoveAll(i => i.target == b && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour b, string method) { return invokes.Any(i => i.target == b && (method == null || i.method == method)); }

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!b.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + b.gameObject.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = b, methodName = name, root = routine };
			c.stack.Push(routine);
			b.coroutines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour b, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in b.coroutines.ToArray()) if (which(c)) { c.done = true; b.coroutines.Remove(c); }
		}
		static bool Ready(Coroutine c)
		{
			object w = c.waitingFor;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is Coroutine other) return other.done;
			if (w is WWW www) return www.isDone;
			return true;
		}
		static void Advance(Coroutine c)
		{
			c.waitingFor = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Finish(c); Debug.LogException(e); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is Coroutine other && other.done) continue;
				c.waitingFor = y;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}
		static void Finish(Coroutine c) { c.done = true; c.owner.coroutines.Remove(c); }

		// ---- Instantiate ----
		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return CloneTree(go, go.name + "(Clone)");
			if (original is Component comp)
			{
				GameObject copy = CloneTree(comp.gameObject, comp.gameObject.name + "(Clone)");
				int i = comp.gameObject.components.IndexOf(comp);
				return copy.components[i];
			}
			// Any other Object is copied with MemberwiseClone, a shallow copy whose reference
			// fields point at the original's instances. Unity's Instantiate rebuilds the copy from
			// serialized data instead.
			Object o = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			o.name = original.name + "(Clone)";
			return o;
		}

		/// <summary>Copies a hierarchy into the scene, then wakes its active objects.</summary>
		public static GameObject CloneTree(GameObject source, string name)
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyObjects(source, null, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			root.name = name;
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			if (root.activeInHierarchy) Activate(root);
			return root;
		}
		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go;
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				Component n = go.AddComponentRaw(c.GetType());
				if (n is Behaviour nb && c is Behaviour cb) nb.enabled = cb.enabled;
				map[c] = n;
			}
			Transform st = src.transform, t = go.transform;
			t.parentField = parent;
			if (!ReferenceEquals(parent, null)) parent.children.Add(t);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (st is RectTransform sr && t is RectTransform tr)
			{
				tr.anchorMin = sr.anchorMin; tr.anchorMax = sr.anchorMax; tr.pivot = sr.pivot;
				tr.offsetMin = sr.offsetMin; tr.offsetMax = sr.offsetMax; tr.sizeDelta = sr.sizeDelta;
			}
			foreach (Transform child in st.children.ToArray()) if (!child.destroyed) CopyObjects(child.gameObject, t, map);
			return go;
		}
		static readonly Assembly engineAssembly = typeof(Engine).Assembly;
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			{
				bool stub = t.Assembly == engineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					Type ft = f.FieldType;
					if (!stub && (typeof(Delegate).IsAssignableFrom(ft) || ft.IsInterface || ft == typeof(Hashtable) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(Dictionary<,>)))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in list) n.Add(Remap(x, map));
				return n;
			}
			// A field holding a plain class instance (not an Object, array or generic list) comes
			// back as-is, so the clone shares it with the original. Unity's Instantiate gives a
			// serializable class field its own copy.
			return v;
		}
	}
}
