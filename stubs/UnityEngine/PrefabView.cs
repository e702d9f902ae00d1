// Stand-in for the Unity engine: a prefab's plainest view. Where the game ships
// "<path>.prefab.json" beside its other resources, Resources.Load builds the prefab from it: named
// children, the components each holds and the values the prefab gives them. The result is still a
// placeholder of the missing prefab, so what the file leaves out is made up on demand as for any
// missing art. Format: {"name", "active", "components": ["Type" or {"type": "Type", member: value}],
// "children": [...]}.
using System;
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
            Fill(root, node);
            return root;
        }

        private static void Fill(GameObject go, JObject node)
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
                    Fill(child, childNode);
                }
            }
            if (node["components"] is JArray components)
            {
                foreach (JToken entry in components)
                {
                    AddComponent(go, entry);
                }
            }
        }

        private static void AddComponent(GameObject go, JToken entry)
        {
            JObject values = entry as JObject;
            string typeName = values != null ? (string)values["type"] : (string)entry;
            Type type = FindType(typeName);
            if (type == null)
            {
                Debug.LogWarning("Prefab view: no component type " + typeName);
                return;
            }
            Component component = go.FindComponent(type) ?? go.AddComponent(type);
            if (values == null)
            {
                return;
            }
            foreach (JProperty value in values.Properties())
            {
                if (value.Name == "type")
                {
                    continue;
                }
                MemberInfo[] members = type.GetMember(value.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (members.Length > 0 && members[0] is FieldInfo field)
                {
                    field.SetValue(component, value.Value.ToObject(field.FieldType));
                }
                else if (members.Length > 0 && members[0] is PropertyInfo property)
                {
                    property.SetValue(component, value.Value.ToObject(property.PropertyType));
                }
                else
                {
                    Debug.LogWarning("Prefab view: " + typeName + " has no member " + value.Name);
                }
            }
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
