/*
 * Acts as a relay that extends unit selections and range effects, reaching the units above and
 * below at level 1 and all surrounding units at other levels. OnSelectDirUnits runs for each
 * selection made for a same-side target. A relay already in the list pulls in the other relays in
 * its range, which extend the list in turn, and then adds the matching non-relay units. Each relay
 * removes itself at the end, so relays link the selection without being part of it.
 */
using System.Collections.Generic;
using UnityEngine;
public class Skill_WIFI : ShipUnitSkill,ISelectDirUnits,IRangeEffectUnit {
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        if (shipUnitController.unitData.lv == 1)
        {
            GetDirUnitsAction(unit =>
            {
                action(unit);
            }, ShipUnitTag.NoLimit, new Vector2Int[] { Vector2Int.up, Vector2Int.down });
        }
        else
        {
            GetAroundUnitsAction(unit =>
            {
                action(unit);
            }, ShipUnitTag.NoLimit);
        }
    }
    public void OnSelectDirUnits(List<ShipUnitController> units, ShipUnitTag tag, ShipUnitController target, params Vector2Int[] dirs)
    {
        // Stops when the target is on the other side, when the selection did not reach this relay,
        // or when the target is itself a relay.
        if (target.shipController.playerflag != shipUnitController.shipController.playerflag)
        {
            return;
        }
        if (!units.Contains(shipUnitController))
        {
            return;
        }
        if(target.skill is Skill_WIFI)
        {
            return;
        }
        if (shipUnitController.unitData.lv  == 1)
        {
            GetDirUnitsAction(unit =>
            {
                // A relay is recursed into only if it is not yet in the list, so a relay that is
                // still being processed is not visited again.
                if(unit.skill is Skill_WIFI && !units.Contains(unit))
                {
                    units.Add(unit);
                    (unit.skill as Skill_WIFI).OnSelectDirUnits(units, tag, target);
                }
            }, ShipUnitTag.NoLimit, new Vector2Int[] { Vector2Int.up, Vector2Int.down });
            GetDirUnitsAction(unit =>
            {
                // Adds units whose tag lies within the requested flags, skipping the target,
                // relays and units already listed.
                if(!units.Contains(unit) &&tag.HasFlag(unit.shipUnitTag) && unit != target && (unit.skill is Skill_WIFI) == false)
                {
                    units.Add(unit);
                }
            }, tag, new Vector2Int[] { Vector2Int.up, Vector2Int.down });
        }
        else
        {
            GetAroundUnitsAction(unit =>
            {
                if (unit.skill is Skill_WIFI && !units.Contains(unit))
                {
                    units.Add(unit);
                    (unit.skill as Skill_WIFI).OnSelectDirUnits(units, tag, target);
                }
            }, ShipUnitTag.NoLimit);
            GetAroundUnitsAction(unit =>
            {
                if (!units.Contains(unit) && tag.HasFlag(unit.shipUnitTag) && unit != target && (unit.skill is Skill_WIFI) == false)
                {
                    units.Add(unit);
                }
            }, tag);
        }
        // Removed only after the recursive calls, so this relay counts as visited while they run.
        units.Remove(shipUnitController);
    }
}
