// Stand-in for the Unity engine: the wiring a missing prefab would have given its components. A
// component a placeholder (missing prefab) makes up for an ask gets, before its Awake, what Unity's
// serialization gives a prefab's component: every serialized field that would be wired in the
// prefab and is still null is filled with a placeholder (a child named after the field for a
// GameObject, Transform or component; a blank asset for a sprite, material or the like), lists and
// arrays are empty, strings empty, serializable classes made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PrefabWiring
    {
        /// <summary>How many field-made children deep the wiring goes; stops cycles between types.</summary>
        private const int maxDepth = 3;

        internal static void Fill(Component component, ICollection<string> given = null)
        {
            GameObject go = component.gameObject;
            for (Type t = component.GetType(); t != null && t.Assembly != typeof(PrefabWiring).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(field) || field.GetValue(component) != null || (given != null && given.Contains(field.Name)))
                    {
                        continue;
                    }
                    object value = MakeValue(go, field.Name, field.FieldType, 0);
                    if (value != null)
                    {
                        field.SetValue(component, value);
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
        }

        private static object MakeValue(GameObject owner, string name, Type type, int classDepth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return MakeObject(owner, name, type);
            }
            if (type.IsClass && !type.IsAbstract && classDepth < maxDepth && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object made = Activator.CreateInstance(type);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (IsSerialized(field) && field.GetValue(made) == null && !typeof(Object).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(made, MakeValue(owner, field.Name, field.FieldType, classDepth + 1));
                    }
                }
                return made;
            }
            return null;
        }

        private static Object MakeObject(GameObject owner, string name, Type type)
        {
            bool wantsChild = type == typeof(GameObject) || typeof(Transform).IsAssignableFrom(type) || GameObject.CanMakeUp(type);
            if (!wantsChild)
            {
                return typeof(Component).IsAssignableFrom(type) || type == typeof(Object) ? null : Resources.MakePlaceholder(name, type);
            }
            if (owner.wiringDepth >= maxDepth)
            {
                return null;
            }
            Transform child = owner.transform.Find(name);
            child.gameObject.wiringDepth = owner.wiringDepth + 1;
            if (type == typeof(GameObject))
            {
                return child.gameObject;
            }
            return typeof(Transform).IsAssignableFrom(type) ? child : child.gameObject.GetComponent(type);
        }
    }
}
