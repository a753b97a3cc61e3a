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
