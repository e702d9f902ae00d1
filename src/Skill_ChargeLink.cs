/*
 * On each charge, gives this unit args[0] extra power. Separately, every power loaded by a
 * same-flag unit in the center raises the count of this unit's Buff_Charge by that amount. The
 * preview adds to countPreview instead, keeping the live counter untouched. The range query
 * highlights center units that have slots.
 */
using System;
using UnityEngine;

public class Skill_ChargeLink : ShipUnitSkill, ICharge, IPowerLoaded, IRangeEffectSelfUnit
{
    public void OnCharge()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        SkillTextFlow();
    }

    public void OnChargePreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (!IsCenter(powerData.shipUnitController))
            return;
        var buff = GetBuff<Buff_Charge>();
        if (buff != null)
        {
            // Example: a center unit loading 3 power adds 3 to the charge count. With no
            // Buff_Charge on this unit, the load is ignored.
            buff.count.Value += powerData.power;
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (!IsCenter(powerData.shipUnitController))
            return;
        var buff = GetBuff<Buff_Charge>();
        if (buff != null)
        {
            buff.countPreview.Value += powerData.power;
        }
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var target in GetShipCenterUnit())
        {
            if (target.unitSlots.Count <= 0)
                continue;
            // Units with no slots are left out because they hold no power.
            action(target);
        }
    }
}
