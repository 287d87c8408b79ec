// Stand-in for the easy JSON helper plug-in (namespace easy, class JSON), handing on to System.Text.Json.
using System;
using System.Collections;
using System.IO;
using System.Text.Json;

namespace easy
{
	public class JSON
	{
		// Keys hash alike in every run (as on the engine's runtime), so a table lists its keys in one order each time.
		static readonly IEqualityComparer Keys = new FixedHash();

		class FixedHash : IEqualityComparer
		{
			public new bool Equals(object a, object b)
			{
				return object.Equals(a, b);
			}

			public int GetHashCode(object key)
			{
				int hash = 17;
				foreach (char c in key.ToString())
					hash = hash * 31 + c;
				return hash;
			}
		}

		// Objects become Hashtables, arrays ArrayLists; a whole number that fits is an Int32 (callers
		// unbox with (int)), any other number a double. Text that isn't JSON gives null.
		public static object JsonDecode(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return Decode(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Decode(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable(Keys);
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = Decode(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(Decode(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				int whole;
				if (element.GetRawText().IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && element.TryGetInt32(out whole))
					return whole;
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		// Dictionaries (Hashtable) become objects, other collections arrays, numbers and booleans
		// themselves; anything else is written as its text. Non-ASCII characters are escaped.
		public static string JsonEncode(object value)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					Encode(writer, value);
				}
				return System.Text.Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Encode(Utf8JsonWriter writer, object value)
		{
			if (value == null)
				writer.WriteNullValue();
			else if (value is string || value is char || value is Enum)
				writer.WriteStringValue(value.ToString());
			else if (value is bool)
				writer.WriteBooleanValue((bool)value);
			else if (value is float && float.IsFinite((float)value))
				writer.WriteNumberValue((float)value);
			else if (value is double && double.IsFinite((double)value))
				writer.WriteNumberValue((double)value);
			else if (value is decimal)
				writer.WriteNumberValue((decimal)value);
			else if (value is ulong)
				writer.WriteNumberValue((ulong)value);
			else if (value is int || value is long || value is short || value is byte || value is sbyte || value is ushort || value is uint)
				writer.WriteNumberValue(Convert.ToInt64(value));
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Encode(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IEnumerable)
			{
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)value)
					Encode(writer, item);
				writer.WriteEndArray();
			}
			else if (value is float || value is double)
				writer.WriteNullValue();
			else
				writer.WriteStringValue(value.ToString());
		}
	}
}
