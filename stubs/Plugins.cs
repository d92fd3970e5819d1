// Stand-ins for GameAnalytics (GameAnalyticsSDK), PreciseLocale and SimpleJSON (handed to System.Text.Json).
using System;
using System.Globalization;
using System.Text.Json;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		/// <summary>
		/// Only prints a line here; the real Initialize starts the GameAnalytics SDK.
		/// </summary>
		public static void Initialize() => Console.WriteLine("[GameAnalytics] Initialize");
	}
}

public static class PreciseLocale
{
	// The region of the current culture ("de-AT" -> "AT"); none for a culture without one
	public static string GetRegion() => CultureInfo.CurrentCulture.Name.Contains('-') ? new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName : "";
}

namespace SimpleJSON
{
	/// <summary>
	/// One class wraps every kind of JSON value here, while SimpleJSON's JSONNode is abstract, with
	/// a subclass for each kind.
	/// </summary>
	public class JSONNode
	{
		readonly JsonElement? element;

		public JSONNode(JsonElement? element) { this.element = element; }

		JsonValueKind Kind => element?.ValueKind ?? JsonValueKind.Undefined;

		public JSONNode this[string key] => new JSONNode(Kind == JsonValueKind.Object && element.Value.TryGetProperty(key, out JsonElement e) ? e : null);

		public JSONNode this[int index] => new JSONNode(index < Count ? element.Value[index] : null);

		public int Count => Kind == JsonValueKind.Array ? element.Value.GetArrayLength() : 0;

		public string Value => Kind == JsonValueKind.String ? element.Value.GetString() : Kind is JsonValueKind.Undefined or JsonValueKind.Null ? null : element.Value.GetRawText();

		public int AsInt => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;

		public static implicit operator string(JSONNode node) => node.Value;
	}

	public static class JSON
	{
		public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
	}
}
