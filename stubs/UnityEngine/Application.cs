// Stand-in for Unity's engine (UnityEngine): Application, Debug, PlayerPrefs, Screen and WWW. Not the real
// engine: the data folder is GAME_DATA_DIR, the network is reachable only when GAME_ONLINE=1, and WWW
// reaches no server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { Android = 11, IPhonePlayer = 8 }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				// Unity picks a per-application folder for the platform, but this uses
				// GAME_DATA_DIR or a folder under the user's home, and creates the folder on every
				// read.
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".portrait-game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static NetworkReachability internetReachability
		{
			get { return Environment.GetEnvironmentVariable("GAME_ONLINE") == "1" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
		/// <summary>
		/// These are fixed values, unlike Unity, which reports the running platform, the editor
		/// state and the version from the player settings.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		/// <summary>
		/// This prints the link instead of opening it as Unity does, and Quit only sets a flag for
		/// the host.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("exception: " + e); }
	}

	public static class Screen
	{
		/// <summary>
		/// The sizes are fixed, unlike Unity, which reports the actual display.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static float dpi { get { return 320f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static int sleepTimeout { get; set; }
	}

	/// <summary>Kept in PlayerPrefs.json in Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (values == null || loadedFrom != file)
				{
					loadedFrom = file;
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return values;
			}
		}
		static string Get(string key, char type)
		{
			return Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == type ? v.Substring(2) : null;
		}
		static void Set(string key, char type, string value) { Values[key] = type + ":" + value; Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() { File.WriteAllText(loadedFrom ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Values)); }
	}

	public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }

	public sealed class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
	}

	/// <summary>No server is reachable from here: every request ends, on the next frame, with an error.</summary>
	public class WWW : IDisposable
	{
		readonly int doneAt;
		public string url { get; private set; }
		public WWW(string url) { this.url = url; doneAt = Time.frameCount + 1; }
		/// <summary>
		/// The form is ignored, where Unity would send it as a POST.
		/// </summary>
		public WWW(string url, WWWForm form) : this(url) { }
		public bool isDone { get { return Time.frameCount >= doneAt; } }
		public string error { get { return isDone ? "Cannot connect to destination host" : null; } }
		public string text { get { return ""; } }
		public string data { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public Texture2D texture { get { return null; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
		/// <summary>
		/// The encoding argument is ignored, while Unity decodes with the given encoding.
		/// </summary>
		public static string UnEscapeURL(string s, System.Text.Encoding e) { return Uri.UnescapeDataString(s); }
		public void Dispose() { }
	}
}
