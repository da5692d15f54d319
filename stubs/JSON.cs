// Stand-in for the JSON parser the scripts call, which is not here: it hands on to System.Text.Json.
using System.Collections;
using System.Text.Json;

public static class JSON
{
	/// <summary>Hashtable for objects, ArrayList for arrays, string, double, bool or null; null for text that is not JSON.</summary>
	public static object JsonDecode(string json)
	{
		try
		{
			using JsonDocument document = JsonDocument.Parse(json);
			return Convert(document.RootElement);
		}
		catch (System.Exception)
		{
			return null;
		}
	}

	private static object Convert(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = Convert(property.Value);
				return table;
			case JsonValueKind.Array:
				var list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(Convert(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
