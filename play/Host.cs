// The host: what the engine's player and the first scene would do. It creates the first scene's
// objects, steps frames of 1/60 s, and turns typed commands into touches, keys and app pauses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class Host
{
	readonly TextWriter output;
	Vector2 fingerAt;

	Host(TextWriter output) { this.output = output; }

	/// <summary>Starts the game as the device would: a fresh scene, the first objects, one second of frames.</summary>
	public static Host Boot(TextWriter output)
	{
		// A new start is a new process: what the last run left open is closed first, and nothing it held is saved again.
		Gamedata_Manager.mlist_modeDetails = null;
		Engine.SendToAll("OnApplicationQuit", null);
		Engine.Reset();
		FreshStatics();
		AudioSource.Sounded.Clear();
		Host host = new Host(output);
		Console.SetOut(output);

		new GameObject("InputTouches").AddComponent<Gesture>();
		GameObject mainCamera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
		mainCamera.transform.position = new Vector3(0f, 0f, -10f);

		GameObject root = new GameObject("GameController");
		root.SetActive(false);
		root.AddComponent<AudioSource>();
		GameController controller = root.AddComponent<GameController>();
		GameObject uiCamera = new GameObject("UICamera", typeof(Camera));
		uiCamera.transform.position = new Vector3(0f, 0f, -10f);
		controller.UICamera = uiCamera.GetComponent<Camera>();
		root.SetActive(true);
		uiCamera.AddComponent<Gamedata_Manager>();
		uiCamera.AddComponent<FacebookHelper>();
		root.AddComponent<googleplaygameservices>();

		host.Wait(1f);
		return host;
	}

	static Dictionary<System.Reflection.FieldInfo, object> firstStatics;

	/// <summary>The scripts' static fields as a new process has them: as they were at the first start.</summary>
	static void FreshStatics()
	{
		var fields = typeof(GameController).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly);
		if (firstStatics == null)
			firstStatics = fields.ToDictionary(f => f, f => Copy(f.GetValue(null)));
		else
			foreach (var first in firstStatics) first.Key.SetValue(null, Copy(first.Value));
	}

	static object Copy(object value)
	{
		if (value is Array array) return array.Clone();
		if (value is System.Collections.ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	public void Wait(float seconds)
	{
		for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds * 60f)); i < n; i++) Frame();
	}

	void Frame()
	{
		Engine.Step();
	}

	/// <summary>Runs one typed command; false once the game has ended.</summary>
	public bool Run(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string command = parts[0], arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (command)
		{
			case "": break;
			case "tap":
				if (Touch(arg, TouchPhase.Began)) { Input.SetTouch(fingerAt, TouchPhase.Ended); Frame(); }
				break;
			case "down": Touch(arg, TouchPhase.Began); break;
			case "drag": Touch(arg, TouchPhase.Moved); break;
			case "up": Input.SetTouch(fingerAt, TouchPhase.Ended); Frame(); break;
			case "wait":
				float seconds;
				if (float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) Wait(seconds);
				else output.WriteLine("wait needs seconds: " + arg);
				break;
			case "back": Input.PressKey(KeyCode.Escape); Frame(); break;
			case "pause": Engine.SendToAll("OnApplicationPause", true); Frame(); break;
			case "resume": Engine.SendToAll("OnApplicationPause", false); Frame(); break;
			case "show": Show(); break;
			case "quit": Engine.SendToAll("OnApplicationQuit", null); return false;
			default: output.WriteLine("unknown command: " + command); break;
		}
		return !Engine.QuitRequested;
	}

	/// <summary>A finger on the active object of that name, at its point on the screen, for one frame.</summary>
	bool Touch(string name, TouchPhase phase)
	{
		GameObject target = Engine.AllObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.hideFlags == HideFlags.None);
		if (target == null) { output.WriteLine("no active object: " + name); return false; }
		BoxCollider box = target.GetComponent<BoxCollider>();
		Vector3 world = box != null ? target.transform.TransformPoint(box.center) : target.transform.position;
		Vector3 screen = GameController.instance.UICamera.WorldToScreenPoint(world);
		fingerAt = new Vector2(screen.x, screen.y);
		Input.SetTouch(fingerAt, phase);
		Frame();
		return true;
	}

	/// <summary>The active objects as an indented tree with their texts, then the messages shown.</summary>
	public void Show()
	{
		foreach (GameObject go in Engine.AllObjects.Where(o => o.transform.parent == null).ToArray()) Print(go.transform, 0);
		if (AudioSource.Sounded.Count > 0) output.WriteLine("sounded: " + string.Join(", ", AudioSource.Sounded));
		AudioSource.Sounded.Clear();
		foreach (string message in GameController.instance.shownMessages) output.WriteLine(message);
		GameController.instance.shownMessages.Clear();
	}

	void Print(Transform t, int depth)
	{
		if (!t.gameObject.activeInHierarchy || t.gameObject.hideFlags != HideFlags.None) return;
		string text = Text(t.gameObject);
		output.WriteLine(new string(' ', depth * 2) + t.name + (text == null ? "" : " \"" + text.Replace("\n", "\\n") + "\""));
		foreach (Transform child in t) Print(child, depth + 1);
	}

	static string Text(GameObject go)
	{
		TextMesh mesh = go.GetComponent<TextMesh>();
		if (mesh != null) return mesh.text;
		tk2dTextMesh tk = go.GetComponent<tk2dTextMesh>();
		if (tk != null) return tk.text;
		UnityEngine.UI.Text ui = go.GetComponent<UnityEngine.UI.Text>();
		return ui != null ? ui.text : null;
	}
}
