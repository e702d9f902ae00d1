/*
 * Holds one unit instance (its id, level, slot refits and a lazily cached DataShipUnit row) and
 * offers static helpers that validate refits, compute effective slot rarities, and find, change or
 * remove units among the player's equipped ship cells and inventory items. Level changes go
 * through the lv setter, which clears the cached row so the next GetData call reloads it from
 * DataShipUnitManager for the new level. Refits are an ordered list that CheckSlotRefit replays
 * against the base PowerSlot array; AddSlotRefit and AddSlotRefitType append a refit only after
 * the list including it passes that simulation. The player helpers walk equipped cells first, then
 * inventory items; those that change a unit find it by reference and then re-equip the cell or
 * raise itemRefresh so other code sees the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using LitJson.Extensions;
using Mods;
using Tool.Database;
using UnityEngine;
using Utils;

/// <summary>
/// Clone and the static Clone are shallow MemberwiseClone copies, so a copy shares the
/// slotRefitTypes and args lists and the cached DataShipUnit with its source until something
/// replaces them; CopySlotRefitTypes and RemoveHighestSlot do so for the refit list.
/// </summary>
[Serializable]
public class UnitData : ICloneable
{
    /// <summary>
    /// Row id in DataShipUnitManager; for a unit with modID set, GetData overwrites it from
    /// ModUtils.AutoAssign on every cache miss, so the stored value can change after loading.
    /// </summary>
    public int id;
    /// <summary>
    /// Every assignment, even of the same value, calls SetData() with no argument, which empties
    /// the cached row; LvUp, LvDown, SetLV and the constructors rely on this so GetData reloads the
    /// row for the new level.
    /// </summary>
    public int lv
    {
        get => _lv;
        private set
        {
            _lv = value;
            SetData();
        }
    }

    private int _lv;
    /// <summary>
    /// Refits in the order they were applied; CheckSlotRefit and GetSlotsRares replay them in this
    /// order, so order matters, e.g. for base [2] DemoteHighest then AddPurple gives [3,1], while
    /// AddPurple then DemoteHighest gives [2,2].
    /// </summary>
    public List<SlotRefitType> slotRefitTypes = new List<SlotRefitType>();
    public List<int> args = new List<int>();
    /// <summary>
    /// Stays -1 until Claim assigns a number from the shared counter.
    /// </summary>
    public int order = -1;

    public string modID; //Mod UUID
    public string nameInMod; //Ship Name in mod

    /// <summary>
    /// When non-zero, GetData builds a composite row instead of the plain (id, lv) row; JsonIgnore
    /// keeps it out of saved JSON.
    /// </summary>
    [JsonIgnore] public int simulatorLv = 0; // 模拟器分区强化等级

    /// <summary>
    /// Cache for GetData; null means not loaded yet or cleared by a level change. It is excluded
    /// from JSON, so a loaded unit always resolves its row on first use.
    /// </summary>
    [JsonIgnore] DataShipUnit dataShipUnit;

    public UnitData()
    {
    }

    /// <summary>
    /// Assigning lv through the property leaves the cache empty, so the row is resolved on the
    /// first GetData call.
    /// </summary>
    public UnitData(int id, int lv)
    {
        this.id = id;
        this.lv = lv;
    }

    /// <summary>
    /// Sets id and lv first, because the lv setter clears the cache, and only then lets SetData
    /// store the row and copy its modID and nameInMod; reversing the order would throw the row
    /// away.
    /// </summary>
    public UnitData(DataShipUnit data)
    {
        this.id = data.ID;
        this.lv = data.Lv;
        SetData(data);
    }

    public void Claim()
    {
        // Post-increment: the unit takes the current counter value and the counter advances, e.g.
        // counter 5 gives order 5 and leaves 6. WantedManager's wantedProcess must exist here.
        this.order = WantedManager.Instance().wantedProcess.Order_count++;
    }

    public object Clone()
    {
        return this.MemberwiseClone();
    }

    public static UnitData Clone(UnitData unitData)
    {
        return (UnitData)unitData.MemberwiseClone();
    }

    public static UnitData CloneUp(UnitData unitData)
    {
        // Leveling the copy runs the lv setter on the copy only, so the source keeps its level and
        // cached row; null comes back when no row exists for lv + 1. The copy still shares its
        // refit list with the source.
        UnitData clone = (UnitData)unitData.MemberwiseClone();
        if (clone.LvUp())
        {
            return clone;
        }
        else
        {
            return null;
        }
    }

    public void CloneSlotRefitsAndAdd(List<int> adds)
    {
        // Copies first so the additions land in a list owned by this object rather than one shared
        // with a MemberwiseClone source.
        CopySlotRefitTypes();
        AddSlotRefitType(adds);
    }

    public void CopySlotRefitTypes()
    {
        // New list with the same entries; after this, appending here no longer changes a clone
        // that still holds the old list.
        List<SlotRefitType> newList = new List<SlotRefitType>();
        foreach (var slotRefitType in slotRefitTypes)
        {
            newList.Add(slotRefitType);
        }
        slotRefitTypes = newList;
    }

    /// <summary>
    /// Greedy filter: each candidate is appended to the validated existing refits and kept only if
    /// CheckSlotRefit still accepts the whole list, and kept ones stay in ori so later candidates
    /// are checked beside them. Null adds or a unit with no power slots add nothing. Example: 6
    /// base slots with adds [AddBlue, RemoveLowest]: AddBlue makes 7 and is rejected, RemoveLowest
    /// leaves 5 and is kept.
    /// </summary>
    void AddSlotRefitType(List<SlotRefitType> adds)
    {
        if (adds == null) return;
        List<int> rares = UnitData.GetRares(this);
        if (rares.Count == 0) return;
        List<SlotRefitType> ori = CheckedOriRefitList(rares);
        List<SlotRefitType> fin = new List<SlotRefitType>();
        foreach (var adder in adds)
        {
            ori.Add(adder);
            if (UnitData.CheckSlotRefit(this, rares, ori))
            {
                fin.Add(adder);
            }
            else
            {
                ori.RemoveAt(ori.Count - 1);
            }
        }
        // Accepted refits are appended only after every candidate is checked, so slotRefitTypes is
        // untouched while ori is being built.
        foreach (var slotRefitType in fin)
        {
            slotRefitTypes.Add(slotRefitType);
        }
    }

    /// <summary>
    /// Same greedy filter for refits given as integer enum values, as CloneSlotRefitsAndAdd passes
    /// them.
    /// </summary>
    void AddSlotRefitType(List<int> adds)
    {
        if (adds == null) return;
        List<int> rares = UnitData.GetRares(this);
        if (rares.Count == 0) return;
        List<SlotRefitType> ori = CheckedOriRefitList(rares);
        List<SlotRefitType> fin = new List<SlotRefitType>();
        foreach (var item in adds)
        {
            // A value that matches no case in CheckSlotRefit changes no slot there and only has to
            // pass its count check.
            ori.Add((SlotRefitType)item);
            if (UnitData.CheckSlotRefit(this, rares, ori))
            {
                fin.Add((SlotRefitType)item);
            }
            else
            {
                ori.RemoveAt(ori.Count - 1);
            }
        }
        foreach (var slotRefitType in fin)
        {
            slotRefitTypes.Add(slotRefitType);
        }
    }

    public DataShipUnit GetData()
    {
        // Loads the row only on a cache miss; later calls return the cached object until the lv
        // setter or SetData clears it.
        if (dataShipUnit == null)
        {
            // Mod units are resolved from modID and nameInMod, so id is rewritten before the
            // lookups below use it.
            if (modID != null)
            {
                //Its a Mod-Ship!
                id = ModUtils.AutoAssign(modID, nameInMod);
            }
            // simulatorLv 0 means the plain row for (id, lv).
            if (simulatorLv == 0)
            {
                SetData(GetDataShipUnit(id, lv));
            }
            else
            {
                // 獲取11825號單位的數據作為基礎
                DataShipUnit baseUnit = GetDataShipUnit(11825, simulatorLv);
                // 獲取當前單位的數據
                DataShipUnit currentUnit = GetDataShipUnit(id, lv);

                // 創建新的DataShipUnit實例
                DataShipUnit newDataShipUnit = new DataShipUnit();

                // Fields named here come from the base row at simulatorLv and every other public
                // instance field from this unit's own row. Properties are not copied by this loop,
                // and reference-type values are copied as references, so the composite shares them
                // with the rows they came from.
                var skipList = new List<string>() { "ModPath", "SpritePath", "PowerSlot" };

                // 使用反射將currentUnit的字段複製到newDataShipUnit上，但skipList中的字段取自baseUnit
                foreach (var field in typeof(DataShipUnit).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                {
                    if (skipList.Contains(field.Name))
                    {
                        field.SetValue(newDataShipUnit, field.GetValue(baseUnit));
                    }
                    else
                    {
                        field.SetValue(newDataShipUnit, field.GetValue(currentUnit));
                    }
                }

                // 按照原本的邏輯將newDataShipUnit設置為dataShipUnit
                SetData(newDataShipUnit);
            }
        }
        // A miss leaves the cache null, so every later call repeats the lookup and logs again, and
        // callers receive null.
        if (dataShipUnit == null)
        {

            Debug.LogError("Unit not found. ID: " + id);
        }
        return dataShipUnit;
    }

    /// <summary>
    /// Uncached level-1 lookup for the current id; it ignores simulatorLv, does not resolve mod ids
    /// and leaves the cache alone.
    /// </summary>
    public DataShipUnit GetDataLV1()
    {
        return GetDataShipUnit(id, 1);
    }

    /// <summary>
    /// Null only clears the cache and keeps modID and nameInMod, so a mod unit can still be
    /// re-resolved on the next GetData; a row also overwrites both fields from that row.
    /// </summary>
    public void SetData(DataShipUnit data = null)
    {
        dataShipUnit = data;
        if (data == null) return;
        modID = dataShipUnit.modID;
        nameInMod = dataShipUnit.nameInMod;
    }

    /// <summary>
    /// Base EquiptLimit plus one per AddEquiptLimit and minus one per SubEquiptLimit among the
    /// stored refits, unclamped and without the CheckedOriRefitList filter; e.g. base 3 with [Add,
    /// Add, Sub] gives 4, and base 0 with one Sub gives -1.
    /// </summary>
    public int GetEquiptLimit()
    {
        int add = 0;
        foreach (var slotRefitType in slotRefitTypes)
        {
            switch (slotRefitType)
            {
                case SlotRefitType.AddEquiptLimit:
                    add += 1;
                    break;

                case SlotRefitType.SubEquiptLimit:
                    add -= 1;
                    break;
            }
        }
        return GetData().EquiptLimit + add;
    }

    /// <summary>
    /// Advances only when a row for exactly lv + 1 exists, so a gap in the table (levels 1 and 3
    /// only) blocks leveling up from 1.
    /// </summary>
    public bool LvUp()
    {
        if (CheckLvUpable())
        {
            lv++;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mirror of LvUp: needs a row for exactly lv - 1.
    /// </summary>
    public bool LvDown()
    {
        if (CheckLvDownable())
        {
            lv--;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets level 1 without consulting the table, unlike SetLV.
    /// </summary>
    public void SetLV1()
    {
        lv = 1;
    }

    /// <summary>
    /// Treats the last row's Lv as the highest and the first row's as the lowest and clamps to
    /// them; e.g. rows 1 to 3 turn 5 into 3 and 0 into 1. A value between the bounds is kept even
    /// if no row has that level.
    /// </summary>
    public void SetLV(int setLV)
    {
        var listDataShipUnit = DataShipUnitManager.Instance().GetDataListByID(id);
        if (listDataShipUnit[listDataShipUnit.Count - 1].Lv < setLV)
        {
            setLV = listDataShipUnit[listDataShipUnit.Count - 1].Lv;
        }
        else if (listDataShipUnit[0].Lv > setLV)
        {
            setLV = listDataShipUnit[0].Lv;
        }
        lv = setLV;
    }

    /// <summary>
    /// Linear scan over this id's rows that reads only id and lv, so it never loads the cache or
    /// resolves a mod id first.
    /// </summary>
    public bool CheckLvUpable()
    {
        var listDataShipUnit = DataShipUnitManager.Instance().GetDataListByID(id);
        foreach (var dataShipUnit in listDataShipUnit)
        {
            if (dataShipUnit.Lv == lv + 1)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckLvDownable()
    {
        var listDataShipUnit = DataShipUnitManager.Instance().GetDataListByID(id);
        foreach (var dataShipUnit in listDataShipUnit)
        {
            if (dataShipUnit.Lv == lv - 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Static form of CheckLvUpable for callers that only hold the unit.
    /// </summary>
    public static bool CheckUpgradeable(UnitData unitData)
    {
        if (unitData.CheckLvUpable())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Base slot rarities straight from PowerSlot with no refits applied; every refit check replays
    /// from this list, while GetSlotsRares gives the refitted view.
    /// </summary>
    public static List<int> GetRares(UnitData unitData)
    {
        List<int> rares = new List<int>();
        for (int i = 0; i < unitData.GetData().PowerSlot.Length; i++)
        {
            rares.Add(unitData.GetData().PowerSlot[i]);
        }
        return rares;
    }

    /// <summary>
    /// Replays the stored refits in order and keeps each one only if the list so far, including it,
    /// passes CheckSlotRefit; rejected entries drop out of the result but stay in slotRefitTypes.
    /// Each step re-simulates from the base slots, so cost grows with the square of the refit
    /// count. Example: 6 base slots with stored [AddBlue, RemoveLowest] yields [RemoveLowest].
    /// </summary>
    public List<SlotRefitType> CheckedOriRefitList(List<int> rares)
    {
        List<SlotRefitType> oriRefits = new List<SlotRefitType>();
        foreach (var slotRefitType in slotRefitTypes)
        {
            oriRefits.Add(slotRefitType);
            if (!UnitData.CheckSlotRefit(this, rares, oriRefits))
            {
                oriRefits.RemoveAt(oriRefits.Count - 1);
            }
        }
        return oriRefits;
    }

    /// <summary>
    /// Dry run of adding refits: it applies AddSlotRefitType's greedy filter to a copy and leaves
    /// slotRefitTypes unchanged. A unit with no power slots gives false, as does a call where none
    /// of adds is accepted; otherwise the final whole-list check decides.
    /// </summary>
    public static bool CheckSlotRefitable(UnitData unitData, List<int> adds)
    {
        if (unitData.GetData().PowerSlot.Length <= 0)
        {
            return false;
        }
        List<int> rares = new List<int>();
        for (int i = 0; i < unitData.GetData().PowerSlot.Length; i++)
        {
            rares.Add(unitData.GetData().PowerSlot[i]);
        }
        if (rares.Count == 0)
        {
            return false;
        }
        List<SlotRefitType> oriRefits = unitData.CheckedOriRefitList(rares);
        // Length before the adds are tried; an unchanged length means every add was rejected.
        int oriC = oriRefits.Count;
        foreach (var add in adds)
        {
            oriRefits.Add((SlotRefitType)add);
            if (!UnitData.CheckSlotRefit(unitData, rares, oriRefits))
            {
                oriRefits.RemoveAt(oriRefits.Count - 1);
            }
        }
        //查看塑性刀是否起作用
        if (oriC == oriRefits.Count)
        {
            return false;
        }
        //查看Unit的橙色槽和刀数相加是否大于6
        if (CheckSlotRefit(unitData, rares, oriRefits))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Validates a complete list as given against the base slots, without CheckedOriRefitList's
    /// per-entry filtering, so one invalid entry fails the whole list.
    /// </summary>
    public static bool CheckSlotRefitChangeable(UnitData unitData, List<SlotRefitType> total)
    {
        if (unitData.GetData().PowerSlot.Length <= 0)
        {
            return false;
        }
        List<int> rares = new List<int>();
        for (int i = 0; i < unitData.GetData().PowerSlot.Length; i++)
        {
            rares.Add(unitData.GetData().PowerSlot[i]);
        }
        if (rares.Count == 0)
        {
            return false;
        }
        //查看Unit的橙色槽和刀数相加是否大于6
        if (CheckSlotRefit(unitData, rares, total))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Draws a random bundle from RandomRefits after pruning the bundle indices that the unit's
    /// genera, type or effective slots rule out. It repeats until a bundle passes
    /// CheckSlotRefitChangeable or 10001 attempts have run, then hands the last bundle to
    /// AddSlotRefitType, which keeps only the members that fit beside the existing refits.
    /// </summary>
    public static void UnitGetGoodRefits(UnitData unitData)
    {
        bool correct = false;
        List<SlotRefitType> refits = null;
        int count = 0;
        // Nothing in this loop alters the unit's level or refits, so the pruning result is the
        // same every attempt and only the random pick differs.
        do
        {
            // Indices 0 to 7 map to RandomRefits bundles; 8 and 9 (RemoveHighest, RemoveLowest)
            // join only for genera 1 with more than one effective slot.
            List<int> randomList = new List<int>();
            for (int i = 0; i < 8; i++)
            {
                randomList.Add(i);
            }
            var dataShipUnit = unitData.GetData();

            int random;
            //扣除完全不可能产生的塑性刀
            if (dataShipUnit.Genera.Contains(1))
            {
                randomList.Remove(0);
                randomList.Remove(1);
                if (GetSlotsRares(unitData).Count > 1)
                {
                    randomList.Add(8);
                    randomList.Add(9);
                }
            }

            // Type 2 drops every bundle containing AddPowerAdded (5, 6, 7); CheckSlotRefit accepts
            // that refit only for Type 1.
            if (dataShipUnit.Type == 2)
            {
                randomList.Remove(5);
                randomList.Remove(6);
                randomList.Remove(7);
            }

            // At 6 or more effective slots another slot would exceed CheckSlotRefit's limit, so
            // the add bundles 0 and 1 are removed.
            if (GetSlotsRares(unitData).Count > 5)
            {
                randomList.Remove(0);
                randomList.Remove(1);
            }
            // rareCount sums every slot's steps above rarity 1, i.e. how many DemoteHighest can
            // still lower something; e.g. [3,2,1] gives 6 - 3 = 3 and keeps all demote bundles,
            // while [2,1] gives 1 and removes bundles 3 and 4.
            int rareCount = 0;
            foreach (var rare in GetSlotsRares(unitData))
            {
                rareCount += rare;
            }
            rareCount -= GetSlotsRares(unitData).Count;
            if (rareCount < 3)
            {
                randomList.Remove(4);
            }
            if (rareCount < 2)
            {
                randomList.Remove(3);
            }
            if (rareCount < 1)
            {
                randomList.Remove(2);
                randomList.Remove(6);
            }
            // Because the pool is the same every attempt, an empty pool shows up on the first
            // attempt and leaves refits null, which AddSlotRefitType ignores.
            if (randomList.Count == 0)
            {
                break;
            }
            random = randomList[UtilsClass.RandomRange(0, randomList.Count, "poll_good_refit")];
            refits = RandomRefits(random);
            // Checks the bundle alone against the base slots, not combined with the stored refits;
            // the combination is filtered afterwards in AddSlotRefitType.
            correct = CheckSlotRefitChangeable(unitData, refits);
            count++;
        }
        while (count <= 10000 && !correct);
        // Runs even when no attempt passed, so the last drawn bundle is still offered, entry by
        // entry, to the greedy filter.
        unitData.AddSlotRefitType(refits);
    }

    /// <summary>
    /// Fixed table from pool index to refit bundle; an index outside 0 to 9 gives an empty list,
    /// which CheckSlotRefitChangeable accepts for a unit with power slots.
    /// </summary>
    private static List<SlotRefitType> RandomRefits(int index)
    {
        List<SlotRefitType> refits = new List<SlotRefitType>();
        if (index == 0)
        {
            refits.Add(SlotRefitType.AddBlue);
        }
        else if (index == 1)
        {
            refits.Add(SlotRefitType.AddPurple);
        }
        else if (index == 2)
        {
            refits.Add(SlotRefitType.DemoteHighest);
        }
        else if (index == 3)
        {
            refits.Add(SlotRefitType.DemoteHighest);
            refits.Add(SlotRefitType.DemoteHighest);
        }
        else if (index == 4)
        {
            refits.Add(SlotRefitType.DemoteHighest);
            refits.Add(SlotRefitType.DemoteHighest);
            refits.Add(SlotRefitType.DemoteHighest);
        }
        else if (index == 5)
        {
            refits.Add(SlotRefitType.AddPowerAdded);
        }
        else if (index == 6)
        {
            refits.Add(SlotRefitType.AddPowerAdded);
            refits.Add(SlotRefitType.DemoteHighest);
        }
        else if (index == 7)
        {
            refits.Add(SlotRefitType.AddPowerAdded);
            refits.Add(SlotRefitType.AddPowerAdded);
        }
        else if (index == 8)
        {
            refits.Add(SlotRefitType.RemoveHighest);
        }
        else if (index == 9)
        {
            refits.Add(SlotRefitType.RemoveLowest);
        }
        return refits;
    }

    /// <summary>
    /// Simulates the refits in order on a copy of slots and fails as soon as a step leaves more
    /// than 6 slots, removes from an empty list, or applies AddPowerAdded to a unit whose Type is
    /// not 1. Refits with no case here, such as DemoteHighest and the equip-limit ones, change
    /// nothing and only face the count check.
    /// </summary>
    private static bool CheckSlotRefit(UnitData unitData, List<int> slots, List<SlotRefitType> total)
    {
        List<int> newSlots = new List<int>(slots);
        foreach (var refit in total)
        {
            switch (refit)
            {
                case SlotRefitType.AddWhite:
                    // Adds are allowed at up to 6 slots, so a seventh can be added and is then
                    // caught by the count check below; 6 slots plus AddWhite fails the whole list
                    // instead of skipping the add.
                    if (newSlots.Count <= 6)
                    {
                        newSlots.Add(1);
                    }
                    break;

                case SlotRefitType.AddBlue:
                    if (newSlots.Count <= 6)
                    {
                        newSlots.Add(2);
                    }
                    break;

                case SlotRefitType.AddPurple:
                    if (newSlots.Count <= 6)
                    {
                        newSlots.Add(3);
                    }
                    break;

                // Duplicates the current maximum, which the descending sort puts at index 0; e.g.
                // [1,3,2] becomes [3,2,1,3].
                case SlotRefitType.AddHighest:
                    if (newSlots.Count <= 6 && newSlots.Count > 0)
                    {
                        newSlots = newSlots.OrderByDescending(item => item).ToList();
                        newSlots.Add(newSlots[0]);
                    }
                    break;

                // Duplicates the current minimum, the last element after the descending sort.
                case SlotRefitType.AddLowest:
                    if (newSlots.Count <= 6 && newSlots.Count > 0)
                    {
                        newSlots = newSlots.OrderByDescending(item => item).ToList();
                        newSlots.Add(newSlots[newSlots.Count - 1]);
                    }
                    break;

                case SlotRefitType.RemoveHighest:
                    if (newSlots.Count > 0)
                    {
                        newSlots = newSlots.OrderByDescending(item => item).ToList();
                        newSlots.RemoveAt(0);
                    }
                    else
                    {
                        return false;
                    }
                    break;

                case SlotRefitType.RemoveLowest:
                    if (newSlots.Count > 0)
                    {
                        newSlots = newSlots.OrderByDescending(item => item).ToList();
                        newSlots.RemoveAt(newSlots.Count - 1);
                    }
                    else
                    {
                        return false;
                    }
                    break;

                // Changes no slot; it only restricts which unit types may carry it.
                case SlotRefitType.AddPowerAdded:
                    if (unitData.GetData().Type != 1)
                    {
                        return false;
                    }
                    break;

                // Empties the list, so a later RemoveHighest or RemoveLowest in the same list
                // fails.
                case SlotRefitType.ClearSlot:
                    newSlots.Clear();
                    break;
            }
            // Re-sorting after each step keeps the order the Highest and Lowest cases expect. The
            // count check runs per step, so an intermediate overflow fails even if a later remove
            // would bring the count back to 6.
            newSlots = newSlots.OrderByDescending(item => item).ToList();
            if (newSlots.Count > 6)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Effective slot rarities after every stored refit, unfiltered, with limits unlike
    /// CheckSlotRefit: fixed-color adds need fewer than 6 slots and a non-empty base, over-limit
    /// adds are skipped instead of failing, and DemoteHighest is applied here. Example: PowerSlot
    /// [2,3] with [DemoteHighest, AddWhite] gives [2,2] and then [2,2,1].
    /// </summary>
    public static List<int> GetSlotsRares(UnitData unitData)
    {
        List<int> rares = new List<int>();
        for (int i = 0; i < unitData.GetData().PowerSlot.Length; i++)
        {
            rares.Add(unitData.GetData().PowerSlot[i]);
        }
        int ori = rares.Count;//刀数为0，即没有核心时，无法进行刀型转化

        foreach (var refit in unitData.slotRefitTypes)
        {
            switch (refit)
            {
                case SlotRefitType.AddWhite:
                    if (rares.Count < 6 && ori != 0)
                    {
                        rares.Add(1);
                    }
                    break;

                case SlotRefitType.AddBlue:
                    if (rares.Count < 6 && ori != 0)
                    {
                        rares.Add(2);
                    }
                    break;

                case SlotRefitType.AddPurple:
                    if (rares.Count < 6 && ori != 0)
                    {
                        rares.Add(3);
                    }
                    break;

                case SlotRefitType.AddHighest:
                    if (rares.Count < 6 && rares.Count > 0)
                    {
                        rares = rares.OrderByDescending(item => item).ToList();
                        rares.Add(rares[0]);
                    }
                    break;

                case SlotRefitType.AddLowest:
                    if (rares.Count < 6 && rares.Count > 0)
                    {
                        rares = rares.OrderByDescending(item => item).ToList();
                        rares.Add(rares[rares.Count - 1]);
                    }
                    break;

                case SlotRefitType.RemoveHighest:
                    // Skipped when the list is empty, including when ori == 0.
                    if (rares.Count > 0)
                    {
                        rares = rares.OrderByDescending(item => item).ToList();
                        rares.RemoveAt(0);
                    }
                    break;

                case SlotRefitType.RemoveLowest:
                    if (rares.Count > 0)
                    {
                        rares = rares.OrderByDescending(item => item).ToList();
                        rares.RemoveAt(rares.Count - 1);
                    }
                    break;

                // Lowers the highest slot by one unless it is already 1; e.g. [3,3,1] becomes
                // [2,3,1], then [3,2,1] after the sort below.
                case SlotRefitType.DemoteHighest:
                    if (rares.Count > 0)
                    {
                        rares = rares.OrderByDescending(item => item).ToList();
                        if (rares[0] > 1)
                        {
                            rares[0] = rares[0] - 1;
                        }
                    }
                    break;

                case SlotRefitType.ClearSlot:
                    rares.Clear();
                    break;
            }
            // Sorting happens only inside this loop, so with no stored refits the result keeps
            // PowerSlot's order; with at least one it is descending.
            rares = rares.OrderByDescending(item => item).ToList();
        }

        return rares;
    }

    /// <summary>
    /// Collapses runs of adjacent equal refits into one translated entry with a ×count suffix,
    /// while equal refits that are not adjacent stay separate; e.g. [AddBlue, AddBlue, AddPurple,
    /// AddBlue] gives Blue×2, Purple, Blue.
    /// </summary>
    public static List<string> GetRefitStrings(UnitData unitData)
    {
        List<string> strs = new List<string>();
        for (int i = 0; i < unitData.slotRefitTypes.Count; i++)
        {
            int num = 0;
            UnitData.CheckHowManySame(unitData.slotRefitTypes, i, ref num);
            if (num > 0)
            {
                strs.Add(LeanLocalization.GetTranslationText(UnitData.GetRefitString(unitData.slotRefitTypes[i])) + "×" + (num + 1).ToString());
                // Skips the repeats just counted; with the loop's own increment, the next index is
                // the first different refit.
                i += num;
            }
            else
            {
                strs.Add(LeanLocalization.GetTranslationText(UnitData.GetRefitString(unitData.slotRefitTypes[i])));
            }
        }
        return strs;
    }

    /// <summary>
    /// Adds to num the length of the run of equal entries following index, stopping at the first
    /// difference or the list end. index must lie inside the list, and the caller starts num at 0.
    /// Recursion depth equals the run length.
    /// </summary>
    public static void CheckHowManySame(List<SlotRefitType> slotRefits, int index, ref int num)
    {
        if (slotRefits.Count == index + 1)
        {
            return;
        }
        if (slotRefits[index] == slotRefits[index + 1])
        {
            num += 1;
            UnitData.CheckHowManySame(slotRefits, index + 1, ref num);
        }
    }

    /// <summary>
    /// Maps a refit to its localization key; values without a case return null.
    /// </summary>
    public static string GetRefitString(SlotRefitType refitType)
    {
        switch (refitType)
        {
            case SlotRefitType.AddWhite:
                return "UnitData/SlotRefit_White";
            case SlotRefitType.AddBlue:
                return "UnitData/SlotRefit_Blue";
            case SlotRefitType.AddPurple:
                return "UnitData/SlotRefit_Purple";
            case SlotRefitType.AddHighest:
                return "UnitData/SlotRefit_AddHeighest";
            case SlotRefitType.AddLowest:
                return "UnitData/SlotRefit_AddLowest";
            case SlotRefitType.RemoveHighest:
                return "UnitData/SlotRefit_RemoveHighest";
            case SlotRefitType.RemoveLowest:
                return "UnitData/SlotRefit_RemoveLowest";
            case SlotRefitType.DemoteHighest:
                return "UnitData/SlotRefit_DemoteHighest";
            case SlotRefitType.AddEquiptLimit:
                return "UnitData/SlotRefit_AddEquiptLimit";
            case SlotRefitType.SubEquiptLimit:
                return "UnitData/SlotRefit_SubEquiptLimit";
            case SlotRefitType.Duplicate:
                return "UnitData/SlotRefit_Duplicate";
            case SlotRefitType.AddPowerAdded:
                return "UnitData/SlotRefit_AddPowerAdded";
            case SlotRefitType.ClearSlot:
                return "UnitData/SlotRefit_ClearSlot";
            default:
                return null;
        }
    }

    /// <summary>
    /// Equipped units first, then inventory units, each kept when a row for its next level exists;
    /// the results are the live instances, not copies.
    /// </summary>
    public static List<UnitData> GetUpgradeableUnitData()
    {
        List<UnitData> upgradeableUnitDatas = new List<UnitData>();
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData.CheckLvUpable())
            {
                upgradeableUnitDatas.Add(shipCell.unitData);
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData.CheckLvUpable())
            {
                upgradeableUnitDatas.Add(itemUnit.unitData);
            }
        }
        return upgradeableUnitDatas;
    }

    /// <summary>
    /// Same equipped-then-inventory scan and CheckLvDownable test, returning a count instead of a
    /// list.
    /// </summary>
    public static int CheckDegradeableNum()
    {
        int num = 0;
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData.CheckLvDownable())
            {
                num++;
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData.CheckLvDownable())
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Counts units whose current-level row has Rare equal to rare; calling GetData fills each
    /// unit's cache along the way.
    /// </summary>
    public static int CheckRareNum(int rare)
    {
        int num = 0;
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData.GetData().Rare == rare)
            {
                num++;
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData.GetData().Rare == rare)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Reference comparison, so a clone with the same id and level does not count as equipped;
    /// inventory is not searched.
    /// </summary>
    public static bool IsEquipted(UnitData unitData)
    {
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData == unitData)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Live references in equipped-then-inventory order, with no filtering.
    /// </summary>
    public static List<UnitData> GetPlayerUnits()
    {
        List<UnitData> units = new List<UnitData>();
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            units.Add(shipCell.unitData);
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            units.Add(itemUnit.unitData);
        }
        return units;
    }

    /// <summary>
    /// Tests for level exactly 1, whatever the table's lowest level is.
    /// </summary>
    public static List<UnitData> GetPlayerUnitsByUnupgraded()
    {
        List<UnitData> units = new List<UnitData>();
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData.lv == 1)
            {
                units.Add(shipCell.unitData);
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData.lv == 1)
            {
                units.Add(itemUnit.unitData);
            }
        }
        return units;
    }

    /// <summary>
    /// Counterpart of the method above for levels above 1.
    /// </summary>
    public static List<UnitData> GetPlayerUnitsByUpgraded()
    {
        List<UnitData> units = new List<UnitData>();
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData.lv > 1)
            {
                units.Add(shipCell.unitData);
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData.lv > 1)
            {
                units.Add(itemUnit.unitData);
            }
        }
        return units;
    }
    /// <summary>
    /// Genera is tested with Contains on each unit's current-level row.
    /// </summary>
    public static List<UnitData> GetPlayerUnitsByGenera(int genera)
    {
        List<UnitData> units = new List<UnitData>();
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData.GetData().Genera.Contains(genera))
            {
                units.Add(shipCell.unitData);
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData.GetData().Genera.Contains(genera))
            {
                units.Add(itemUnit.unitData);
            }
        }
        return units;
    }

    /// <summary>
    /// Equipped units level up in place and are re-equipped so the cell picks up the new row, even
    /// when LvUp finds no next level; inventory units go through ItemUnit.LvUp with triggerEvent.
    /// Both branches return, so the closing sound plays only when the unit is in neither
    /// collection, and the equipped branch ignores triggerEvent.
    /// </summary>
    public static void UpgradePlayerUnit(UnitData unitData, bool triggerEvent = true)
    {
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData == unitData)
            {
                shipCell.unitData.LvUp();
                shipCell.EquipShipUnit(shipCell.unitData, true, true);
                return;
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData == unitData)
            {
                itemUnit.LvUp(triggerEvent);
                return;
            }
        }
        if (triggerEvent) AudioManager.Instance().PlaySound(FilePath.sound + "Upgrade_2");
    }

    /// <summary>
    /// Levels down in place; inventory units also raise refreshInventory and itemRefresh so
    /// listeners redraw. A unit with no lower row keeps its level but is still re-equipped or
    /// refreshed.
    /// </summary>
    public static void DegradePlayerUnit(UnitData unitData)
    {
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData == unitData)
            {
                shipCell.unitData.LvDown();
                shipCell.EquipShipUnit(shipCell.unitData, true, true);
                return;
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData == unitData)
            {
                itemUnit.unitData.LvDown();
                EventCenter.Instance().EventTrigger(EventName.refreshInventory);
                EventCenter.Instance().EventTrigger<ItemUnit>(EventName.itemRefresh, itemUnit);
                return;
            }
        }
    }

    /// <summary>
    /// Swaps the object held by the matching cell or item for changeUnitData, then re-equips the
    /// cell or raises itemRefresh. Passing the same reference does nothing, which is why
    /// RemoveHighestSlot passes in a clone. The early returns mean the sound is reached only when
    /// no match is found.
    /// </summary>
    public static void RefreshPlayerUnit(UnitData unitData, UnitData changeUnitData, string sound = null)
    {
        if (unitData == changeUnitData)
        {
            return;
        }
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData == unitData)
            {
                shipCell.unitData = changeUnitData;
                shipCell.EquipShipUnit(shipCell.unitData, true, true);
                return;
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData == unitData)
            {
                itemUnit.unitData = changeUnitData;
                EventCenter.Instance().EventTrigger<ItemUnit>(EventName.itemRefresh, itemUnit);
                return;
            }
        }
        if (sound == null)
        {
            AudioManager.Instance().PlaySound(FilePath.sound + "Upgrade_2");
        }
        else
        {
            AudioManager.Instance().PlaySound(sound);
        }
    }

    /// <summary>
    /// Pushes a unit that was changed in place, without swapping the object, through the same
    /// re-equip or itemRefresh path.
    /// </summary>
    public static void RefreshPlayerUnit(UnitData unitData, string sound = null)
    {
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData == unitData)
            {
                shipCell.EquipShipUnit(shipCell.unitData, true, true);
                return;
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData == unitData)
            {
                EventCenter.Instance().EventTrigger<ItemUnit>(EventName.itemRefresh, itemUnit);
                return;
            }
        }
        if (sound == null)
        {
            AudioManager.Instance().PlaySound(FilePath.sound + "Upgrade_2");
        }
        else
        {
            AudioManager.Instance().PlaySound(sound);
        }
    }

    /// <summary>
    /// An equipped unit is unequipped and a removeItem event carries it; an inventory unit goes
    /// through ItemManager.RemoveItem. A unit found in neither is ignored.
    /// </summary>
    public static void RemovePlayerUnit(UnitData unitData)
    {
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData == unitData)
            {
                // Captured before EquipShipUnit(null, ...) so the event receives the removed unit
                // whatever unequipping does to the cell.
                var unit = shipCell.unitData;
                shipCell.EquipShipUnit(null, true, true);
                EventCenter.Instance().EventTrigger<UnitData>(EventName.removeItem, unit);
                return;
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData == unitData)
            {
                ItemManager.Instance().RemoveItem(itemUnit);
                return;
            }
        }
    }
    /// <summary>
    /// Units with at least one stored refit, counted before any CheckSlotRefit filtering.
    /// </summary>
    public static List<UnitData> GetPlayerSlotRefitedUnitData()
    {
        List<UnitData> upgradeableUnitDatas = new List<UnitData>();
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData.slotRefitTypes.Count > 0)
            {
                upgradeableUnitDatas.Add(shipCell.unitData);
            }
        }
        foreach (var itemUnit in ItemManager.Instance().itemUnits)
        {
            if (itemUnit.unitData.slotRefitTypes.Count > 0)
            {
                upgradeableUnitDatas.Add(itemUnit.unitData);
            }
        }
        return upgradeableUnitDatas;
    }

    /// <summary>
    /// Appends one refit when it passes CheckSlotRefit after the validated existing refits and
    /// otherwise leaves the list alone, while the reform sound plays either way. Equipped units are
    /// then re-equipped and return, so only a unit that is not equipped reaches the upgrade sound.
    /// A unit with no power slots returns before any sound.
    /// </summary>
    public static void AddSlotRefit(UnitData unitData, SlotRefitType slotRefitType)
    {
        List<int> rares = UnitData.GetRares(unitData);
        if (rares.Count == 0) return;
        List<SlotRefitType> oriRefits = unitData.CheckedOriRefitList(rares);

        oriRefits.Add(slotRefitType);
        if (UnitData.CheckSlotRefit(unitData, rares, oriRefits))
            unitData.slotRefitTypes.Add(slotRefitType);
        AudioManager.Instance().PlaySound(FilePath.sound + "Slot/Slot_Reform");
        foreach (var shipCell in ShipDatasManager.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (shipCell.unitData == unitData)
            {
                shipCell.EquipShipUnit(shipCell.unitData, true, true);
                return;
            }
        }
        AudioManager.Instance().PlaySound(FilePath.sound + "Upgrade_2");
    }

    /// <summary>
    /// Puts the stored refits plus count RemoveHighest entries on a clone and swaps the clone in
    /// through RefreshPlayerUnit, so the original object is untouched and anyone holding it keeps
    /// the old refits. The new entries skip CheckSlotRefit, and GetSlotsRares ignores removals once
    /// the list is empty. A count of 0 still swaps in an identical clone.
    /// </summary>
    public static void RemoveHighestSlot(UnitData unitData, int count = 1)
    {
        if (count < 0)
        {
            return;
        }
        // A fresh list, because a MemberwiseClone would otherwise share the original's list and
        // change it too.
        List<SlotRefitType> list = new List<SlotRefitType>();
        foreach (var slotRefitType in unitData.slotRefitTypes)
        {
            list.Add(slotRefitType);
        }
        for (int i = 0; i < count; i++)
        {
            list.Add(SlotRefitType.RemoveHighest);
        }
        UnitData changeUnitData = UnitData.Clone(unitData);
        changeUnitData.slotRefitTypes = list;
        UnitData.RefreshPlayerUnit(unitData, changeUnitData);
    }

    /// <summary>
    /// 根据id和等级获取DataShipUnit表中的数据，若该数据不存在则返回null
    /// </summary>
    public static DataShipUnit GetDataShipUnit(int ID, int LV)
    {
        foreach (var dataShipUnit in DataShipUnitManager.Instance().GetDataListByID(ID))
        {
            if (dataShipUnit.Lv == LV)
            {
                return dataShipUnit;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new unit at LV when any entry in the wanted pool has this ID; otherwise null, and
    /// also null when no wantedProcess exists. LV is not checked against the pool or the table, so
    /// an unknown level only shows when GetData returns null.
    /// </summary>
    public static UnitData GetUnitDataFromPool(int ID, int LV)
    {
        if (WantedManager.Instance().wantedProcess == null)
        {
            return null;
        }
        foreach (var data in WantedManager.Instance().wantedProcess.shipUnitPool)
        {
            if (data.ID == ID)
            {
                return new UnitData(ID, LV);
            }
        }
        return null;
    }

    /// <summary>
    /// Translates the description key and fills its placeholders with the Propertys values first
    /// and then Args; e.g. two property values and Args [5] make {0} and {1} the properties and {2}
    /// the 5. Literal backslash-n sequences become newlines, and a format error logs the unit ID
    /// and is rethrown.
    /// </summary>
    public static string FormatDescription(DataShipUnit dataShipUnit)
    {
        string description = LeanLocalization.GetTranslationText(dataShipUnit.Description);
        // ArrayList.Adapter(...).ToArray(typeof(object)) boxes the values into an object[] so
        // string.Format receives them as separate arguments.
        object[] array = System.Collections.ArrayList.Adapter(dataShipUnit.Propertys.Values.ToArray()).ToArray(typeof(object)) as object[];
        object[] array2 = (System.Collections.ArrayList.Adapter(dataShipUnit.Args).ToArray(typeof(object)) as object[]);
        object[] args = array.Concat(array2).ToArray();
        try
        {
            return string.Format(description, args).Replace("\\n", "\n");
        }
        catch (Exception)
        {
            UnityEngine.Debug.LogError(dataShipUnit.ID);
            throw;
        }
    }

    /// <summary>
    /// Same argument order, but the format string is the text already in the TextMeshProUGUI rather
    /// than a translation, and a failure logs both the ID and that text.
    /// </summary>
    public static string FormatDescription(TMPro.TextMeshProUGUI text, DataShipUnit dataShipUnit)
    {
        object[] array = System.Collections.ArrayList.Adapter(dataShipUnit.Propertys.Values.ToArray()).ToArray(typeof(object)) as object[];
        object[] array2 = (System.Collections.ArrayList.Adapter(dataShipUnit.Args).ToArray(typeof(object)) as object[]);
        object[] args = array.Concat(array2).ToArray();
        try
        {
            return string.Format(text.text, args).Replace("\\n", "\n");
        }
        catch (Exception)
        {
            DebugLog.LogError(dataShipUnit.ID);
            Debug.LogError(text.text);
            throw;
        }
    }

    /// <summary>
    /// Uses the skill's dynamic values and then the row's Args as arguments, leaving out the row's
    /// Propertys; with no dynamic values it falls back to the row overload. E.g. dynamic values 10,
    /// 20 and Args [3] give {0}=10, {1}=20, {2}=3. Format errors here are not caught or logged.
    /// </summary>
    public static string FormatDescription(TMPro.TextMeshProUGUI text, ShipUnitSkill skill)
    {
        List<int> args = new List<int>();
        foreach (var item in skill.dynamicValues)
        {
            args.Add(item.Value.Value);
        }
        if (args.Count == 0) return FormatDescription(text, skill.dataShipUnit);
        for (int i = 0; i < skill.dataShipUnit.Args.Length; i++)
        {
            args.Add(skill.dataShipUnit.Args[i]);
        }

        return string.Format(text.text, (System.Collections.ArrayList.Adapter(args).ToArray(typeof(object)) as object[])).Replace("\\n", "\n");
    }
}
