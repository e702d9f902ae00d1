/*
 * Holds one save slot's profile: name, play time, experience and total level, plus per-ship and
 * per-pilot records, statistics, achievements and tutorials. OnLoad reconciles the stored ship and
 * pilot records with the database entries flagged as in game. Records with no matching entry move
 * to the inactive lists, and entries not yet saved get new records. It then makes sure each active
 * ship has a statistics entry. AddExp raises totalLV by one level per expLimit until lvLimit.
 */
using System;
using System.Collections.Generic;
using Tool.Database;
using System.Linq;
using Mods;

public class SaveData
{
    public int slot;
    public string playerName;

    public int playTime_H;
    public int playTime_M;
    public int playTime_S;

    public int exp;
    public int totalLV;

    public int roll = 5;
    public int deleteVer = 1;
    public int forceDeleteVer = 10;

    public CusMod cusModSaveData;

    public List<SaveDataShip> saveDataShips = new List<SaveDataShip>();
    /// <summary>
    /// Records whose ID no longer matches a database entry are kept here instead of being dropped,
    /// so they return to the active list if the entry matches again on a later OnLoad.
    /// </summary>
    public List<SaveDataShip> saveDataShipsInactive = new List<SaveDataShip>();

    public List<SaveDataPilot> saveDataPilots = new List<SaveDataPilot>();
    public List<SaveDataPilot> saveDataPilotsInactive = new List<SaveDataPilot>();

    public List<int> treasuresAdded = new List<int>();

    public List<StatisticData> statisticDatas = new List<StatisticData>();
    public List<AchievementData> achievementDatas = new List<AchievementData>();

    public List<Tutorial> tutorials = new List<Tutorial>();

    public SaveData()
    {
    }

    /// <summary>
    /// A new slot is reconciled at once, so it starts with a record for every in-game ship and
    /// pilot.
    /// </summary>
    public SaveData(int slot, string playerName)
    {
        this.slot = slot;
        this.playerName = playerName;
        OnLoad();
    }

    /// <summary>
    /// Ships must be reconciled before statistics, because statistics entries are created from the
    /// active ship list.
    /// </summary>
    public void OnLoad()
    {
        OnInitAndLoadCheckShipData();
        OnInitAndLoadCheckPilotData();

        OnInitAndLoadCheckStatisticData();
    }

    public void AddExp(int add)
    {
        exp += add;
        Check();
    }

    /// <summary>
    /// Levels up recursively, one level per expLimit. For example, adding 2.5 times expLimit three
    /// levels below the cap raises two levels and leaves half of expLimit. Once at the cap, exp is
    /// pinned to expLimit.
    /// </summary>
    private void Check()
    {
        //经验值达到上限且当前总等级小于极限等级时
        if (exp >= Define.expLimit && totalLV < Define.lvLimit)
        {
            //升一次等级
            exp -= Define.expLimit;
            LvUp();

            //迭代检查是否升到了极限等级
            Check();
            return;
        }

        //已经满级 -> 经验固定为上限
        if (totalLV == Define.lvLimit)
        {
            exp = Define.expLimit;
        }
    }

    private void LvUp()
    {
        if (totalLV < Define.lvLimit)
        {
            totalLV += 1;
        }
        else
        {
            exp = Define.expLimit;
            totalLV = Define.lvLimit;
        }
    }

    /// <summary>
    /// Adds a StatisticData for each active ship that lacks one. Existing entries, including those
    /// for inactive ships, are kept.
    /// </summary>
    public void OnInitAndLoadCheckStatisticData()
    {
        List<int> tempList = new List<int>();
        foreach (var item in saveDataShips)
        {
            tempList.Add(item.shipID);
        }

        foreach (var item in statisticDatas)
        {
            if (tempList.Contains(item.pro))
            {
                tempList.Remove(item.pro);
            }
        }

        for (int i = 0; i < tempList.Count; i++)
        {
            statisticDatas.Add(new StatisticData(tempList[i]));
        }
    }

