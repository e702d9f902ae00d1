// Stand-in for the Unity engine (UnityEngine.JsonUtility): hands on to Newtonsoft.Json with Unity's
// field rules: public fields and [SerializeField] non-public fields, no properties, [NonSerialized]
// skipped; UnityEngine.Object references are written as null and left alone when read.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Turns objects into JSON and back with Newtonsoft.Json, through a contract resolver that
    /// picks fields along the class chain from base to derived, stopping at the engine base
    /// classes, and keeps the first field of each name. Every engine-object member, and each such
    /// item of an array or List, becomes null on write and keeps its current value on read. Types
    /// with no default constructor are made uninitialized, so their field initializers do not run.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            JsonSerializerSettings settings = MakeSettings();
            settings.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException(nameof(objectToOverwrite));
            }
            JsonConvert.PopulateObject(json, objectToOverwrite, MakeSettings());
        }

        private static JsonSerializerSettings MakeSettings()
        {
            return new JsonSerializerSettings
            {
                ContractResolver = UnityFieldsResolver.Instance,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Include,
                MaxDepth = 64,
            };
        }

        /// <summary>Unity's field rules (shared with Instantiate's copy of the game's scripts).</summary>
        private sealed class UnityFieldsResolver : DefaultContractResolver
        {
            public static readonly UnityFieldsResolver Instance = new UnityFieldsResolver();

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                HashSet<string> names = new HashSet<string>();
                List<Type> chain = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                    && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsUnitySerialized(f) && names.Add(f.Name))
                        {
                            members.Add(f);
                        }
                    }
                }
                return members;
            }

            private static bool IsUnitySerialized(FieldInfo f)
            {
                if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    return false;
                }
                if (f.GetCustomAttribute<JsonPropertyAttribute>() != null)
                {
                    // The engine's own value types name their private fields for JSON (Rect).
                    return true;
                }
                if (f.IsInitOnly)
                {
                    return false;
                }
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                {
                    return false;
                }
                return Cloner.IsSerializableType(f.FieldType);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                Type type = property.PropertyType;
                if (typeof(Object).IsAssignableFrom(type))
                {
                    property.Converter = ObjectReferenceConverter.Instance;
                }
                else if ((type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
                    || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0])))
                {
                    property.ItemConverter = ObjectReferenceConverter.Instance;
                }
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                {
                    contract.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                }
                return contract;
            }
        }

        /// <summary>Engine objects inside the data are references, not values: written as null, left alone when read.</summary>
        private sealed class ObjectReferenceConverter : JsonConverter
        {
            public static readonly ObjectReferenceConverter Instance = new ObjectReferenceConverter();

            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override bool CanRead => true;

            public override bool CanWrite => true;

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Unity writes such a reference as an object holding its instanceID; the stub
                // writes null, so the link does not survive in the text.
                writer.WriteNull();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                reader.Skip();
                return existingValue;
            }
        }
    }
}
