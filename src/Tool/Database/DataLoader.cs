using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Tool.Database
{
    /// <summary>
    /// Reads a table under Resources (e.g. "Data/Ship" for Resources/Data/Ship.csv) into rows of T.
    /// The parameter row names the fields, the attribute row names their types for the reader of
    /// the file, and each data row fills one T by field name; columns T lacks are skipped and
    /// fields the table lacks keep their defaults (so modID stays null for the game's own rows).
    /// </summary>
    public static class DataLoader
    {
        public static List<T> Load<T>(string path) where T : new()
        {
            TextAsset textAsset = Singleton<ResourcesManager>.Instance().Load<TextAsset>(path);
            string[] parameters = CSVConverter.SerializeCSVParameter(textAsset);
            string[][] rows = CSVConverter.SerializeCSVData(textAsset);

            FieldInfo[] fields = new FieldInfo[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                fields[i] = typeof(T).GetField(parameters[i].Trim(), BindingFlags.Public | BindingFlags.Instance);
            }
            FieldInfo idField = typeof(T).GetField("ID");
            FieldInfo modIDField = typeof(T).GetField("modID");
            FieldInfo nameInModField = typeof(T).GetField("nameInMod");

            List<T> datas = new List<T>();
            foreach (string[] row in rows)
            {
                T data = new T();
                for (int i = 0; i < fields.Length && i < row.Length; i++)
                {
                    if (fields[i] != null)
                    {
                        fields[i].SetValue(data, ConvertValue(row[i], fields[i].FieldType));
                    }
                }
                // A mod row gets the ID its mod and name are assigned, the ID callers look it up by.
                if (idField != null && modIDField != null && !string.IsNullOrEmpty((string)modIDField.GetValue(data)))
                {
                    idField.SetValue(data, Mods.ModUtils.AutoAssign((string)modIDField.GetValue(data), (string)nameInModField.GetValue(data)));
                }
                datas.Add(data);
            }
            return datas;
        }

        /// <summary>
        /// An empty cell gives 0, false, "" or an empty array; bools are written 1/0 (or true/false).
        /// </summary>
        private static object ConvertValue(string value, Type type)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type == typeof(int))
            {
                return string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
            }
            if (type == typeof(bool))
            {
                return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            if (type == typeof(int[]))
            {
                return CSVConverter.ConvertToArray<int>(value);
            }
            if (type == typeof(Dictionary<string, int>))
            {
                return CSVConverter.ConvertToDic(value);
            }
            throw new NotSupportedException(type + " column in a table");
        }
    }
}
