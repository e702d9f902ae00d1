/*
 * Attribute classes mark public fields of a mod's public `config` object with a kind of setting, a
 * title and a tooltip, and the base class reads and writes the marked fields by reflection.
 * GetAnnotationInfo reads `config` from the mod and keeps each annotated field whose type suits
 * its annotation kind. It stamps that annotation with the field's name and yields it together with
 * the config object and the field. GetModSettings, Set and Get all repeat this scan on every call.
 * Set and Get match entries by fieldName, so they only find a field once fieldName has been set on
 * the instance they are called on, as GetModSettings does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Mods
{
    public class ModSettings : System.Attribute
    {
        public enum FieldType
        {
            Ignore,
            StringField,
            Label,
            IntField,
            FloatField,
            BoolField,
            Choice,
            Invalid
        }

        public FieldType fieldType;
        public string tooltip;
        public string title;
        public string fieldName;

        /// <summary>
        /// Checks if the type of annotation is compatible with the type of field.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool CheckCompatible(System.Type type)
        {
            // Ignore and Label accept any field type, and Choice needs a string just like
            // StringField. Invalid and any unlisted value are rejected; for example, an IntField
            // on a float field returns false.
            switch (fieldType)
            {
                case FieldType.Ignore:
                    return true;
                case FieldType.StringField:
                    return type == typeof(string);
                case FieldType.Label:
                    return true;
                case FieldType.IntField:
                    return type == typeof(int);
                case FieldType.FloatField:
                    return type == typeof(float);
                case FieldType.BoolField:
                    return type == typeof(bool);
                case FieldType.Choice:
                    return type == typeof(string);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Iterates through all annotations defined in the mod.
        /// </summary>
        /// <param name="mod"></param>
        /// <returns></returns>
        private static IEnumerable<System.Tuple<object, FieldInfo, ModSettings>> GetAnnotationInfo(UserMod mod)
        {
            // Static as well as instance fields named `config` are found; for a static field
            // GetValue ignores the mod argument.
            var settings = mod.GetType().GetField("config", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
            // With no `config` field or a null value, the enumeration yields nothing, so every
            // caller sees an empty result.
            if (settings == null) yield break;
            var settingsInstance = settings.GetValue(mod);
            if (settingsInstance == null) yield break;
            // Only public instance fields of the config object's runtime type are scanned;
            // properties and static members are never offered as settings.
            var fields = settingsInstance.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (var field in fields)
            {
                var annotation = field.GetCustomAttribute<ModSettings>();
                if (annotation != null)
                {
                    if (annotation.CheckCompatible(field.FieldType))
                    {
                        // This name is the key that Set and Get compare against.
                        annotation.fieldName = field.Name;
                        yield return new System.Tuple<object, FieldInfo, ModSettings>(settingsInstance, field, annotation);
                    }
                    else if (annotation.showWarnings)
                    {
                        UnityEngine.Debug.LogWarning($"Incompatible settings annotation with field {mod.GetType()}.{settings.Name}.{field.Name} in {mod}.");
                        // show the warning only once.
                        annotation.showWarnings = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a list of all mod annotations of the given mod.
        /// Without change to the settings object, each call of this function gives equivalent, annotations but different instances.
        /// </summary>
        /// <param name="mod"></param>
        /// <returns></returns>
        public static List<ModSettings> GetModSettings(UserMod mod)
        {
            // ToList runs the reflection scan once and keeps only the annotation of each entry.
            return GetAnnotationInfo(mod).Select(tup => tup.Item3).ToList();
        }

        /// <summary>
        /// Sets the value in the config object.
        /// </summary>
        /// <param name="mod"></param>
        /// <param name="value"></param>
        public void Set(UserMod mod, object value)
        {
            foreach (var tup in GetAnnotationInfo(mod))
            {
                // Every entry with a matching name is written; if nothing matches, the call
                // silently does nothing.
                if (tup.Item3.fieldName == this.fieldName)
                {
                    // FieldInfo.SetValue throws if value cannot be assigned to the field's type.
                    tup.Item2.SetValue(tup.Item1, value);
                }
            }
        }

        /// <summary>
        /// Gets the value in the config object.
        /// </summary>
        /// <param name="mod"></param>
        /// <returns></returns>
        public T Get<T>(UserMod mod)
        {
            foreach (var tup in GetAnnotationInfo(mod))
            {
                if (tup.Item3.fieldName == this.fieldName)
                {
                    // For value types the cast must match the field exactly: Get<float> on an int
                    // field throws InvalidCastException.
                    return (T)tup.Item2.GetValue(tup.Item1);
                }
            }
            // Reached when no annotated field matches, giving for example 0 for int or null for
            // string.
            return default;
        }

        /// <summary>
        /// Set to false in GetAnnotationInfo after the first incompatibility warning for this
        /// instance.
        /// </summary>
        private bool showWarnings = true;
    }

    /// <summary>
    /// The usage restriction is declared on each subclass, because the base ModSettings carries
    /// none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class StringField : ModSettings
    {
        public StringField(string title = null, string tooltip = null)
        {
            this.fieldType = FieldType.StringField;
            this.title = title;
            this.tooltip = tooltip;
        }
    }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class IntField : ModSettings
    {
        public int min = 1;
        public int max = 9;
        /// <summary>
        /// The constructor arguments replace the 1 to 9 defaults; both bounds are inclusive by
        /// parameter name.
        /// </summary>
        public IntField(int minInclusive = 1, int maxInclusive = 9, string title = null, string tooltip = null)
        {
            this.fieldType = FieldType.IntField;
            this.title = title;
            this.tooltip = tooltip;
            this.min = minInclusive;
            this.max = maxInclusive;
        }
    }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class FloatField : ModSettings
    {
        public float min = 0f;
        public float max = 1f;
        /// <summary>
        /// The range defaults to 0 to 1 inclusive unless the arguments give other bounds.
        /// </summary>
        public FloatField(float minInclusive = 0, float maxInclusive = 1f, string title = null, string tooltip = null)
        {
            this.fieldType = FieldType.FloatField;
            this.title = title;
            this.tooltip = tooltip;
            this.min = minInclusive;
            this.max = maxInclusive;
        }
    }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class BoolField : ModSettings
    {
        public BoolField(string title = null, string tooltip = null)
        {
            this.fieldType = FieldType.BoolField;
            this.title = title;
            this.tooltip = tooltip;
        }
    }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class Label : ModSettings
    {
        /// <summary>
        /// CheckCompatible accepts a Label on a field of any type.
        /// </summary>
        public Label(string title = null, string tooltip = null)
        {
            this.fieldType = FieldType.Label;
            this.title = title;
            this.tooltip = tooltip;
        }
    }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ChoiceField : ModSettings
    {
        /// <summary>
        /// Options offered for a string field, kept as the array passed in.
        /// </summary>
        public string[] choices;
        public ChoiceField(string[] choices, string title = null, string tooltip = null)
        {
            this.fieldType = FieldType.Choice;
            this.title = title;
            this.tooltip = tooltip;
            this.choices = choices;
        }
    }
}
