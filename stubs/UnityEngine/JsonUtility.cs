// Stand-in for UnityEngine (Unity engine): JsonUtility over public and [SerializeField] fields (lists, arrays, nested [Serializable] classes, enums as numbers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    // As in Unity: null strings are written as "", null lists as [], null nested classes as their defaults;
    // fields holding engine objects (GameObject, Sprite...) are left out.
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            var options = new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// This stub has no FromJson&lt;T&gt; or FromJson(string, Type), unlike Unity, so this
        /// method is its only way to read JSON into an object.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                ReadObject(doc.RootElement, objectToOverwrite);
            }
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (FieldInfo field in Cloner.SerializedFields(type))
            {
                if (!IsEngineObject(field.FieldType))
                {
                    yield return field;
                }
            }
        }

        private static bool IsEngineObject(Type type)
        {
            Type element = type.IsArray ? type.GetElementType() : Cloner.IsList(type) ? type.GetGenericArguments()[0] : type;
            return typeof(Object).IsAssignableFrom(element);
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            foreach (FieldInfo field in Fields(obj.GetType()))
            {
                writer.WritePropertyName(field.Name);
                WriteValue(writer, field.FieldType, field.GetValue(obj), depth);
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, Type type, object value, int depth)
        {
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type.IsEnum || type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(sbyte)
                || type == typeof(byte) || type == typeof(ushort) || type == typeof(uint))
            {
                writer.WriteNumberValue(System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (type == typeof(ulong))
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (type == typeof(float) || type == typeof(double))
            {
                double d = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (double.IsFinite(d))
                {
                    if (type == typeof(float))
                    {
                        writer.WriteNumberValue((float)value);
                    }
                    else
                    {
                        writer.WriteNumberValue(d);
                    }
                }
                else
                {
                    writer.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                }
            }
            else if (type.IsArray || Cloner.IsList(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(writer, element, item, depth);
                    }
                }
                writer.WriteEndArray();
            }
            else if (depth < MaxDepth)
            {
                WriteObject(writer, value ?? Cloner.CreateInstance(type), depth + 1);
            }
            else
            {
                writer.WriteNullValue();
            }
        }

        private static void ReadObject(JsonElement element, object obj)
        {
            foreach (FieldInfo field in Fields(obj.GetType()))
            {
                if (element.TryGetProperty(field.Name, out JsonElement value))
                {
                    field.SetValue(obj, ReadValue(value, field.FieldType));
                }
            }
        }

        private static object ReadValue(JsonElement v, Type type)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            object scalar = ReadScalar(v, type);
            if (scalar != null)
            {
                return scalar;
            }
            if (type.IsArray || Cloner.IsList(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (JsonElement item in v.EnumerateArray())
                {
                    items.Add(ReadValue(item, element));
                }
                return ViewLoader.MakeCollection(type, element, items);
            }
            object obj = Cloner.CreateInstance(type);
            ReadObject(v, obj);
            return obj;
        }

        // Strings, bools, enums and numbers, as JSON writes them (a number may also come as a string);
        // null for any other type.
        internal static object ReadScalar(JsonElement v, Type type)
        {
            if (type == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (type == typeof(bool))
            {
                return v.ValueKind == JsonValueKind.Number ? v.GetDouble() != 0 : v.GetBoolean();
            }
            if (type.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            }
            if (type == typeof(float) || type == typeof(double))
            {
                double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
                return type == typeof(float) ? (object)(float)d : d;
            }
            if (type == typeof(long))
            {
                return v.TryGetInt64(out long l) ? l : (long)v.GetDouble();
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            return null;
        }
    }
}
