/*
 * Holds every save slot and the index of the current one; GetCurrentData returns null while that
 * slot is empty.
 */
using System.Collections.Generic;

public class SaveDataPack
{
    public int currentSaveData;

    public List<SaveData> saveDatas = new List<SaveData>();

    public SaveDataPack()
    {
    }

    public void Init()
    {
        saveDatas.Add(null);
        saveDatas.Add(null);
        saveDatas.Add(null);
    }

    public SaveData GetCurrentData()
    {
        return saveDatas[currentSaveData];
    }
}
