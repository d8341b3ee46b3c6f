// Stand-in for Com.Viperstudio.Utils.Json (a MiniJSON-style helper): written for this project from its callers;
// the reading and writing are done by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Com.Viperstudio.Utils
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, integers long, other numbers double.
        public static object Deserialize(TextReader reader)
        {
            using (JsonDocument document = JsonDocument.Parse(reader.ReadToEnd()))
            {
                return Read(document.RootElement);
            }
        }

        // Dictionaries (keys by ToString), lists and arrays, strings, bools, numbers and null; enums and anything else as their text.
        public static string Serialize(object value)
        {
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream))
            {
                Write(writer, value);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dictionary = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dictionary[property.Name] = Read(property.Value);
                    }
                    return dictionary;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(Read(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt64(out long integer) ? integer : (object)element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string text)
            {
                writer.WriteStringValue(text);
            }
            else if (value is bool flag)
            {
                writer.WriteBooleanValue(flag);
            }
            else if (value is IDictionary dictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in dictionary)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IList list)
            {
                writer.WriteStartArray();
                foreach (object item in list)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else if (!(value is Enum) && IsNumber(Type.GetTypeCode(value.GetType())))
            {
                writer.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                writer.WriteStringValue(value.ToString());
            }
        }

        private static bool IsNumber(TypeCode code)
        {
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }
    }
}
