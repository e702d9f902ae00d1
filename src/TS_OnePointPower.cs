/*
 * Adds args[0] extra power to a same-flag cannon when it is loaded with one point, or when the
 * load comes from energy this skill recorded. OnTryLoadPower records one-point energy aimed at a
 * same-flag cannon in energyDatas, so OnPowerLoaded can match it through powerData.from. The
 * preview path keeps its own list, cleared at each preview start. OnRangeEffectUnit reports every
 * ship cannon as affected.
 */
using System.Linq;
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
public class TS_OnePointPower : TreasureSkill, IPowerLoaded , IRangeEffectUnit, ITryLoadPower, IPreviewStart
{
    List<EnergyData> energyDatas = new List<EnergyData>();
    List<EnergyData> energyDatasPreview= new List<EnergyData>(); 
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // Both lists are emptied when the battle skill starts, so energy recorded in an earlier
        // battle cannot match.
        energyDatas.Clear();
        energyDatasPreview.Clear();
    }
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController)) return;

        // Either test is enough: a load of power 1 on a cannon, or a load whose source energy is
        // in energyDatas even when powerData.power is no longer 1.
        if ((powerData.power == 1 && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon) || energyDatas.Contains(powerData.from))
        {
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            Blink();
        }
    }   

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController)) return;

        if ((powerData.power == 1 && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon) || energyDatasPreview.Contains(powerData.from))
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            BlinkPreview();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        // Resets only the preview list; the real records stay for the rest of the battle.
        energyDatasPreview.Clear();
    }

    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController)) return;

        if(energyData.power == 1 && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            energyDatas.Add(energyData);
        }
    }

    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController)) return;

        if (energyData.power == 1 && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            energyDatasPreview.Add(energyData);
        }
    }
}
