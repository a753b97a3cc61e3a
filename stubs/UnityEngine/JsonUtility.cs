// Stand-in for UnityEngine.JsonUtility: reads and writes the public and [SerializeField] fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Fills an object's serialized fields from a JSON object, recursing into nested objects,
    /// arrays and lists. Fields that are absent or null in the JSON keep their values, and fields
    /// holding engine objects keep their current reference instead of reading the JSON. Enums read
    /// from either a name or a number, and FromJson with null or empty text gives null.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string p_json)
        {
            return (T)FromJson(p_json, typeof(T));
        }

        public static object FromJson(string p_json, Type p_type)
        {
            if (string.IsNullOrEmpty(p_json))
            {
                return null;
            }
            object target = Activator.CreateInstance(p_type, true);
            FromJsonOverwrite(p_json, target);
            return target;
        }

        public static void FromJsonOverwrite(string p_json, object p_target)
        {
            if (JsonNode.Parse(p_json) is JsonObject json)
            {
                ReadFields(json, p_target);
            }
        }

        private static void ReadFields(JsonObject p_json, object p_target)
        {
            foreach (FieldInfo field in SerializedFields.Fields(p_target.GetType()))
            {
                if (p_json.TryGetPropertyValue(field.Name, out JsonNode node) && node != null)
                {
                    field.SetValue(p_target, Read(node, field.FieldType, field.GetValue(p_target)));
                }
            }
        }

        private static object Read(JsonNode p_node, Type p_type, object p_existing)
        {
            if (p_type == typeof(string))
            {
                return p_node.GetValue<JsonElement>().ToString();
            }
            if (p_type.IsEnum)
            {
                JsonElement element = p_node.GetValue<JsonElement>();
                return element.ValueKind == JsonValueKind.String ? Enum.Parse(p_type, element.GetString()) : Enum.ToObject(p_type, element.GetInt64());
            }
            if (p_type.IsPrimitive)
            {
                JsonElement element = p_node.GetValue<JsonElement>();
                object raw = element.ValueKind == JsonValueKind.True ? true : element.ValueKind == JsonValueKind.False ? false : (object)element.GetDouble();
                return Convert.ChangeType(raw, p_type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(p_type))
            {
                return p_existing;
            }
            if (typeof(IList).IsAssignableFrom(p_type))
            {
                Type element = ElementType(p_type);
                List<object> items = new List<object>();
                foreach (JsonNode item in p_node.AsArray())
                {
                    items.Add(item == null ? null : Read(item, element, null));
                }
                IList result = p_type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(p_type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (p_type.IsArray)
                    {
                        result[i] = items[i];
                    }
                    else
                    {
                        result.Add(items[i]);
                    }
                }
                return result;
            }
            object target = p_existing ?? Activator.CreateInstance(p_type, true);
            ReadFields(p_node.AsObject(), target);
            return target;
        }

        private static Type ElementType(Type p_listType)
        {
            return p_listType.IsArray ? p_listType.GetElementType() : p_listType.GetGenericArguments()[0];
        }
    }
}
