/*
 * When this unit itself receives power, it removes the unit one step to its right. Each destroyed
 * unit that passes IsSameFlag, other than this unit, grants it added power of args[0]. In preview,
 * removals are counted per frame, and destroyedunit keeps each target from granting preview power
 * twice, except the unit with id 21858. OnPreviewEnd resets both the counter and the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skill_DestroyFronAdded : ShipUnitSkill, IPowerLoaded, IDestroyUnit, IRangeEffectUnit, IPreviewEnd
{
    /// <summary>
    /// Count of units removed by preview loads; only OnPreviewEnd resets it.
    /// </summary>
    int lastloadunit_count = 0;
    /// <summary>
    /// Time.frameCount of the last preview load, used to spot a second preview load within one
    /// frame.
    /// </summary>
    int lastloadframe = 0;
    List<ShipUnitController> destroyedunit = new List<ShipUnitController>();

    public void OnDestroyUnit(ShipUnitController target)
    {
        if (!IsSameFlag(target))
            return;
        if (target == shipUnitController)
            return;
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        SkillTextFlow();
    }

    public void OnDestroyUnitPreview(ShipUnitController target)
    {
        if (!IsSameFlag(target))
            return;
        if (target == shipUnitController)
            return;
        // Units with id 21858 bypass the dedupe, so each destroyUnitPreview event replayed for
        // such a unit grants power again.
        if (target.unitData.id != 21858)
        {
            if (destroyedunit.Contains(target))
                return;
            destroyedunit.Add(target);
        }
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        GetDirUnitsAction(unit =>
        {
            shipController.RemoveUnit(unit);
        }, ShipUnitTag.NoLimit, new Vector2Int[] { Vector2Int.right });
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        // On a repeat preview load in the same frame, if earlier loads removed units, raises one
        // destroyUnitPreview event per counted removal with the 21858 unit as target; two counted
        // removals raise two events.
        if (lastloadunit_count > 0 && lastloadframe == Time.frameCount)
        {
            ShipUnitController fof15 = null;
            foreach (var unit in GetShipUnits())
            {
                if (unit.unitData.id == 21858)
                {
                    fof15 = unit;
                    break;
                }
            }
            // Falls back to units already listed for removal when none is found among the ship
            // units.
            if (fof15 == null)
            {
                foreach (var unit in shipController.shipUnitControllersRemove)
                {
                    if (unit.unitData.id == 21858)
                    {
                        fof15 = unit;
                        break;
                    }
                }
            }
            if (fof15 != null)
            {
                for (int i = 0; i < lastloadunit_count; i++)
                {
                    Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.destroyUnitPreview, fof15);
                }
            }
        }
        lastloadframe = Time.frameCount;
        GetDirUnitsAction(unit =>
        {
            shipController.RemoveUnitPreview(unit);
            // Counts each removal so a later load in the same frame knows how many events to
            // replay.
            lastloadunit_count++;
        }, ShipUnitTag.NoLimit, new Vector2Int[] { Vector2Int.right });
    }

    public void OnPreviewEnd()
    {
        lastloadunit_count = 0;
        destroyedunit.Clear();
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            action(unit);
        }, ShipUnitTag.NoLimit, new Vector2Int[] { Vector2Int.right });
    }
}