    /// <summary>
    /// Rebuilds both ship lists from their union. Mod records get a fresh shipID from
    /// ModUtils.AutoAssign, the first record for each known ID becomes active, later copies of that
    /// ID are discarded, and unmatched records go inactive. A lookup that returns a record with a
    /// different ID counts as unmatched. Each in-game ship that is still missing then gets a new
    /// record, unlocked only for ID 7.
    /// </summary>
    public void OnInitAndLoadCheckShipData()
    {
        //根据可能有的ID设置列表
        List<DataShip> datas = DataShipManager.Instance().GetDataListByInGame(true);
        List<SaveDataShip> concatSaveData = saveDataShips.Concat(saveDataShipsInactive).ToList();
        //保存数据的所有船只都先失活，再根据有无分配ID重新分配
        saveDataShips.Clear();
        saveDataShipsInactive.Clear();

        //记录下已经读取的shipID
        HashSet<int> saveShipIDs = new HashSet<int>();


        concatSaveData.ForEach((save) =>
        {
            if (save.modID != null)
            {
                //自动分配ID
                save.shipID = ModUtils.AutoAssign(save.modID, save.nameInMod);
            }
            var dataShip = DataShipManager.Instance().GetDataByID(save.shipID);
            if (dataShip != null && dataShip.ID == save.shipID)
            {
                if (saveShipIDs.Contains(save.shipID))
                {
                    return;
                }

                //有，那么放入有组（实际上放入原组）
                saveShipIDs.Add(save.shipID);
                saveDataShips.Add(save);
            }
            else
            {
                //没有，那么放入无组
                saveDataShipsInactive.Add(save);
            }
        });

        //将读取到的数据的漏项加载上
        datas.ForEach((DataShip data) =>
        {
            if (!saveShipIDs.Contains(data.ID))
            {
                //无，那么已读取的列表中没有存放，则加入当前的保存文件 - 新的船只数据
                //实际上会有取出这一步，相当于根据现有数据库文件加载新的存档文件档案
                SaveDataShip saveDataShip = new SaveDataShip(data.ID, data.ID == 7, data.modID, data.nameInMod);
                saveDataShips.Add(saveDataShip);
            }
        });
    }

    /// <summary>
    /// Uses the same reconciliation as ships, except that new pilot records start locked;
    /// Pilot.UnlockByLv later unlocks them by level.
    /// </summary>
    public void OnInitAndLoadCheckPilotData()
    {
        //根据可能有的ID设置列表
        List<DataPilot> datas = DataPilotManager.Instance().GetDataListByInGame(true);

        List<SaveDataPilot> concatSaveData = saveDataPilots.Concat(saveDataPilotsInactive).ToList();
        //保存数据的所有驾驶员都先失活，再根据有无分配ID重新分配
        saveDataPilots.Clear();
        saveDataPilotsInactive.Clear();

        //记录下已经读取的驾驶员ID
        HashSet<int> saveDataPilotIDs = new HashSet<int>();

        concatSaveData.ForEach((save) =>
        {

            if (save.modID != null)
            {
                save.ID = ModUtils.AutoAssign(save.modID, save.nameInMod);
            }

            var data = DataPilotManager.Instance().GetDataByID(save.ID);
            if (data != null && data.ID == save.ID)
            {
                if (saveDataPilotIDs.Contains(save.ID))
                {
                    return;
                }

                //有，那么放入有组（实际上放入原组）
                saveDataPilotIDs.Add(save.ID);
                saveDataPilots.Add(save);
            }
            else
            {
                //没有，那么放入无组
                saveDataPilotsInactive.Add(save);
            }
        });

        //将读取到的数据的漏项加载上
        datas.ForEach((DataPilot data) =>
        {
            if (!saveDataPilotIDs.Contains(data.ID))
            {
                //无，那么已读取的列表中没有存放，则加入当前的保存文件 - 新的驾驶员数据
                //实际上会有取出这一步，相当于根据现有数据库文件加载新的存档文件档案
                SaveDataPilot saveDataPilot = new SaveDataPilot(data.ID, false, data.modID, data.nameInMod);

                saveDataPilots.Add(saveDataPilot);
            }
        });
    }

    /// <summary>
    /// Searches only the active list, so a ship that was moved to the inactive list returns null.
    /// </summary>
    public SaveDataShip GetSaveDataShip(int shipID)
    {
        foreach (var shipData in saveDataShips)
        {
            if (shipData.shipID == shipID)
            {
                return shipData;
            }
        }
        return null;
    }

    public SaveDataPilot GetSaveDataPilot(int pilotID)
    {
        foreach (var pilotData in saveDataPilots)
        {
            if (pilotData.ID == pilotID)
            {
                return pilotData;
            }
        }
        return null;
    }
}
