/*
 * Gives this unit extra power whenever a same-flag unit that passes the same-column check loads
 * power, and scales the bonus by how many colors that power came from. The preview handler repeats
 * the same checks and math through LoadPowerPreview and shows no skill text. The range query lists
 * every unit in this unit's column (coor.x) that has at least one slot.
 */
using System;
using UnityEngine;

public class Skill_AroundColorLoadSelfPower : ShipUnitSkill, IPowerLoaded, IRangeEffectSelfUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (!IsTargetSameCol(powerData.shipUnitController))
            return;
        // Example: with args[0] = 2, a power drawn from three colors adds 2 * 3 = 6 extra power. A
        // power with an empty color list adds 0.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0] * powerData.GetFromPowerColors().colorList.Count));
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (!IsTargetSameCol(powerData.shipUnitController))
            return;
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0] * powerData.GetFromPowerColors().colorList.Count));
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var target in GetShipUnitsByCol(shipUnitController.coor.x))
        {
            // Units with no slots cannot hold power, so they are left out of the highlighted
            // range.
            if (target.unitSlots.Count <= 0)
                continue;
            action(target);
        }
    }
}
