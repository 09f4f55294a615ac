// Stand-in for Boomlagoon JSON: a small working replacement that hands on to System.Text.Json
// (only the members the scripts use). Parse gives null when the text is not a JSON object.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		readonly JsonElement e;
		JSONObject(JsonElement e) { this.e = e; }
		internal static JSONObject Of(JsonElement e) { return e.ValueKind == JsonValueKind.Object ? new JSONObject(e) : null; }

		public static JSONObject Parse(string json)
		{
			try { using (var doc = JsonDocument.Parse(json)) return Of(doc.RootElement.Clone()); }
			catch (JsonException) { return null; }
		}

		JsonElement? Get(string key) { return e.TryGetProperty(key, out var v) ? v : (JsonElement?)null; }
		public string GetString(string key) { var v = Get(key); return v?.ValueKind == JsonValueKind.String ? v.Value.GetString() : null; }
		public JSONObject GetObject(string key) { var v = Get(key); return v.HasValue ? Of(v.Value) : null; }
		public JSONArray GetArray(string key) { var v = Get(key); return v?.ValueKind == JsonValueKind.Array ? new JSONArray(v.Value) : null; }
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		readonly JsonElement e;
		internal JSONArray(JsonElement e) { this.e = e; }
		public IEnumerator<JSONValue> GetEnumerator() { foreach (var i in e.EnumerateArray()) yield return new JSONValue(i); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class JSONValue
	{
		readonly JsonElement e;
		internal JSONValue(JsonElement e) { this.e = e; }
		/// <summary>
		/// Only Obj is given here; Boomlagoon's JSONValue also exposes Str, Number, Boolean, Array
		/// and Type.
		/// </summary>
		public JSONObject Obj { get { return JSONObject.Of(e); } }
	}
}
