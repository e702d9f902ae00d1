/*
 * Owns the save pack and moves game state to and from JSON through JsonManager. Init must run
 * before any save or load, because it fetches JsonManager. Profile data, the SaveDataPack, is
 * written under one permanent name. An in-progress run is split into seven named entries per slot:
 * define values, ship, pilot, items, treasures, wanted process and event process. Load reads these
 * back, and SaveToHistory copies them under a title. The delete helpers clear per-slot Save and
 * History folders under Application.persistentDataPath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using System.IO;
using UnityEngine;

public class SaveManager : Singleton<SaveManager>
{
    public SaveDataPack saveDataPack;
    private JsonManager jsonManager;

    public void Init()
    {
        jsonManager = Singleton<JsonManager>.Instance();
    }

    //只有系统会使用到普通的 system.json -> 选项设置界面以及多语言
    public void SaveSystemData()
    {
        // When Utils.UtilsClass.CheckSteamSDK() is true, the settings are stored under a name
        // separate from the ordinary one.
        if (Utils.UtilsClass.CheckSteamSDK())
        {
            jsonManager.SavePermanentData(Define.systemValue, "system_steamdeck");
        }
        else
        {
            jsonManager.SavePermanentData(Define.systemValue, "system");
        }
    }

    public void LoadSystemData()
    {
        if (Utils.UtilsClass.CheckSteamSDK())
        {
            // Until the separate file exists, this branch reads the ordinary settings, so the
            // first SaveSystemData afterwards creates the separate file from them.
            if (!File.Exists(Application.persistentDataPath + "/Save/Data" + "/system_steamdeck.json"))
            {
                Define.systemValue = jsonManager.LoadPermanentData<SystemValue>("system");
            }
            else
            {
                Define.systemValue = jsonManager.LoadPermanentData<SystemValue>("system_steamdeck");
            }
        }
        else
        {
            Define.systemValue = jsonManager.LoadPermanentData<SystemValue>("system");
        }
    }

    public void SavePermanentData()
    {
        jsonManager.SavePermanentData(saveDataPack, "datas");
    }

    /// <summary>
    /// An empty slot list is filled with three null slots, so CreateSaveData can index slots 0 to
    /// 2. Each non-null slot is then reconciled with the current database through SaveData.OnLoad.
    /// </summary>
    public void LoadPermanentData()
    {
        saveDataPack = jsonManager.LoadPermanentData<SaveDataPack>("datas");

        if (saveDataPack.saveDatas.Count == 0)
        {
            saveDataPack.Init();
        }

        foreach (var data in saveDataPack.saveDatas)
        {
            if (data != null)
            {
                data.OnLoad();
            }
        }
    }

    /// <summary>
    /// Skipped once a run is over (status not Continue), when saveToHistory is false, or during
    /// battle.
    /// </summary>
    public void Save()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.processStatus != WantedProcessStatus.Continue)
        {
            return;
        }
        if (!Singleton<WantedManager>.Instance().wantedProcess.saveToHistory)
        {
            return;
        }
        //攻击过程中并不能Save，由于DOTween在动画过程中，附加了哪些序列不确定，因此全面禁止
        if (Singleton<BattleManager>.Instance().inBattle)
        {
            DebugLog.LogError("SaveInBattle");
            return;
        }

        // The seven entries are written in a fixed order. If one write throws, the entries before
        // it stay written, and the exception is logged and rethrown to the caller.
        try
        {
            jsonManager.SaveData(Define.defineValue, saveDataPack.currentSaveData, "define");
            jsonManager.SaveData(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, saveDataPack.currentSaveData, "ship");
            jsonManager.SaveData(Singleton<ShipDatasManager>.Instance().currentPilotData, saveDataPack.currentSaveData, "pilot");
            jsonManager.SaveData(Singleton<ItemManager>.Instance().itemUnits, saveDataPack.currentSaveData, "item");
            jsonManager.SaveData(Singleton<ItemManager>.Instance().treasures, saveDataPack.currentSaveData, "treasure");
            jsonManager.SaveData(Singleton<WantedManager>.Instance().wantedProcess, saveDataPack.currentSaveData, "wantedProcess");
            jsonManager.SaveData(Singleton<WantedManager>.Instance().eventProcess, saveDataPack.currentSaveData, "eventProcess");
        }
        catch (Exception)
        {
            DebugLog.Log("SaveError!!");
            throw;
        }

    }

    /// <summary>
    /// Persists the pack first, then writes the same seven run entries as Save. It skips Save's
    /// status, history-flag and battle checks, so it also writes a run that has ended.
    /// </summary>
    public void EndSave()
    {
        SavePermanentData();
        DebugLog.Log("EndSave");
        jsonManager.SaveData(Define.defineValue, saveDataPack.currentSaveData, "define");
        jsonManager.SaveData(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, saveDataPack.currentSaveData, "ship");
        jsonManager.SaveData(Singleton<ShipDatasManager>.Instance().currentPilotData, saveDataPack.currentSaveData, "pilot");
        jsonManager.SaveData(Singleton<ItemManager>.Instance().itemUnits, saveDataPack.currentSaveData, "item");
        jsonManager.SaveData(Singleton<ItemManager>.Instance().treasures, saveDataPack.currentSaveData, "treasure");
        jsonManager.SaveData(Singleton<WantedManager>.Instance().wantedProcess, saveDataPack.currentSaveData, "wantedProcess");
        jsonManager.SaveData(Singleton<WantedManager>.Instance().eventProcess, saveDataPack.currentSaveData, "eventProcess");

    }

    /// <summary>
    /// Restores the current slot's run in the order Save writes it. Any exception is logged and
    /// leads to the error dialog, whose confirm action deletes the slot's run progress. The pilot
    /// data is initialised without a null check, so a null result there also ends up on that path.
    /// </summary>
    public void Load()
    {
        try
        {
            Define.defineValue = Singleton<JsonManager>.Instance().LoadData<DefineValue>(saveDataPack.currentSaveData, "define");
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData = Singleton<JsonManager>.Instance().LoadData<PlayerShipData>(saveDataPack.currentSaveData, "ship");
            if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData != null)
            {
                Singleton<ShipDatasManager>.Instance().currentPlayerShipData.OnLoad();
            }

            Singleton<ShipDatasManager>.Instance().currentPilotData = Singleton<JsonManager>.Instance().LoadData<PlayerPilotData>(saveDataPack.currentSaveData, "pilot");
            Singleton<ShipDatasManager>.Instance().currentPilotData.Init();

            Singleton<ItemManager>.Instance().itemUnits = Singleton<JsonManager>.Instance().LoadData<List<ItemUnit>>(saveDataPack.currentSaveData, "item");
            Singleton<ItemManager>.Instance().itemCannons.Clear();
            Singleton<ItemManager>.Instance().itemSupports.Clear();

            foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
            {
                // Rebuilds the two derived item lists from itemUnits: unit data of Type 1 goes to
                // itemCannons, and every other type goes to itemSupports.
                if (item.unitData.GetData().Type == 1)
                {
                    Singleton<ItemManager>.Instance().itemCannons.Add(item);
                }
                else
                {
                    Singleton<ItemManager>.Instance().itemSupports.Add(item);
                }
            }

            Singleton<ItemManager>.Instance().treasures = Singleton<JsonManager>.Instance().LoadData<List<ItemTreasure>>(saveDataPack.currentSaveData, "treasure");

            foreach (var item in Singleton<ItemManager>.Instance().treasures)
            {
                item.AddSkill();
            }

            Singleton<WantedManager>.Instance().wantedProcess = Singleton<JsonManager>.Instance().LoadData<WantedProcess>(saveDataPack.currentSaveData, "wantedProcess");
            Singleton<WantedManager>.Instance().eventProcess = Singleton<JsonManager>.Instance().LoadData<EventProcess>(saveDataPack.currentSaveData, "eventProcess");
            Singleton<WantedManager>.Instance().wantedProcess.JsonInit();
            //进度读取 - 需要使用上保存的进度以便于初始化（不至于开始就是Normal）
            Singleton<WantedManager>.Instance().Load();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            ProcessError();
        }
    }

    //进度损坏
    public void ProcessError()
    {
        //进度丢失回主页
        Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (CheckConfirmPanel panel) =>
        {
            // Confirming clears hidden panels, shows the launcher and empties the current slot's
            // Save folder, so the broken run cannot be loaded again. History folders are kept.
            panel.Init(Lean.Localization.LeanLocalization.GetTranslationText("Launcher/SaveError"), () =>
            {
                Singleton<UIManager>.Instance().ClearHidePanels();
                Singleton<WantedManager>.Instance().ShowLauncherPanel(EnemyType.Nomal);
                DeleteProcess();
            }, false);
        }, false);
    }

    /// <summary>
    /// Writes only the event process. It uses the same status and history-flag gates as Save but
    /// has no battle check.
    /// </summary>
    public void SaveEventProcess()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.processStatus != WantedProcessStatus.Continue)
        {
            return;
        }
        if (!Singleton<WantedManager>.Instance().wantedProcess.saveToHistory)
        {
            return;
        }

        jsonManager.SaveData(Singleton<WantedManager>.Instance().eventProcess, saveDataPack.currentSaveData, "eventProcess");
    }

    /// <summary>
    /// Builds the title from the current time, then the ship save ID, pilot ID, run level and
    /// process status, joined by underscores; a custom-mod run marks the level with a leading
    /// '&amp;'. The pool is cleared before wantedProcess is written. On any exception the partly
    /// built title is returned and the remaining entries are not written, so a returned title does
    /// not prove a complete copy.
    /// </summary>
    public string SaveToHistory()
    {
        DebugLog.Log("SaveHistory");
        string title = Utils.UtilsClass.CurrentTime();
        try
        {

            title += "_" + Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID().ToString();
            title += ("_" + Singleton<ShipDatasManager>.Instance().currentPilotData.dataPilot.ID);
            if (!Singleton<WantedManager>.Instance().wantedProcess.isCusMod)
            {
                title += "_" + Singleton<WantedManager>.Instance().wantedProcess.processAdvance.lv.ToString();
            }
            else
            {
                title += "_&" + Singleton<WantedManager>.Instance().wantedProcess.processAdvance.lv.ToString();
            }

            title += "_" + Singleton<WantedManager>.Instance().wantedProcess.processStatus.ToString();

            jsonManager.SaveDataToHistory(Define.defineValue, saveDataPack.currentSaveData, "define", title);
            jsonManager.SaveDataToHistory(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, saveDataPack.currentSaveData, "ship", title);
            jsonManager.SaveDataToHistory(Singleton<ShipDatasManager>.Instance().currentPilotData, saveDataPack.currentSaveData, "pilot", title);
            jsonManager.SaveDataToHistory(Singleton<ItemManager>.Instance().itemUnits, saveDataPack.currentSaveData, "item", title);
            jsonManager.SaveDataToHistory(Singleton<ItemManager>.Instance().treasures, saveDataPack.currentSaveData, "treasure", title);

            Singleton<WantedManager>.Instance().wantedProcess.ClearPool();
            jsonManager.SaveDataToHistory(Singleton<WantedManager>.Instance().wantedProcess, saveDataPack.currentSaveData, "wantedProcess", title);
            jsonManager.SaveDataToHistory(Singleton<WantedManager>.Instance().eventProcess, saveDataPack.currentSaveData, "eventProcess", title);
        }
        catch (Exception)
        {
            return title;
        }

        return title;

    }

    /// <summary>
    /// Writes the pack under a separate permanent name; SaveToBackUpToLocal does the same through
    /// JsonManager's local variant.
    /// </summary>
    public void SaveToBackUp()
    {
        jsonManager.SavePermanentData(saveDataPack, "datasbackup");
    }

    public void SaveToBackUpToLocal()
    {
        jsonManager.SavePermanentDataToLocal(saveDataPack, "datasbackuplocal");
    }

    /// <summary>
    /// Loads a run from the history entry named info.Name, mirroring Load but clearing treasures
    /// before replacing them. A failure while reading clears treasures and returns false. A failure
    /// inside WantedManager.LoadHistory calls HistoryOver and returns false. Unlike Load, no error
    /// dialog is shown and the Save folder is left alone.
    /// </summary>
    public bool LoadFromHistory(DirectoryInfo info, HistoryPanel historyPanel)
    {
        try
        {
            Define.defineValue = Singleton<JsonManager>.Instance().LoadDataFromHistory<DefineValue>(saveDataPack.currentSaveData, "define", info.Name);
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData = Singleton<JsonManager>.Instance().LoadDataFromHistory<PlayerShipData>(saveDataPack.currentSaveData, "ship", info.Name);
            if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData != null)
            {
                Singleton<ShipDatasManager>.Instance().currentPlayerShipData.OnLoad();
            }

            Singleton<ShipDatasManager>.Instance().currentPilotData = Singleton<JsonManager>.Instance().LoadDataFromHistory<PlayerPilotData>(saveDataPack.currentSaveData, "pilot", info.Name);
            Singleton<ShipDatasManager>.Instance().currentPilotData.Init();

            Singleton<ItemManager>.Instance().itemUnits = Singleton<JsonManager>.Instance().LoadDataFromHistory<List<ItemUnit>>(saveDataPack.currentSaveData, "item", info.Name);
            Singleton<ItemManager>.Instance().itemCannons.Clear();
            Singleton<ItemManager>.Instance().itemSupports.Clear();

            foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
            {
                if (item.unitData.GetData().Type == 1)
                {
                    Singleton<ItemManager>.Instance().itemCannons.Add(item);
                }
                else
                {
                    Singleton<ItemManager>.Instance().itemSupports.Add(item);
                }
            }

            Singleton<ItemManager>.Instance().ClearTreasure();
            Singleton<ItemManager>.Instance().treasures = Singleton<JsonManager>.Instance().LoadDataFromHistory<List<ItemTreasure>>(saveDataPack.currentSaveData, "treasure", info.Name);

            foreach (var item in Singleton<ItemManager>.Instance().treasures)
            {
                item.AddSkill();
            }

            Singleton<WantedManager>.Instance().wantedProcess = Singleton<JsonManager>.Instance().LoadDataFromHistory<WantedProcess>(saveDataPack.currentSaveData, "wantedProcess", info.Name);
            Singleton<WantedManager>.Instance().eventProcess = Singleton<JsonManager>.Instance().LoadDataFromHistory<EventProcess>(saveDataPack.currentSaveData, "eventProcess", info.Name);
            Singleton<WantedManager>.Instance().wantedProcess.JsonInit();
        }
        catch (Exception)
        {
            Singleton<ItemManager>.Instance().ClearTreasure();
            return false;
        }

        try
        {
            Singleton<WantedManager>.Instance().LoadHistory(info, historyPanel);
        }
        catch (Exception)
        {
            Singleton<WantedManager>.Instance().HistoryOver();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns null, not an empty list, when the folder is missing.
    /// </summary>
    public List<DirectoryInfo> GetDirectoryNames(string path)
    {
        if (Directory.Exists(path))
        {
            DirectoryInfo info = new DirectoryInfo(path);
            return new List<DirectoryInfo>(info.GetDirectories());
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Recursively deletes everything inside srcPath. The folder itself is removed only when
    /// deletedirectory is true, so the Save and History slot folders stay in place but empty.
    /// </summary>
    public void DelectDir(string srcPath, bool deletedirectory = false)
    {
        if (!Directory.Exists(srcPath))
        {
            return;
        }
        DirectoryInfo info = new DirectoryInfo(srcPath);

        foreach (FileSystemInfo item in info.GetFileSystemInfos())
        {
            if (item is DirectoryInfo)
            {
                DirectoryInfo fileInfo = new DirectoryInfo(item.FullName);
                fileInfo.Delete(true);
            }
            else
            {
                File.Delete(item.FullName);
            }
        }
        if (deletedirectory)
        {
            Directory.Delete(srcPath);
        }
    }

    /// <summary>
    /// Recursively deletes each direct subfolder whose full path the predicate accepts. Files
    /// directly inside srcPath are never touched.
    /// </summary>
    public void DelectDirByCondition(string srcPath, Func<string, bool> func = null)
    {
        if (!Directory.Exists(srcPath))
        {
            return;
        }
        DirectoryInfo info = new DirectoryInfo(srcPath);

        var directories = info.GetDirectories();
        foreach (var item in directories)
        {
            if (func(item.FullName))
            {
                Directory.Delete(item.FullName, true);
            }
        }
    }

    /// <summary>
    /// Replaces whatever the slot held with a new, already reconciled SaveData, makes it current
    /// and persists the pack. The slot must be a valid index, for example 0 to 2 after Init.
    /// </summary>
    public void CreateSaveData(int slot, string dataName)
    {
        saveDataPack.saveDatas[slot] = new SaveData(slot, dataName);

        saveDataPack.currentSaveData = slot;
        SavePermanentData();
    }

    /// <summary>
    /// Empties the slot, clears its Save and History folders and persists the pack. currentSaveData
    /// is not changed, so if this slot was current, GetCurrentData then returns null.
    /// </summary>
    public void DeleteSaveData(int slot)
    {
        saveDataPack.saveDatas[slot] = null;
        DelectDir(Application.persistentDataPath + "/Save/" + slot.ToString(), false);
        DelectDir(Application.persistentDataPath + "/History/" + slot.ToString(), false);

        SavePermanentData();
    }

    public void DeleteHistory(int slot)
    {
        DelectDir(Application.persistentDataPath + "/History/" + slot.ToString(), false);
    }

    public void DeleteLoseHistory(int slot)
    {
        DelectDirByCondition(Application.persistentDataPath + "/History/" + slot.ToString(), (string fileName) =>
        {
            // Matches against the full path, so "Lose" anywhere in it counts.
            if (fileName.Contains("Lose"))
            {
                return true;
            }
            return false;
        });
    }

    public void DeleteSingleHistory(int slot, string fileName)
    {
        DelectDir(Application.persistentDataPath + "/History/" + slot.ToString() + "/" + fileName, true);
    }

    /// <summary>
    /// Clears the current slot's run entries only; profile data and history stay.
    /// </summary>
    public void DeleteProcess()
    {
        DelectDir(Application.persistentDataPath + "/Save/" + saveDataPack.currentSaveData.ToString(), false);
    }

    public void DeleteProcess(int index)
    {
        DelectDir(Application.persistentDataPath + "/Save/" + index, false);
    }

    /// <summary>
    /// Returns null when no ship is loaded or the current slot is empty. Otherwise it looks up the
    /// active record for the current ship's save ID.
    /// </summary>
    public SaveDataShip GetCurrentSaveShipData()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData == null)
        {
            return null;
        }

        var saveData = saveDataPack.GetCurrentData();
        if (saveData == null)
        {
            //尾翼对应的存档系统都还没挂载
            return null;
        }
        else
        {
            return saveDataPack.GetCurrentData().GetSaveDataShip(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID());
        }
    }

    /// <summary>
    /// Applies the same null checks as above, including the loaded-ship check, even though the
    /// lookup itself uses pro.
    /// </summary>
    public SaveDataShip GetProSaveShipData(int pro)
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData == null)
        {
            return null;
        }

        var saveData = saveDataPack.GetCurrentData();
        if (saveData == null)
        {
            //尾翼对应的存档系统都还没挂载
            return null;
        }
        else
        {
            return saveDataPack.GetCurrentData().GetSaveDataShip(pro);
        }
    }

    /// <summary>
    /// Unlike the lookups above, this has no null checks, so an empty slot or missing pilot data
    /// throws.
    /// </summary>
    public SaveDataPilot GetCurrentSaveShipDataPilot()
    {
        return saveDataPack.GetCurrentData().GetSaveDataPilot(Singleton<ShipDatasManager>.Instance().currentPilotData.dataPilot.ID);
    }

    /// <summary>
    /// Requires the current slot to hold a SaveData.
    /// </summary>
    public int GetSaveShipDataTotalLV()
    {
        return saveDataPack.GetCurrentData().totalLV;
    }
}
