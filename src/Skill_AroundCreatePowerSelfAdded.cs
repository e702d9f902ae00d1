/*
 * Gives this unit args[0] added power each time a same-flag unit next to it loads power. The live
 * path puts the new PowerData in the container's clearDatas list, and the preview path puts it in
 * clearDatasPreview, so preview entries stay apart from live ones. The range query highlights
 * every surrounding unit.
 */
using System;
using UnityEngine;

public class Skill_AroundCreatePowerSelfAdded : ShipUnitSkill, IPowerLoaded, IRangeEffectSelfUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (IsAround(shipUnitController,powerData.shipUnitController))
        {
            var power = new PowerData(PowerDataType.PowerAdded, args[0]);
            shipUnitController.LoadPower(power);
            // The same PowerData instance that was just loaded is registered here, so later
            // container code can find this bonus by reference.
            shipUnitController.powerDataContainer.clearDatas.Add(power);
            SkillTextFlow();
        }

    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (IsAround(shipUnitController, powerData.shipUnitController))
        {
            var power = new PowerData(PowerDataType.PowerAdded, args[0]);
            shipUnitController.LoadPowerPreview(power);
            shipUnitController.powerDataContainer.clearDatasPreview.Add(power);
        }
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction((unit) => 
        {
            action(unit);
        });
    }
}
