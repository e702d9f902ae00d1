/*
 * Adds args[0] to blue-sourced power as it is loaded into any unit on this unit's side in its own
 * column. It does this for both real loads and previews, and only the real path calls
 * SkillTextFlow.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LineLoadBluePointUp : ShipUnitSkill, ILoadPower, IRangeEffectUnit
{
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipUnitsByCol in GetShipUnitsByCol(shipUnitController.coor.x))
        {
            // The range shows only column units that have at least one slot.
            if (shipUnitsByCol.unitSlots.Count > 0)
            {
                action(shipUnitsByCol);
            }
        }
    }

    public void OnLoadPower(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!IsTargetSameCol(powerData.shipUnitController))
        {
            return;
        }
        if (!powerData.GetFromPowerColors().HasColor(PowerColor.Blue))
        {
            return;
        }
        // A blue load of 3 with args[0] of 2 leaves powerData carrying 5.
        powerData.power += args[0];
        SkillTextFlow();
    }
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!IsTargetSameCol(powerData.shipUnitController))
        {
            return;
        }
        if (!powerData.GetFromPowerColors().HasColor(PowerColor.Blue))
        {
            return;
        }
        powerData.power += args[0];
    }
}
