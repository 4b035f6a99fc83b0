// Stand-in for MiniJSON (a small JSON reader and writer): the parsing and writing are handed on to System.Text.Json.
// Objects read as Dictionary<string, object>, arrays as List<object>, whole numbers that fit as long, other
// numbers as double, then string, bool and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>The value of the JSON text; null for null, empty or unparsable text.</summary>
		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return Read(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						dict[p.Name] = Read(p.Value);
					}
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
					{
						list.Add(Read(item));
					}
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l))
					{
						return l;
					}
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		/// <summary>JSON text of dictionaries (keys as text), lists and other sequences, strings, numbers, bools and null.
		/// Anything else is written as its ToString(); a number that is not finite as null.</summary>
		public static string Serialize(object obj)
		{
			var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream, options))
				{
					Write(writer, obj, 0);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object v, int depth)
		{
			if (depth > 64)
			{
				throw new InvalidOperationException("MiniJSON.Json.Serialize: nested too deep (a cycle?)");
			}
			if (v == null)
			{
				w.WriteNullValue();
			}
			else if (v is string)
			{
				w.WriteStringValue((string)v);
			}
			else if (v is bool)
			{
				w.WriteBooleanValue((bool)v);
			}
			else if (v is char)
			{
				w.WriteStringValue(v.ToString());
			}
			else if (v is Enum)
			{
				w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
			}
			else if (v is int || v is long || v is short || v is sbyte || v is byte || v is ushort || v is uint)
			{
				w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
			}
			else if (v is ulong)
			{
				w.WriteNumberValue((ulong)v);
			}
			else if (v is float)
			{
				float f = (float)v;
				if (float.IsNaN(f) || float.IsInfinity(f)) w.WriteNullValue(); else w.WriteNumberValue(f);
			}
			else if (v is double)
			{
				double d = (double)v;
				if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteNullValue(); else w.WriteNumberValue(d);
			}
			else if (v is decimal)
			{
				w.WriteNumberValue((decimal)v);
			}
			else if (v is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)v)
				{
					w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					Write(w, entry.Value, depth + 1);
				}
				w.WriteEndObject();
			}
			else if (v is IEnumerable)
			{
				w.WriteStartArray();
				foreach (object item in (IEnumerable)v)
				{
					Write(w, item, depth + 1);
				}
				w.WriteEndArray();
			}
			else
			{
				w.WriteStringValue(Convert.ToString(v, CultureInfo.InvariantCulture));
			}
		}
	}
}
