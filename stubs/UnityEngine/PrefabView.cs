// Stand-in for the Unity engine: a prefab's plainest view. Where the game ships
// "<path>.prefab.json" beside its other resources, Resources.Load builds the prefab from it: named
// children, the components each holds and the values the prefab gives them. The result is still a
// placeholder of the missing prefab, so what the file leaves out is made up on demand as for any
// missing art. Format: {"name", "active", "components": ["Type" or {"type": "Type", member: value}],
// "children": [...]}. Children are built before their parent's components, as all of a prefab's
// objects exist before its components run; a member holding objects (a component, GameObject or
// Transform, or an array or list of them) takes paths from the view's root ("" is the root), one
// holding an asset takes the asset's name (missing art: a placeholder of that name); a member the
// view gives (null too) is not made up.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class PrefabView
    {
        internal static GameObject Build(string name, string json)
        {
            JObject node = JObject.Parse(json);
            GameObject root = new GameObject((string)node["name"] ?? name, true);
            root.isPrefabPlaceholder = true;
            Fill(root, node, root);
            return root;
        }

        private static void Fill(GameObject go, JObject node, GameObject root)
        {
            if (node["active"] != null)
            {
                go.m_ActiveSelf = (bool)node["active"];
            }
            if (node["children"] is JArray children)
            {
                foreach (JObject childNode in children)
                {
                    GameObject child = new GameObject((string)childNode["name"] ?? "GameObject");
                    child.m_Transform.SetParent(go.m_Transform, false);
                    child.isPrefabPlaceholder = true;
                    Fill(child, childNode, root);
                }
            }
            if (node["components"] is JArray components)
            {
                foreach (JToken entry in components)
                {
                    AddComponent(go, entry, root);
                }
            }
        }

        private static void AddComponent(GameObject go, JToken entry, GameObject root)
        {
            JObject values = entry as JObject;
            string typeName = values != null ? (string)values["type"] : (string)entry;
            Type type = FindType(typeName);
            if (type == null)
            {
                Debug.LogWarning("Prefab view: no component type " + typeName);
                return;
            }
            go.isPrefabPlaceholder = false;
            Component component = go.FindComponent(type) ?? go.AddComponent(type);
            go.isPrefabPlaceholder = true;
            List<string> given = new List<string>();
            foreach (JProperty value in values != null ? values.Properties() : new JProperty[0])
            {
                if (value.Name == "type")
                {
                    continue;
                }
                given.Add(value.Name);
                MemberInfo[] members = type.GetMember(value.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (members.Length > 0 && members[0] is FieldInfo field)
                {
                    field.SetValue(component, Value(value.Value, field.FieldType, root));
                }
                else if (members.Length > 0 && members[0] is PropertyInfo property)
                {
                    property.SetValue(component, Value(value.Value, property.PropertyType, root));
                }
                else
                {
                    Debug.LogWarning("Prefab view: " + typeName + " has no member " + value.Name);
                }
            }
            PrefabWiring.Fill(component, given);
        }

        private static object Value(JToken token, Type type, GameObject root)
        {
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null && typeof(Object).IsAssignableFrom(element) && token is JArray paths)
            {
                Array items = Array.CreateInstance(element, paths.Count);
                for (int i = 0; i < paths.Count; i++)
                {
                    items.SetValue(Reference((string)paths[i], element, root), i);
                }
                return type.IsArray ? items : Activator.CreateInstance(type, items);
            }
            if (typeof(Object).IsAssignableFrom(type) && token.Type == JTokenType.String)
            {
                return Reference((string)token, type, root);
            }
            return token.ToObject(type);
        }

        private static Object Reference(string path, Type type, GameObject root)
        {
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                return Resources.MakePlaceholder(path, type);
            }
            Transform t = path.Length == 0 ? root.m_Transform : root.m_Transform.Find(path);
            if (type == typeof(GameObject))
            {
                return t.gameObject;
            }
            return typeof(Transform).IsAssignableFrom(type) ? t : t.gameObject.GetComponent(type);
        }

        private static Type FindType(string typeName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
