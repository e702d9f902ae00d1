using System.Collections;
using System.IO;
using System.Text;
using LitJson;
using LitJson.Extensions;
using UnityEngine;

/// <summary>
/// Reads and writes the save files with LitJson, all under Application.persistentDataPath:
/// Save/Data/&lt;name&gt;.json (profiles and settings), Save/&lt;slot&gt;/Save/&lt;name&gt;.json (the
/// live run), History/&lt;slot&gt;/&lt;folder&gt;/&lt;name&gt;.json (archived runs) and
/// History/&lt;slot&gt;/&lt;manifest&gt; (their index). A missing run or history file loads as
/// null; a missing permanent file loads as a new object.
/// </summary>
public class JsonManager : Singleton<JsonManager>
{
    /// <summary>
    /// The history index HistoryPanel keeps beside the run folders.
    /// </summary>
    private const string historyManifest = "manifest.json";

    public JsonManager()
    {
        // [JsonIgnore] members are neither written nor read; DynamicValue is generic, so each
        // closed type the skills hold is registered by hand.
        JsonIgnoreSupport.Register();
        JsonIgnoreSupport.RegisterType(typeof(DynamicValue<int>));
        JsonIgnoreSupport.RegisterType(typeof(DynamicValue<bool>));
        JsonIgnoreSupport.RegisterType(typeof(DynamicValue<string>));
        JsonIgnoreSupport.RegisterType(typeof(DynamicValue<ResultStatus>));
        // LitJson writes every public property, static ones included, so Vector2Int.zero and
        // Vector3.normalized would nest without end: Unity's value types are written as their
        // components only (and read back into those fields).
        JsonMapper.RegisterExporter<Vector2Int>((value, writer) =>
        {
            writer.WriteObjectStart();
            WriteNumber(writer, "x", value.x);
            WriteNumber(writer, "y", value.y);
            writer.WriteObjectEnd();
        });
        JsonMapper.RegisterExporter<Vector2>((value, writer) =>
        {
            writer.WriteObjectStart();
            WriteNumber(writer, "x", value.x);
            WriteNumber(writer, "y", value.y);
            writer.WriteObjectEnd();
        });
        JsonMapper.RegisterExporter<Vector3>((value, writer) =>
        {
            writer.WriteObjectStart();
            WriteNumber(writer, "x", value.x);
            WriteNumber(writer, "y", value.y);
            WriteNumber(writer, "z", value.z);
            writer.WriteObjectEnd();
        });
        JsonMapper.RegisterExporter<Color>((value, writer) =>
        {
            writer.WriteObjectStart();
            WriteNumber(writer, "r", value.r);
            WriteNumber(writer, "g", value.g);
            WriteNumber(writer, "b", value.b);
            WriteNumber(writer, "a", value.a);
            writer.WriteObjectEnd();
        });
    }

    private static void WriteNumber(JsonWriter writer, string name, double value)
    {
        writer.WritePropertyName(name);
        writer.Write(value);
    }

    private static void WriteNumber(JsonWriter writer, string name, int value)
    {
        writer.WritePropertyName(name);
        writer.Write(value);
    }

    #region Paths

    private string GetPermanentPath(string name)
    {
        return Application.persistentDataPath + "/Save/Data/" + name + ".json";
    }

    private string GetDataPath(int slot, string name)
    {
        return Application.persistentDataPath + "/Save/" + slot.ToString() + "/Save/" + name + ".json";
    }

    private string GetHistoryFolder(int slot, string folder)
    {
        return Application.persistentDataPath + "/History/" + slot.ToString() + "/" + folder;
    }

    private string GetHistoryPath(int slot, string name, string folder)
    {
        return GetHistoryFolder(slot, folder) + "/" + name + ".json";
    }

    private string GetManifestPath(int slot, string manifest)
    {
        return Application.persistentDataPath + "/History/" + slot.ToString() + "/" + manifest;
    }

    #endregion

    #region Read and write

    private void Write(object data, string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonMapper.ToJson(data), Encoding.UTF8);
    }

    private T Read<T>(string path)
    {
        if (!File.Exists(path))
        {
            return default(T);
        }
        return JsonMapper.ToObject<T>(File.ReadAllText(path, Encoding.UTF8));
    }

    #endregion

    #region Permanent data

    public void SavePermanentData(object data, string name)
    {
        Write(data, GetPermanentPath(name));
    }

    /// <summary>
    /// A new T when the file does not exist yet (first start).
    /// </summary>
    public T LoadPermanentData<T>(string name) where T : new()
    {
        string path = GetPermanentPath(name);
        if (!File.Exists(path))
        {
            return new T();
        }
        return Read<T>(path);
    }

    /// <summary>
    /// The backup kept apart from the cloud-synced data; without Steam both sit in Save/Data.
    /// </summary>
    public void SavePermanentDataToLocal(object data, string name)
    {
        Write(data, GetPermanentPath(name));
    }

    #endregion

    #region Run data

    public void SaveData(object data, int slot, string name)
    {
        Write(data, GetDataPath(slot, name));
    }

    /// <summary>
    /// Null (default) when the run has no such file.
    /// </summary>
    public T LoadData<T>(int slot, string name)
    {
        return Read<T>(GetDataPath(slot, name));
    }

    #endregion

    #region History

    public void SaveDataToHistory(object data, int slot, string name, string folder)
    {
        Write(data, GetHistoryPath(slot, name, folder));
    }

    public T LoadDataFromHistory<T>(int slot, string name, string folder)
    {
        return Read<T>(GetHistoryPath(slot, name, folder));
    }

    public void SaveManifestToHistory(int slot, object data, string manifest)
    {
        Write(data, GetManifestPath(slot, manifest));
    }

    public T LoadManifestFromHistory<T>(int slot, string manifest)
    {
        return Read<T>(GetManifestPath(slot, manifest));
    }

    /// <summary>
    /// A run won once is now also finished as a boss rush: its entry in the history index, written
    /// when it was first won, is dropped so the history panel reads the run again from its files.
    /// </summary>
    public void MoveHistorySaveDataFirstWinToWin(int slot, string folder)
    {
        string path = GetManifestPath(slot, historyManifest);
        if (!File.Exists(path))
        {
            return;
        }
        JsonData manifest = JsonMapper.ToObject(File.ReadAllText(path, Encoding.UTF8));
        if (manifest.IsObject && manifest.ContainsKey(folder))
        {
            ((IDictionary)manifest).Remove(folder);
            File.WriteAllText(path, manifest.ToJson(), Encoding.UTF8);
        }
    }

    #endregion
}
