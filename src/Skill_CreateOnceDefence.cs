/*
 * Enemy-side skill. When power is loaded into this unit, every empty cell to its right is filled
 * through the enemy ship controller's ReplaceUnit with args[0] and args[1]. If anything was
 * placed, the unit then yells and floats the skill text once. Breaking the unit plays a separate
 * yell. The range hooks show empty cells to the right as targets and occupied ones as errors, and
 * both preview hooks do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
public class Skill_CreateOnceDefence : ShipUnitSkill, IPowerLoaded, IRangeEffectCell, IRangeEffectErrorCell,IBreak
{
    public void OnBreak()
    {
        Yell("CustomYell/605_4");
    }

    public void OnBreakPreview()
    {
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        List<ShipCell> cells = GetCellsByDir(Vector2Int.right);
        // Set when at least one cell is filled, so the yell and text happen once per load and not
        // once per cell.
        bool reload = false;
        foreach (var cell in cells)
        {
            if (cell.shipUnitController == null)
            {
                (shipController as EnemyShipController).ReplaceUnit(args[0], args[1], cell.coor);
                reload = true;
            }
        }
        if (reload)
        {
            Yell(new string [] { "CustomYell/605_1" ,"CustomYell/605_2" ,"CustomYell/605_3" } );
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        foreach (var cell in GetCellsByDir(Vector2Int.right))
        {
            if (cell != null && cell.shipUnitController == null)
            {
                action(cell);
            }
        }
    }

    public void OnRangeEffectErrorCell(System.Action<ShipCell> action)
    {
        foreach (var cell in GetCellsByDir(Vector2Int.right))
        {
            if (cell != null && cell.shipUnitController != null)
            {
                action(cell);
            }
        }
    }
}
