/*
 * Player-side skill. When power is loaded into this unit, each empty cell to its right receives a
 * unit through the player ship controller's ReplaceUnit with args[0], args[1] and true. The skill
 * text floats once for each unit placed. The preview calls ReplaceUnitPreview on the same cells.
 * The range hooks mark empty cells to the right as targets and occupied ones as errors.
 */
using UnityEngine;
public class Skill_CreateOnceDefencePlayer : ShipUnitSkill, IPowerLoaded, IRangeEffectCell, IRangeEffectErrorCell
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        foreach (var cell in GetCellsByDir(Vector2Int.right))
        {
            if (cell.shipUnitController == null)
            {
                (shipController as PlayerShipController).ReplaceUnit(args[0], args[1], cell.coor,true);
                // This call is inside the loop, so two empty cells give two floats, and none
                // appear when every cell is occupied.
                SkillTextFlow();
            }
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        foreach (var cell in GetCellsByDir(Vector2Int.right))
        {
            if (cell.shipUnitController == null)
            {
                (shipController as PlayerShipController).ReplaceUnitPreview(args[0], args[1], cell.coor);
            }
        }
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
