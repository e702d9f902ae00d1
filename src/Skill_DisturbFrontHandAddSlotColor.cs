/*
 * Grants args[0] extra power to a same-flag cannon whose slot count minus disturbed count is
 * exactly one, both when loading starts (OnLoadPower) and after a load (OnPowerLoadedAfter). A
 * PowerData that got the bonus in OnLoadPower is recorded, and the after-load hook skips it, so
 * one load earns one bonus. Real and preview runs keep separate lists: the preview list is cleared
 * when a preview starts or ends, and the real list only on controller init.
 */
using System.Collections.Generic;

public class Skill_DisturbFrontHandAddSlotColor : ShipUnitSkill, ILoadPower, IPowerLoadedAfter, IRangeEffectUnit, IPreviewStart, IPreviewEnd
{
    /// <summary>
    /// Loads that already got the bonus in OnLoadPower, matched with List.Contains in
    /// OnPowerLoadedAfter; cleared only in OnInitController.
    /// </summary>
    List<PowerData> powerDatas = new List<PowerData>();
    List<PowerData> powerDatasPreview = new List<PowerData>();

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        powerDatas.Clear();
        powerDatasPreview.Clear();
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // Skips loads already rewarded in OnLoadPower, so the same load cannot get the bonus
        // twice.
        if (powerDatas.Contains(powerData))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            // Uses the real Check here; the preview path below uses CheckPreview.
            if (Check(powerData.shipUnitController))
            {
                powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
                SkillTextFlow();
            }
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerDatasPreview.Contains(powerData))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            if (CheckPreview(powerData.shipUnitController))
            {
                powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
        }
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        powerDatasPreview.Clear();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }

    public void OnLoadPower(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            if (Check(powerData.shipUnitController))
            {
                // Recorded before the bonus load, so the later after-load hook for this same
                // PowerData is skipped.
                powerDatas.Add(powerData);
                powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
                SkillTextFlow();
            }
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            if (CheckPreview(powerData.shipUnitController))
            {
                powerDatasPreview.Add(powerData);
                powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
        }
    }

    bool Check(ShipUnitController target)
    {
        // True only when exactly one non-disturbed slot is left: 3 slots with 2 disturbed gives 1
        // and passes, while 3 slots with 1 disturbed gives 2 and fails.
        if (target.unitSlots.Count - target.GetDisturbNum() == 1)
        {
            return true;
        }
        return false;
    }

    bool CheckPreview(ShipUnitController target)
    {
        if (target.unitSlots.Count - target.GetDisturbNumPreview() == 1)
        {
            return true;
        }
        return false;
    }

    public void OnPreviewEnd()
    {
        powerDatasPreview.Clear();
    }
}
