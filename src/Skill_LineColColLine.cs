/*
 * Lets selections of a row or column of units pass through this unit onto its crossing line. A
 * column selection that contains it also takes in the matching units of its row, and a row
 * selection takes in its column. Other units with this skill found on the new line are added and
 * chained into in turn, and each one then drops itself from the result. Its range shows its full
 * row and column.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_LineColColLine : ShipUnitSkill, ISelectLineColUnits, IRangeEffectUnit
{
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipUnitsByLine in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            action(shipUnitsByLine);
        }
        foreach (ShipUnitController shipUnitsByCol in GetShipUnitsByCol(shipUnitController.coor.x))
        {
            action(shipUnitsByCol);
        }
    }

    public void OnSelectColUnits(List<ShipUnitController> units, ShipUnitTag tag, BattleSkill skill, int X)
    {
        // Only selections from skills on this unit's own side are redirected.
        if (skill.isPlayer != shipUnitController.shipController.playerflag)
        {
            return;
        }
        if (!units.Contains(shipUnitController))
        {
            return;
        }
        // A selection raised by another unit with this skill is left alone.
        if (skill is Skill_LineColColLine)
        {
            return;
        }
        Vector2Int coor = shipUnitController.coor;
        foreach (ShipUnitController shipUnitsByLine in GetShipUnitsByLine(coor.y))
        {
            // Each chained unit is added to units before recursing, so it appears at most once and
            // the chain can't loop. Its own final Remove takes it back out.
            if (shipUnitsByLine.skill is Skill_LineColColLine && !units.Contains(shipUnitsByLine))
            {
                units.Add(shipUnitsByLine);
                (shipUnitsByLine.skill as Skill_LineColColLine).OnSelectLineUnits(units, tag, skill, shipUnitController.coor.y);
            }
        }
        foreach (ShipUnitController shipUnitsByLine in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            // Other units join only if they are not already listed, their tag is in the
            // selection's flags, their skill is not the selecting skill, and they do not carry
            // this skill.
            if (!units.Contains(shipUnitsByLine) && tag.HasFlag((System.Enum)shipUnitsByLine.shipUnitTag) && shipUnitsByLine.skill != skill && !(shipUnitsByLine.skill is Skill_LineColColLine))
            {
                units.Add(shipUnitsByLine);
            }
        }
        // Removing itself last keeps this unit out of the final selection.
        units.Remove(shipUnitController);
    }
    /// <summary>
    /// Mirror of OnSelectColUnits: a row selection that contains this unit is extended along its
    /// column.
    /// </summary>
    public void OnSelectLineUnits(List<ShipUnitController> units, ShipUnitTag tag, BattleSkill skill, int Y)
    {
        if (skill.isPlayer != shipUnitController.shipController.playerflag)
        {
            return;
        }
        if (!units.Contains(shipUnitController))
        {
            return;
        }
        if (skill is Skill_LineColColLine)
        {
            return;
        }
        Vector2Int coor = shipUnitController.coor;
        foreach (ShipUnitController shipUnitsByCol in GetShipUnitsByCol(coor.x))
        {
            if (shipUnitsByCol.skill is Skill_LineColColLine && !units.Contains(shipUnitsByCol))
            {
                units.Add(shipUnitsByCol);
                (shipUnitsByCol.skill as Skill_LineColColLine).OnSelectColUnits(units, tag, skill, shipUnitController.coor.x);
            }
        }
        foreach (ShipUnitController shipUnitsByCol in GetShipUnitsByCol(shipUnitController.coor.x))
        {
            if (!units.Contains(shipUnitsByCol) && tag.HasFlag((System.Enum)shipUnitsByCol.shipUnitTag) && shipUnitsByCol.skill != skill && !(shipUnitsByCol.skill is Skill_LineColColLine))
            {
                units.Add(shipUnitsByCol);
            }
        }
        units.Remove(shipUnitController);
    }
}
