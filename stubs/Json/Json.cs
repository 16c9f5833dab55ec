/*
 * Stand-in for the two JSON libraries the scripts call: JSON.JsonDecode (plain dictionaries, lists,
 * strings, numbers and booleans) and JohJSON.JSONNode (fields read and written by name). Both hand
 * on to System.Text.Json.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// JsonDecode turns JSON text into dictionaries, lists, strings, doubles and booleans, or null when
/// parsing fails; indexing a JSONNode names a key of its parent object, creating nested objects on
/// the way, and asText or asInt read or write it.
/// </summary>
public static class JSON
{
	/// <summary>
	/// Null when the text is not JSON.
	/// </summary>
	public static object JsonDecode(string pJson)
	{
		try
		{
			using (var doc = JsonDocument.Parse(pJson)) return Convert(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
			case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}

namespace JohJSON
{
	public class JSONNode
	{
		readonly JsonObject _object;
		readonly JsonObject _parent;
		readonly string _key;

		public JSONNode()
		{
			_object = new JsonObject();
		}

		JSONNode(JsonObject pObject)
		{
			_object = pObject;
		}

		JSONNode(JsonObject pParent, string pKey)
		{
			_parent = pParent;
			_key = pKey;
		}

		public static JSONNode CreateFromString(string pJson)
		{
			return new JSONNode(JsonNode.Parse(pJson).AsObject());
		}

		public JSONNode this[string pKey]
		{
			get
			{
				if (_object != null) return new JSONNode(_object, pKey);
				if (!(_parent[_key] is JsonObject child)) _parent[_key] = child = new JsonObject();
				return new JSONNode(child, pKey);
			}
		}

		JsonNode value { get { return _parent != null && _parent.ContainsKey(_key) ? _parent[_key] : null; } }

		public string asText
		{
			get { return value == null ? string.Empty : value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : value.ToJsonString(); }
			set { _parent[_key] = value; }
		}

		public int asInt
		{
			get { return value == null ? 0 : value.GetValueKind() == JsonValueKind.Number ? value.GetValue<int>() : int.Parse(value.GetValue<string>()); }
			set { _parent[_key] = value; }
		}

		public override string ToString()
		{
			return _object != null ? _object.ToJsonString() : value?.ToJsonString() ?? string.Empty;
		}
	}
}
