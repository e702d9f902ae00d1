/*
 * At the start of each player turn, fills every empty cell to the left of this unit with a
 * randomly chosen unit at this unit's level. Candidates are in-game unit data entries with Type 1
 * and GainType 0 whose Pros contain this ship's save-data id. The range effect marks the empty
 * cells on that side, and the error-cell range marks the occupied ones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Tool.Database;
using Utils;

public class Skill_EquiptLoseUnit : ShipUnitSkill, IPlayerTurnInit, IRangeEffectCell, IRangeEffectErrorCell
{
    public void OnPlayerTurnInit()
    {
        foreach (var cell in GetCellsByDir(Vector2Int.left))
        {
            // Null entries from GetCellsByDir are skipped here and in both range methods.
            if (cell == null)
            {
                continue;
            }
            if (cell.shipUnitController != null)
            {
                continue;
            }
            // The candidate list is rebuilt for each empty cell, so each cell gets its own random
            // pick.
            var datas = DataShipUnitManager.Instance().GetDataListByInGame();
            List<DataShipUnit> dataShipUnits = new List<DataShipUnit>();
            foreach (var item in datas)
            {
                if (item.Type == 1 && item.Pros.Contains(shipData.GetSaveDataID()) && item.GainType == 0)
                {
                    dataShipUnits.Add(item);
                }
            }
            ///随机一个船舰单位
            DataShipUnit dataShipUnit = dataShipUnits.GetRandom("key_" + GetType().Name);
            // A null pick leaves the cell empty and shows no skill text.
            if (dataShipUnit != null)
            {
                ((PlayerShipController)shipController).ReplaceUnit(dataShipUnit.ID, shipUnitController.unitData.lv, cell.coor);
                SkillTextFlow();
            }
        }
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        foreach (var cell in GetCellsByDir(Vector2Int.left))
        {
            if (cell == null)
            {
                continue;
            }
            if (cell.shipUnitController == null)
            {
                action(cell);
            }
        }
    }

    public void OnRangeEffectErrorCell(System.Action<ShipCell> action)
    {
        foreach (var cell in GetCellsByDir(Vector2Int.left))
        {
            if (cell == null)
            {
                continue;
            }
            if (cell.shipUnitController != null)
            {
                action(cell);
            }
        }
    }
}
