// Stand-in for the Unity engine: a prefab's plainest view. Where the game ships
// "<path>.prefab.json" beside its other resources, Resources.Load builds the prefab from it: named
// children, the components each holds and the values the prefab gives them. The result is still a
// placeholder of the missing prefab, so what the file leaves out is made up on demand as for any
// missing art. Format: {"name", "active", "components": ["Type" or {"type": "Type", member: value}],
// "children": [...]}. A member that holds objects (a GameObject, a component, or a list or array of
// them) takes paths from the prefab's root ("" for the root), as a prefab refers to its own parts,
// or null for none; a member that holds an asset (a ScriptableObject, sprite…) takes the asset's
// name and gets a placeholder of that name. An event member takes the calls the prefab sets up in
// it (target path, method, argument). What the view leaves unset is wired as for any placeholder
// once the whole view is built.
using System;
using System.Collections;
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
            List<Action<GameObject>> references = new List<Action<GameObject>>();
            Dictionary<Component, HashSet<string>> given = new Dictionary<Component, HashSet<string>>();
            Fill(root, node, references, given);
            foreach (Action<GameObject> reference in references)
            {
                reference(root);
            }
            Transform[] parts = root.GetComponentsInChildren<Transform>(true);
            foreach (Transform part in parts)
            {
                part.gameObject.isPrefabPlaceholder = true;
            }
            foreach (Transform part in parts)
            {
                foreach (Component component in part.GetComponents<Component>())
                {
                    HashSet<string> members;
                    given.TryGetValue(component, out members);
                    PrefabWiring.Fill(component, members);
                }
            }
            return root;
        }

        private static void Fill(GameObject go, JObject node, List<Action<GameObject>> references, Dictionary<Component, HashSet<string>> given)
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
                    Fill(child, childNode, references, given);
                }
            }
            if (node["components"] is JArray components)
            {
                foreach (JToken entry in components)
                {
                    AddComponent(go, entry, references, given);
                }
            }
        }

        private static void AddComponent(GameObject go, JToken entry, List<Action<GameObject>> references, Dictionary<Component, HashSet<string>> given)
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
            given[component] = new HashSet<string>();
            foreach (JProperty value in values.Properties())
            {
                if (value.Name == "type")
                {
                    continue;
                }
                given[component].Add(value.Name);
                MemberInfo[] members = type.GetMember(value.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Type memberType = members.Length == 0 ? null : members[0] is FieldInfo f ? f.FieldType : (members[0] as PropertyInfo)?.PropertyType;
                if (memberType != null && typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(memberType) && value.Value is JArray calls)
                {
                    MemberInfo member = members[0];
                    references.Add((root) => AddCalls(root, (UnityEngine.Events.UnityEventBase)GetMember(member, component), calls));
                    continue;
                }
                if (memberType != null && ElementType(memberType) != null && value.Value.Type == JTokenType.Null)
                {
                    continue;
                }
                if (memberType != null && IsAsset(memberType) && value.Value.Type == JTokenType.String)
                {
                    SetMember(members[0], component, Resources.MakePlaceholder((string)value.Value, memberType));
                    continue;
                }
                if (memberType != null && ElementType(memberType) != null)
                {
                    MemberInfo member = members[0];
                    JToken paths = value.Value;
                    references.Add((root) => SetMember(member, component, Resolve(root, paths, memberType)));
                }
                else if (members.Length > 0 && members[0] is FieldInfo field)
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

        private static bool IsAsset(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type);
        }

        private static Type ElementType(Type type)
        {
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : type;
            return typeof(Object).IsAssignableFrom(element) ? element : null;
        }

        private static object Resolve(GameObject root, JToken paths, Type type)
        {
            Type element = ElementType(type);
            if (paths.Type == JTokenType.String)
            {
                return Find(root, (string)paths, element);
            }
            IList list = type.IsArray ? Array.CreateInstance(element, ((JArray)paths).Count) : (IList)Activator.CreateInstance(type);
            int i = 0;
            foreach (JToken path in (JArray)paths)
            {
                object found = Find(root, (string)path, element);
                if (type.IsArray)
                {
                    list[i++] = found;
                }
                else
                {
                    list.Add(found);
                }
            }
            return list;
        }

        private static Object Find(GameObject root, string path, Type type)
        {
            Transform found = path == "" ? root.transform : root.transform.Find(path);
            if (type == typeof(GameObject))
            {
                return found.gameObject;
            }
            return typeof(Transform).IsAssignableFrom(type) ? found : found.gameObject.GetComponent(type);
        }

        /// <summary>An event's persistent calls: [{"target": path, "component": type (optional), "method": name, "argument": value (optional)}].</summary>
        private static void AddCalls(GameObject root, UnityEngine.Events.UnityEventBase unityEvent, JArray calls)
        {
            foreach (JObject call in calls)
            {
                string component = (string)call["component"];
                Object target = Find(root, (string)call["target"] ?? "", component == null ? typeof(GameObject) : FindType(component));
                unityEvent.AddPersistentCall(target, (string)call["method"], (string)call["argument"]);
            }
        }

        private static object GetMember(MemberInfo member, object target)
        {
            return member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member).GetValue(target);
        }

        private static void SetMember(MemberInfo member, object target, object value)
        {
            if (member is FieldInfo field)
            {
                field.SetValue(target, value);
            }
            else
            {
                ((PropertyInfo)member).SetValue(target, value);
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
