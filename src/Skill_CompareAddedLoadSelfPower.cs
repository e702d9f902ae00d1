/*
 * Grants this unit extra power of args[0] each time another cannon that passes IsSameFlag gets
 * power while that cannon's added total is at least this unit's own. OnLoadPower and OnPowerLoaded
 * both react to such loads. The first records each PowerData it rewarded, and the second skips
 * those, so one PowerData earns the bonus once. The preview pair mirror this with a separate list,
 * which OnPreviewStart and OnPreviewEnd clear so preview entries never carry into real play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skill_CompareAddedLoadSelfPower : ShipUnitSkill, ILoadPower, IPowerLoaded, IRangeEffectSelfUnit, IPreviewStart, IPreviewEnd
{
    /// <summary>
    /// PowerData already rewarded by OnLoadPower; OnPowerLoaded checks this list so the same load
    /// is not rewarded twice.
    /// </summary>
    List<PowerData> powerDatas = new List<PowerData>();
    /// <summary>
    /// Preview counterpart of powerDatas, emptied at the start and the end of each preview.
    /// </summary>
    List<PowerData> powerDatasPreview = new List<PowerData>();

    public void OnLoadPower(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        // Excludes this unit's own loads, so its bonus cannot trigger itself.
        if (powerData.shipUnitController == shipUnitController)
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        // Ties count: if both totals are 3, the bonus is granted.
        if (powerData.shipUnitController.GetUnitPowerAddedTotal() >= shipUnitController.GetUnitPowerAddedTotal())
        {
            powerDatas.Add(powerData);
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            SkillTextFlow();
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController == shipUnitController)
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        if (powerData.shipUnitController.GetUnitPowerAddedTotal() >= shipUnitController.GetUnitPowerAddedTotal())
        {
            powerDatasPreview.Add(powerData);
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController == shipUnitController)
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        // A load already handled in OnLoadPower is in powerDatas, so it earns nothing more here.
        if (powerData.shipUnitController.GetUnitPowerAddedTotal() >= shipUnitController.GetUnitPowerAddedTotal() && !powerDatas.Contains(powerData))
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController == shipUnitController)
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        if (powerData.shipUnitController.GetUnitPowerAddedTotal() >= shipUnitController.GetUnitPowerAddedTotal() && !powerDatasPreview.Contains(powerData))
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }

    public void OnPreviewEnd()
    {
        powerDatasPreview.Clear();
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        powerDatasPreview.Clear();
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        // Every cannon from GetShipCannons is reported as in range of this skill.
        foreach (var unit in GetShipCannons())
        {
            action(unit);
        }
    }
}
