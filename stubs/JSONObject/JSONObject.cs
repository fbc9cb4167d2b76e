// Stand-in for JSONObject (the Defective Studios JSON class, global namespace) as JsonDataManager,
// NetWork_script, TimeManager and WWWNetwork use it. Parses with System.Text.Json into the same
// shape: `list` holds an array's items or an object's values (its keys kept beside them), `str` a
// string's text, `n`/`f` a number, `b` a bool. Text that is not JSON gives an object of type NULL,
// which compares equal to null (`json == null`), as in the real class; GetField/this[string] of a
// missing key give null.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	private enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	private Type type = Type.NULL;
	private List<string> keys;
	public List<JSONObject> list;
	public string str;
	public float n;
	public bool b;

	public float f
	{
		get { return n; }
	}

	/// <summary>Number of items or fields; -1 when this is neither an array nor an object.</summary>
	public int Count
	{
		get { return list == null ? -1 : list.Count; }
	}

	public JSONObject(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return;
		}
		try
		{
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.AllowTrailingCommas = true;
			options.CommentHandling = JsonCommentHandling.Skip;
			using (JsonDocument document = JsonDocument.Parse(str, options))
			{
				Fill(document.RootElement);
			}
		}
		catch (JsonException)
		{
			type = Type.NULL;
			list = null;
			keys = null;
		}
	}

	private JSONObject(JsonElement element)
	{
		Fill(element);
	}

	private void Fill(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new List<JSONObject>();
				keys = new List<string>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					keys.Add(property.Name);
					list.Add(new JSONObject(property.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new List<JSONObject>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(new JSONObject(item));
				}
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = element.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				n = (float)element.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = element.GetBoolean();
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	public JSONObject this[int index]
	{
		get { return list[index]; }
	}

	public JSONObject this[string key]
	{
		get { return GetField(key); }
	}

	public bool HasField(string name)
	{
		return keys != null && keys.Contains(name);
	}

	public JSONObject GetField(string name)
	{
		if (keys == null)
		{
			return null;
		}
		int index = keys.IndexOf(name);
		return index < 0 ? null : list[index];
	}

	/// <summary>As in the real class: a JSONObject of type NULL equals null.</summary>
	public static bool operator ==(JSONObject a, object b)
	{
		if (ReferenceEquals(a, b))
		{
			return true;
		}
		if (ReferenceEquals(a, null))
		{
			return false;
		}
		return b == null && a.type == Type.NULL;
	}

	public static bool operator !=(JSONObject a, object b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return this == obj;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
