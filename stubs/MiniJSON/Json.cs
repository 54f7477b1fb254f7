// Stand-in for the MiniJSON library (not available): Json.Deserialize/Serialize over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Objects become Dictionary<string, object>, arrays List<object>, whole numbers long, other numbers double.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			using (JsonDocument document = JsonDocument.Parse(json))
				return Read(document.RootElement);
		}

		static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dictionary[property.Name] = Read(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(Read(item));
					return list;
				case JsonValueKind.Number:
					long whole;
					if (element.TryGetInt64(out whole)) return whole;
					return element.GetDouble();
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			MemoryStream stream = new MemoryStream();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write(writer, obj);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			if (value == null) writer.WriteNullValue();
			else if (value is string) writer.WriteStringValue((string)value);
			else if (value is bool) writer.WriteBooleanValue((bool)value);
			else if (value is char) writer.WriteStringValue(value.ToString());
			else if (value is float) writer.WriteNumberValue(double.Parse(((float)value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
			else if (value is double || value is decimal) writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
			else if (value is ulong) writer.WriteNumberValue((ulong)value);
			else if (value is Enum) writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			else if (value is IConvertible && value.GetType().IsPrimitive) writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			else if (value is JsonObject) Write(writer, ((JsonObject)value).dictionary);
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IEnumerable)
			{
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)value)
					Write(writer, item);
				writer.WriteEndArray();
			}
			else writer.WriteStringValue(value.ToString());
		}
	}
}
