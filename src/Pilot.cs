/*
 * Describes a pilot loadout (pilot, ship, random talents and seed) and checks whether the current
 * save slot's totalLV and the database tables allow it. The ID property keeps the number in step
 * with the persisted save_ID, modID and nameInMod fields, and resolves mod pilots through
 * ModUtils.AutoAssign on first read. UnlockByLv and Check both read the current slot through
 * SaveManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.Extensions;
using Mods;
using Tool.Database;

public class Pilot
{
    private int _ID = -1;

    [JsonIgnore]
    public int ID
    {
        get
        {
            if (_ID == -1)
            {
                // A mod pilot's number comes from its mod identity, not from save_ID. A value of
                // -1 marks the ID as not yet resolved.
                if (modID != null)
                {
                    _ID = ModUtils.AutoAssign(modID, nameInMod);
                }
                else
                {
                    _ID = save_ID;
                }
            }

            return _ID;
        }
        set
        {
            // An unknown ID falls back to the record stored under int.MaxValue. All four identity
            // fields are then copied from the record that was found, so setting a missing ID
            // stores the fallback's ID.
            var dataPilot = DataPilotManager.Instance().GetDataByID(value);
            if (dataPilot == null)
            {
                dataPilot = DataPilotManager.Instance().GetDataByID(int.MaxValue);
            }

            _ID = dataPilot.ID;
            save_ID = dataPilot.ID;
            modID = dataPilot.modID;
            nameInMod = dataPilot.nameInMod;
        }
    }

    public int save_ID;
    public string modID;
    public string nameInMod;

    public int seed;
    public int shipID;
    public List<int> randomTalentIDs = new List<int>();


    public Pilot()
    {
    }


    /// <summary>
    /// Goes through the ID setter, so the mod identity is filled in too. The seed is reduced modulo
    /// 36; for example, 40 becomes 4.
    /// </summary>
    public Pilot(int ID,List<int> randomTalentIDs, int seed,int ship)
    {
        this.ID = ID;
        this.randomTalentIDs = randomTalentIDs;
        this.seed = seed % 36;
        shipID = ship;
    }

    /// <summary>
    /// Marks each locked pilot in the current slot's active list as unlocked once its UnlockLv is
    /// at or below totalLV, and returns only the records this call unlocked. For example, at
    /// totalLV 5 a pilot with UnlockLv 5 unlocks and one with UnlockLv 6 does not.
    /// </summary>
    public static List<DataPilot> UnlockByLv()
    {
        List<DataPilot> newUnlocks = new List<DataPilot>();

        int totalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();

        //检查驾驶员
        foreach (var item in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataPilots)
        {
            if (item.unlock)
            {
                //已经解锁了不需要再理
                continue;
            }

            var dataPilot = DataPilotManager.Instance().GetDataByID(item.ID);

            if (dataPilot != null)
            {
                if (dataPilot.UnlockLv <= totalLV)
                {
                    item.unlock = true;

                    newUnlocks.Add(dataPilot);
                }
            }
        }

        return newUnlocks;
    }

    /// <summary>
    /// Returns false on the first rule that fails, and a shipID of 0 passes at once. dataTalents
    /// holds the pilot's own talent at index 0 and the random talents at 1 and 2, and the later
    /// rules depend on that order.
    /// </summary>
    public bool Check()
    {
        //AI
        if (this.shipID == 0)
        {
            return true;
        }

        //读取了一个空的Pilot - 当做非法处理
        var dataCurrentPilot = DataPilotManager.Instance().GetDataByID(ID);
        var dataCurrentShip = DataShipManager.Instance().GetDataByID(this.shipID);
        int totalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();

        //判断舰船
        if (dataCurrentShip == null || totalLV < dataCurrentShip.UnlockLV)
        {
            return false;
        }

        //判断驾驶员
        if (dataCurrentPilot == null || totalLV < dataCurrentPilot.UnlockLv)
        {
            return false;
        }

        if (dataCurrentPilot.Pros != null && dataCurrentPilot.Pros.Length > 0)
        {
            if (!dataCurrentPilot.Pros.Contains(this.shipID))
            {
                return false;
            }
        }

        //判断天赋
        //次数判断 - 有了次数之后需要判断合法性 - 例如不允许额外的天赋（只开放两个额外的天赋）
        if (totalLV < Define.randomTalentLimit[0] && this.randomTalentIDs.Count > 0)
        {
            return false;
        }
        // Together with the check above, this limits random talents by level: none below
        // randomTalentLimit[0], at most one below randomTalentLimit[1], and never more than two.
        if (totalLV < Define.randomTalentLimit[1] && this.randomTalentIDs.Count > 1)
        {
            return false;
        }
        if (this.randomTalentIDs.Count > 2)
        {
            return false;
        }


        var dataTalents = new List<DataTalent>();

        var dataCurrentPilotTalent = DataTalentManager.Instance().GetDataByID(dataCurrentPilot.Talent);
        if (dataCurrentPilotTalent == null)
        {
            return false;
        }
        if (totalLV < dataCurrentPilotTalent.UnlockLV)
        {
            return false;
        }
        if (dataCurrentPilotTalent.Pros != null && dataCurrentPilotTalent.Pros.Length > 0)
        {
            if (!dataCurrentPilotTalent.Pros.Contains(this.shipID))
            {
                return false;
            }
        }
        dataTalents.Add(dataCurrentPilotTalent);


        //Random
        for (int i = 0; i < randomTalentIDs.Count; i++)
        {
            DataTalent dataTalent = DataTalentManager.Instance().GetDataByID(randomTalentIDs[i]);
            if (dataTalent == null)
            {
                return false;
            }

            if (totalLV < dataTalent.UnlockLV)
            {
                return false;
            }

            if (!dataTalent.InGame)
            {
                return false;
            }

            //天赋附加舰船限制
            if (dataTalent.Pros != null && dataTalent.Pros.Length > 0)
            {
                if (!dataTalent.Pros.Contains(this.shipID))
                {
                    return false;
                }
            }

            dataTalents.Add(dataTalent);
        }


        

        //禁用
        for (int i = 0; i < dataTalents.Count; i++)
        {
            // Checks every ordered pair, so a ban listed on either talent rejects the pair.
            for (int j = 0; j < dataTalents.Count; j++)
            {
                if (i == j)
                {
                    continue;
                }
                if (dataTalents[i].TalentBanList != null && dataTalents[i].TalentBanList.Length > 0)
                {
                    if (dataTalents[i].TalentBanList.Contains(dataTalents[j].ID))
                    {
                        return false;
                    }
                }
            }
        }


        // Two equal random talents fail here, but a random talent equal to the pilot's own talent
        // does not.
        if (dataTalents.Count>2)
        {
            if (dataTalents[1].ID == dataTalents[2].ID)
            {
                return false;
            }
        }


        //以下驾驶员当作特例来处理

        //野狗
        if (ID == 10012)
        {
            // Pilot 10012 needs exactly two distinct random talents, both of Negative type.
            // Anything else fails, and the rules below are never reached for this pilot.
            if (dataTalents.Count > 2 && dataTalents[1].Type == (int)DataTalent.talentType.Negative && dataTalents[2].Type == (int)DataTalent.talentType.Negative)
            {
                if (dataTalents[1].ID != dataTalents[2].ID)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //海盗头子  //特判天赋
        if (dataTalents.Count>2 && dataTalents[1].ID == 10045)
        {
            // When talent 10045 is in a random slot, the other random talent must equal the
            // pilot's own talent at index 0. This early return skips the negative-talent rule.
            return dataTalents[2].ID == dataTalents[0].ID;
        }
        if (dataTalents.Count > 2 && dataTalents[2].ID == 10045)
        {
            return dataTalents[1].ID == dataTalents[0].ID;
        }


        //一般不允许负面天赋的
        if (dataTalents.Count>1 &&  dataTalents[1].Type == (int)DataTalent.talentType.Negative)
        {
            return false;
        }


        if (dataTalents.Count>2 && dataTalents[2].Type == (int)DataTalent.talentType.Negative)
        {
            return false;
        }

        return true;
    }
}
