// Part of the engine stand-in: which fields the engine serializes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        private static readonly HashSet<Type> s_engineBases = new HashSet<Type>
        {
            typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject)
        };

        /// <summary>Public or [SerializeField] instance fields, not [NonSerialized], readonly or static.</summary>
        internal static bool IsSerialized(FieldInfo p_field)
        {
            return !p_field.IsStatic && !p_field.IsInitOnly && !p_field.IsNotSerialized
                && (p_field.IsPublic || p_field.IsDefined(typeof(SerializeField), true));
        }

        /// <summary>
        /// Gives null serialized strings, arrays, lists and serializable classes an empty value, as the engine's
        /// serializer does for a new component (to a depth of 7).
        /// </summary>
        internal static void InitializeEmpty(object p_target, int p_depth = 0)
        {
            foreach (FieldInfo field in Fields(p_target.GetType()))
            {
                Type type = field.FieldType;
                if (field.GetValue(p_target) != null || typeof(Object).IsAssignableFrom(type) || type.IsValueType || type.IsAbstract || type.IsInterface)
                {
                    continue;
                }
                if (type == typeof(string))
                {
                    field.SetValue(p_target, string.Empty);
                }
                else if (type.IsArray)
                {
                    field.SetValue(p_target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if ((typeof(System.Collections.IList).IsAssignableFrom(type) || type.IsSerializable) && type.GetConstructor(Type.EmptyTypes) != null && p_depth < 7)
                {
                    object value = Activator.CreateInstance(type);
                    field.SetValue(p_target, value);
                    InitializeEmpty(value, p_depth + 1);
                }
            }
        }

        /// <summary>The serialized fields of a type, its base types' first, up to the engine's base classes.</summary>
        internal static List<FieldInfo> Fields(Type p_type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = p_type; t != null && !s_engineBases.Contains(t); t = t.BaseType)
            {
                List<FieldInfo> own = new List<FieldInfo>();
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(field))
                    {
                        own.Add(field);
                    }
                }
                fields.InsertRange(0, own);
            }
            return fields;
        }
    }
}
