/*
 * Parses CSV text assets and splits single cell values into arrays or dictionaries. Every reader
 * first normalises line endings to "\n" and trims the text. In that text, row 0 holds parameter
 * names, row 1 holds attributes, and data starts at row 2. Quoted cells that contain commas are
 * rebuilt from comma-split pieces.
 */
using System;
using System.Collections.Generic;
using Tool;
using UnityEngine;

public class CSVConverter
{
    public static string[] SerializeCSVParameter(TextAsset csvData)
    {
        return csvData.text.Trim().Replace("\r\n", "\n")
            .Replace("\n\r", "\n")
            .Replace("\r", "\n")
            .Split('\n')[0]
            .Split(',');
    }

    public static string[] SerializeCSVAttributes(TextAsset csvData)
    {
        return csvData.text.Trim().Replace("\r\n", "\n")
            .Replace("\n\r", "\n")
            .Replace("\r", "\n")
            .Split('\n')[1]
            .Split(',');
    }

    public static string[][] SerializeCSVData(TextAsset csvData)
    {
        string[][] result;
        string[] notes = csvData.text.Trim().Replace("\r\n", "\n")
            .Replace("\n\r", "\n")
            .Replace("\r", "\n")
            .Split('\n');
        // The first two rows are headers, so the result has two fewer rows. Trim removes trailing
        // blank lines, so they produce no rows.
        result = new string[notes.Length - 2][];
        for (int i = 0; i < notes.Length - 2; i++)
        {
            bool flag = false;
            int num = 0;
            string data = "";
            List<string> datas = new List<string>();
            string[] array = notes[i + 2].Split(',');
            // Pieces are joined back until the quote closes. Example: a,"b,c",d splits into a | "b
            // | c" | d. The piece "b opens a quote, c" closes it, and the cells come out as a,
            // b,c, d.
            foreach (string item in array)
            {
                if (item.StartsWith('"') && !flag)
                {
                    flag = true;
                    // num=1 stops the trailing-quote count from reaching the opening quote. For
                    // the piece "x", only the final quote is counted, so the cell closes in one
                    // piece.
                    num = 1;
                }
                else
                {
                    num = 0;
                }

                if (data.Length == 0)
                {
                    data = item;
                }
                else
                {
                    data = data + "," + item;
                }

                int num2 = 0;
                int length = item.Length;
                while (length - 1 - num2 - num >= 0 && item[length - num2 - 1] == '"')
                {
                    num2++;
                }

                // An odd run of trailing quotes ends the cell. An even run is escaped "" pairs and
                // leaves the cell open.
                if (num2 % 2 == 1)
                {
                    flag = false;
                }

                if (!flag)
                {
                    if (data.StartsWith('"'))
                    {
                        // Removes the surrounding quotes, then turns each "" into ".
                        data = data.Substring(1,
                            data.Length - 2);
                    }

                    datas.Add(data.Replace("\"\"", "\""));
                    data = "";
                }
            }

            result[i] = datas.ToArray();
        }

        return result;
    }

    /// <summary>
    /// Splits on ';' and skips empty parts. For example, "1;2;;3" as int gives [1,2,3]. A part that
    /// cannot convert is logged and the exception is rethrown.
    /// </summary>
    public static T[] ConvertToArray<T>(string value)
    {
        string[] array = value.Split(';');
        int num = 0;
        for (int i = 0; i < array.Length; i++)
        {
            if (!string.IsNullOrEmpty(array[i])) num++;
        }

        T[] array2 = new T[num];
        int num2 = 0;
        for (int j = 0; j < array.Length; j++)
        {
            if (!string.IsNullOrEmpty(array[j]))
            {
                try
                {
                    array2[num2] = (T)Convert.ChangeType(array[j], typeof(T));
                }
                catch (Exception) 
                {
                    DebugLog.LogError(array[j]);
                    throw;
                }
                num2++;
            }
        }
        return array2;
    }

    //转换为字典
    public static Dictionary<string, int> ConvertToDic(string value)
    {
        string[] array = value.Split(';');
        Dictionary<string, int> dictionary = new Dictionary<string, int>();
        for (int i = 0; i < array.Length; i++)
        {
            if (!string.IsNullOrEmpty(array[i]))
            {
                string[] array2 = array[i].Split(':');
                if (!dictionary.ContainsKey(array2[0]))
                {
                    dictionary.Add(array2[0], int.Parse(array2[1]));
                }
            }
        }

        return dictionary;
    }
}
