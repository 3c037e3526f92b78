// Stands in for the Facebook SDK's MiniJSON (Facebook.MiniJSON.Json): hands on to System.Text.Json for the real parsing and writing.
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Collections.Generic;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// JSON text to Dictionary<string,object> / List<object> / long / double / string / bool / null,
		// the shapes MiniJSON callers cast to; text that is not JSON gives null.
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
					return ToObject(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dict[property.Name] = ToObject(property.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long l;
					if (element.TryGetInt64(out l))
						return l;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		// Dictionaries, lists, strings, numbers, bools and null to compact JSON, keys in their order.
		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter writer, object obj)
		{
			if (obj == null)
				writer.WriteNullValue();
			else if (obj is string)
				writer.WriteStringValue((string)obj);
			else if (obj is bool)
				writer.WriteBooleanValue((bool)obj);
			else if (obj is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (obj is IEnumerable)
			{
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)obj)
					Write(writer, item);
				writer.WriteEndArray();
			}
			else if (obj is float || obj is double || obj is decimal)
				writer.WriteNumberValue(System.Convert.ToDouble(obj));
			else
				writer.WriteNumberValue(System.Convert.ToInt64(obj));
		}
	}
}
