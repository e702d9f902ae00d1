/*
 * When a unit with a different flag loads power, this unit drops its first slot whose power equals
 * that value. The preview pair does the same through the preview removal. For range display it
 * marks every opposite-ship unit that has at least one slot.
 */
using UnityEngine;

public class Skill_EnemyLoadRemoveSelf : ShipUnitSkill, IPowerLoaded, IRangeEffectSelfUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        // Loads by a unit with the same flag as this one are ignored.
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        // Only the first match in slot order is removed. For example, slots of 2, 5 and 5
        // receiving a 5 lose only the second slot.
        foreach (var unit in shipUnitController.unitSlots)
        {
            if (unit.powerData != null)
            {
                if (unit.powerData.power == powerData.power)
                {
                    shipUnitController.RemoveSlotPower(unit.powerData);
                    return;
                }
            }
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        foreach (var unit in shipUnitController.unitSlots)
        {
            if (unit.powerData != null)
            {
                if (unit.powerData.power == powerData.power)
                {
                    shipUnitController.RemoveSlotPowerPreview(unit.powerData);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 范围影响自身
    /// </summary>
    /// <param name="action"></param>
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        if (!BattleManager.Instance().inBattle)
        {
            return;
        }

        // Units without any slots are left out of the highlight.
        foreach (ShipUnitController unit in OppositeShip().shipData.GetShipUnits())
        {
            if (unit.unitSlots.Count > 0)
            {
                action(unit);
            }
        }
    }
}
