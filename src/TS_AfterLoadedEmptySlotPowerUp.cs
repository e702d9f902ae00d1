/*
 * Gives a cannon that shares this skill's flag an extra power of args[0] when the cannon still has
 * an empty slot after being loaded. The check runs twice per load: first in OnPowerLoadedAfter,
 * then in OnPowerLoadedAfterOver with its own slot count. Loads that already earned the bonus in
 * the first pass are kept in powerDatas, so the second pass skips them and no load gets two
 * bonuses. The preview handlers mirror this with LoadPowerPreview and a separate list,
 * powerDatasPreview, which is cleared at each preview start and end.
 */
using System;
using System.Collections.Generic;

public class TS_AfterLoadedEmptySlotPowerUp : TreasureSkill, 
        IPowerLoadedAfter, 
        IPowerLoadedAfterOver, 
        IRangeEffectUnit,
        IPreviewStart,
        IPreviewEnd
{
    /// <summary>
    /// Real loads that received the bonus in the after-load pass, read by OnPowerLoadedAfterOver.
    /// </summary>
    private List<PowerData> powerDatas = new List<PowerData>();
    private List<PowerData> powerDatasPreview = new List<PowerData>();
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController s in GetShipCannons())
        {
            action.Invoke(s);
        }
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        // Clearing at both start and end keeps entries from one preview out of the next.
        powerDatasPreview.Clear();
    }

    public void OnPreviewEnd()
    {
        powerDatasPreview.Clear();
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            if (powerData.shipUnitController.GetEmptySlotNum() > 0)
            {
                powerDatas.Add(powerData);
                powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
                Blink();
            }
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            if (powerData.shipUnitController.GetEmptySlotNumPreview() > 0)
            {
                powerDatasPreview.Add(powerData);
                powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
                BlinkPreview();
            }
        }
    }

    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // This load was already rewarded in OnPowerLoadedAfter, and skipping it prevents a second
        // extra power for the same load.
        if (powerDatas.Contains(powerData))
        {
            return;
        }

        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            if (powerData.shipUnitController.GetEmptySlotNumCheckLoadOver() > 0)
            {
                powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
                Blink();
            }
        }
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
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
            if (powerData.shipUnitController.GetEmptySlotNumCheckLoadOverPreview() > 0)
            {
                powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
                BlinkPreview();
            }
        }
    }

}
