using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks the cells a hovered skill reaches: the skill names them through its IRangeEffect*
/// interfaces, and each gets a marker prefab (FilePath.rangeEffect for targets, rangeEffectError
/// for misjudged ones, rangeEffectSelf for the skill's own side). Only one skill's markers show at
/// a time.
/// </summary>
public class RangeEffectManager : Singleton<RangeEffectManager>
{
    private List<GameObject> rangeEffects = new List<GameObject>();

    /// <summary>
    /// Replaces the markers shown with those of skill; a skill with none of the interfaces only
    /// clears them.
    /// </summary>
    public void SetRangeEffect(object skill)
    {
        ClearRangeEffect();
        if (skill is IRangeEffectUnit)
        {
            (skill as IRangeEffectUnit).OnRangeEffectUnit(UnitAction(FilePath.rangeEffect));
        }
        if (skill is IRangeEffectCell)
        {
            (skill as IRangeEffectCell).OnRangeEffectCell(CellAction(FilePath.rangeEffect));
        }
        if (skill is IRangeEffectErrorUnit)
        {
            (skill as IRangeEffectErrorUnit).OnRangeEffectErrorUnit(UnitAction(FilePath.rangeEffectError));
        }
        if (skill is IRangeEffectErrorCell)
        {
            (skill as IRangeEffectErrorCell).OnRangeEffectErrorCell(CellAction(FilePath.rangeEffectError));
        }
        if (skill is IRangeEffectSelfUnit)
        {
            (skill as IRangeEffectSelfUnit).OnRangeEffectSelfUnit(UnitAction(FilePath.rangeEffectSelf));
        }
        if (skill is IRangeEffectSelfCell)
        {
            (skill as IRangeEffectSelfCell).OnRangeEffectSelfCell(CellAction(FilePath.rangeEffectSelf));
        }
    }

    public void ClearRangeEffect()
    {
        foreach (GameObject rangeEffect in rangeEffects)
        {
            if (rangeEffect != null)
            {
                UnityEngine.Object.Destroy(rangeEffect);
            }
        }
        rangeEffects.Clear();
    }

    private Action<ShipUnitController> UnitAction(string path)
    {
        return (unit) =>
        {
            if (unit != null)
            {
                CreateRangeEffect(path, unit.shipCell);
            }
        };
    }

    private Action<ShipCell> CellAction(string path)
    {
        return (cell) =>
        {
            CreateRangeEffect(path, cell);
        };
    }

    /// <summary>
    /// Places a marker on the centre of the cell.
    /// </summary>
    private void CreateRangeEffect(string path, ShipCell cell)
    {
        if (cell == null)
        {
            return;
        }
        GridMap<ShipCell> grid = cell.GetGrid();
        GameObject rangeEffect = Singleton<ResourcesManager>.Instance().Load<GameObject>(path);
        rangeEffect.transform.position = grid.GetWorldPosition(cell.coor.x, cell.coor.y) + grid.cellSizeCenterOffset;
        rangeEffects.Add(rangeEffect);
    }
}
