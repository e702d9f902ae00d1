// Stand-in for LitJson's Extensions add-on: makes LitJson 0.19.0's JsonMapper honour [JsonIgnore].
// JsonMapper keeps, per type, the members it writes (type_properties) and the members it reads
// (object_metadata), built on first use and never rebuilt; Register() builds them ahead for every
// type with a [JsonIgnore] member (in the loaded assemblies and in any loaded later) and drops the
// marked members from both. A JSON key naming a dropped member is then skipped when reading.
// JsonMapper is reached through reflection, so the stand-ins need no LitJson reference.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace LitJson.Extensions
{
    /// <summary>Stand-in only: plugs [JsonIgnore] into LitJson.JsonMapper. Call Register() once at start-up.</summary>
    public static class JsonIgnoreSupport
    {
        private const BindingFlags StaticAny = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        private const BindingFlags InstanceAny = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private static readonly object gate = new object();
        private static readonly HashSet<Type> done = new HashSet<Type>();
        private static bool registered;

        private static MethodInfo addObjectMetadata;
        private static MethodInfo addTypeProperties;
        private static FieldInfo objectMetadata;
        private static FieldInfo objectMetadataLock;
        private static FieldInfo typeProperties;
        private static FieldInfo typePropertiesLock;
        private static PropertyInfo metadataProperties;
        private static FieldInfo propertyInfoField;

        /// <summary>
        /// Makes JsonMapper skip [JsonIgnore] members of every type in the loaded assemblies, and of
        /// the types of assemblies loaded afterwards (mods). Safe to call more than once.
        /// </summary>
        public static void Register()
        {
            lock (gate)
            {
                if (registered)
                {
                    return;
                }
                Bind();
                registered = true;
                AppDomain.CurrentDomain.AssemblyLoad += (sender, args) => RegisterAssembly(args.LoadedAssembly);
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                RegisterAssembly(assembly);
            }
        }

        /// <summary>Makes JsonMapper skip the [JsonIgnore] members of the types of one assembly.</summary>
        public static void RegisterAssembly(Assembly assembly)
        {
            if (assembly == null || assembly.IsDynamic || !UsesAttribute(assembly))
            {
                return;
            }
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types;
            }
            foreach (Type type in types)
            {
                if (type != null)
                {
                    RegisterType(type);
                }
            }
        }

        /// <summary>
        /// Makes JsonMapper skip the [JsonIgnore] members of one type; needed only for closed
        /// generic types (List&lt;T&gt; elements of a generic class with marked members).
        /// </summary>
        public static void RegisterType(Type type)
        {
            if (type.IsGenericTypeDefinition || type.IsInterface || type.IsAbstract && type.IsSealed || type.IsPointer
                || type.IsByRef || !HasIgnoredMember(type))
            {
                return;
            }
            lock (gate)
            {
                if (!registered)
                {
                    Bind();
                    registered = true;
                }
                if (!done.Add(type))
                {
                    return;
                }
                StripReading(type);
                StripWriting(type);
            }
        }

        private static void Bind()
        {
            Type mapper = Type.GetType("LitJson.JsonMapper, LitJSON", true);
            Assembly lit = mapper.Assembly;
            addObjectMetadata = mapper.GetMethod("AddObjectMetadata", StaticAny);
            addTypeProperties = mapper.GetMethod("AddTypeProperties", StaticAny);
            objectMetadata = mapper.GetField("object_metadata", StaticAny);
            objectMetadataLock = mapper.GetField("object_metadata_lock", StaticAny);
            typeProperties = mapper.GetField("type_properties", StaticAny);
            typePropertiesLock = mapper.GetField("type_properties_lock", StaticAny);
            metadataProperties = lit.GetType("LitJson.ObjectMetadata", true).GetProperty("Properties", InstanceAny);
            propertyInfoField = lit.GetType("LitJson.PropertyMetadata", true).GetField("Info", InstanceAny);
            if (addObjectMetadata == null || addTypeProperties == null || objectMetadata == null || typeProperties == null
                || metadataProperties == null || propertyInfoField == null)
            {
                throw new InvalidOperationException("JsonIgnoreSupport: this LitJson build keeps its member tables differently.");
            }
        }

        /// <summary>Drops the marked members from what ReadValue fills in.</summary>
        private static void StripReading(Type type)
        {
            object gateObject = objectMetadataLock?.GetValue(null) ?? new object();
            lock (gateObject)
            {
                addObjectMetadata.Invoke(null, new object[] { type });
                IDictionary table = (IDictionary)objectMetadata.GetValue(null);
                if (!table.Contains(type))
                {
                    return;
                }
                IDictionary properties = (IDictionary)metadataProperties.GetValue(table[type]);
                if (properties == null)
                {
                    return;
                }
                List<object> drop = new List<object>();
                foreach (DictionaryEntry entry in properties)
                {
                    if (IsIgnored((MemberInfo)propertyInfoField.GetValue(entry.Value)))
                    {
                        drop.Add(entry.Key);
                    }
                }
                foreach (object key in drop)
                {
                    properties.Remove(key);
                }
            }
        }

        /// <summary>Drops the marked members from what WriteValue writes.</summary>
        private static void StripWriting(Type type)
        {
            object gateObject = typePropertiesLock?.GetValue(null) ?? new object();
            lock (gateObject)
            {
                addTypeProperties.Invoke(null, new object[] { type });
                IDictionary table = (IDictionary)typeProperties.GetValue(null);
                if (!table.Contains(type))
                {
                    return;
                }
                IList members = (IList)table[type];
                for (int i = members.Count - 1; i >= 0; i--)
                {
                    if (IsIgnored((MemberInfo)propertyInfoField.GetValue(members[i])))
                    {
                        members.RemoveAt(i);
                    }
                }
            }
        }

        private static bool HasIgnoredMember(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (IsIgnored(field))
                {
                    return true;
                }
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (IsIgnored(property))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsIgnored(MemberInfo member)
        {
            return member != null && Attribute.IsDefined(member, typeof(JsonIgnore), true);
        }

        /// <summary>Only assemblies that reference the stand-ins can carry the attribute.</summary>
        private static bool UsesAttribute(Assembly assembly)
        {
            Assembly own = typeof(JsonIgnore).Assembly;
            if (assembly == own)
            {
                return false;
            }
            string ownName = own.GetName().Name;
            foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
            {
                if (reference.Name == ownName)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
