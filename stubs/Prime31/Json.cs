// Stand-in for Prime31's Json helper (MiniJSON wrapper): decodes with System.Text.Json into
// Dictionary<string, object> / List<object> / string / double / bool / null; null when the text is not JSON.
using System.Collections.Generic;
using System.Text.Json;

namespace Prime31
{
	public static class Json
	{
		public static object decode(string json)
		{
			try { using (var doc = JsonDocument.Parse(json)) return From(doc.RootElement); }
			catch (JsonException) { return null; }
		}

		static object From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: var d = new Dictionary<string, object>(); foreach (var p in e.EnumerateObject()) d[p.Name] = From(p.Value); return d;
				case JsonValueKind.Array: var l = new List<object>(); foreach (var i in e.EnumerateArray()) l.Add(From(i)); return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
