// Stand-in for the third-party JSON parser that Translator uses: decodes JSON text into Hashtable (objects),
// ArrayList (arrays), string, double, bool or null, handing the parsing on to System.Text.Json.
using System;
using System.Collections;
using System.Text;
using System.Text.Json;

public static class JSON {
	static bool lastDecodeSuccessful = true;
	static int lastErrorIndex = -1;
	static string lastErrorSnippet = string.Empty;

	/// <summary>The decoded value, or null when the text is not JSON (the error is kept for the getters below).</summary>
	public static object JsonDecode(string json) {
		lastDecodeSuccessful = true;
		lastErrorIndex = -1;
		lastErrorSnippet = string.Empty;
		try {
			using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
		} catch (JsonException e) {
			lastDecodeSuccessful = false;
			lastErrorIndex = CharIndex(json, e.LineNumber ?? 0, e.BytePositionInLine ?? 0);
			lastErrorSnippet = json.Substring(lastErrorIndex, System.Math.Min(20, json.Length - lastErrorIndex));
			return null;
		}
	}

	public static bool LastDecodeSuccessful() { return lastDecodeSuccessful; }
	public static int GetLastErrorIndex() { return lastErrorIndex; }
	public static string GetLastErrorSnippet() { return lastErrorSnippet; }

	static object Convert(JsonElement e) {
		switch (e.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	/// <summary>The character index of a (line, byte in line) position that System.Text.Json reports.</summary>
	static int CharIndex(string text, long line, long bytePos) {
		int start = 0;
		for (long l = 0; l < line; l++) start = text.IndexOf('\n', start) + 1;
		byte[] rest = Encoding.UTF8.GetBytes(text.Substring(start));
		return start + Encoding.UTF8.GetCharCount(rest, 0, (int)System.Math.Min(bytePos, rest.Length));
	}
}
