// Stand-in helper for the value holders (Material, Animator, VisualEffect): named values kept in a
// list of structs, so that Instantiate (which copies lists and structs, but shares dictionaries)
// gives each copy its own values.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One named value of a value holder.</summary>
    internal struct NamedValue
    {
        public string Name;
        public object Value;

        public NamedValue(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>Lookups in a list of named values.</summary>
    internal static class NamedValues
    {
        public static void Set(List<NamedValue> values, string name, object value)
        {
            for (int i = 0; i < values.Count; i++)
            {
                if (values[i].Name == name)
                {
                    values[i] = new NamedValue(name, value);
                    return;
                }
            }
            values.Add(new NamedValue(name, value));
        }

        /// <summary>The value of that name if it has type T, else the fallback.</summary>
        public static T Get<T>(List<NamedValue> values, string name, T fallback)
        {
            foreach (NamedValue value in values)
            {
                if (value.Name == name)
                {
                    return value.Value is T typed ? typed : fallback;
                }
            }
            return fallback;
        }
    }
}
