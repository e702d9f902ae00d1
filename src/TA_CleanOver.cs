/*
 * Rewards loading the last power in hand when that fills every slot: all cannons then receive
 * PowerAdded of args[0]. If no slot is empty when that power loads, the bonus is given at once.
 * Otherwise, the slots of live units are cached and the check waits for the after-load event of
 * the same frame. The preview methods run the same flow on preview data.
 */
using System.Collections.Generic;
using UnityEngine;

public class TA_CleanOver : TalentSkill, ILoadPower, IPowerLoadedAfterOver, IRangeEffectUnit
{
    /// <summary>
    /// Holds the frame in which a deferred check is armed. Setting it to the previous frame disarms
    /// it, because the after-load handlers compare it with Time.frameCount.
    /// </summary>
    private int frameLoad = -1;
    /// <summary>
    /// Slots of the units that were neither destroyed nor destroying when the cache was built.
    /// </summary>
    private List<ShipUnitSlot> temp = new List<ShipUnitSlot>();

    private void CacheSlot()
    {
        temp.Clear();
        foreach (var item in GetShipUnits())
        {
            if (item.unitSlots.Count != 0 &&
                !item.destroyed &&
                !item.destroying)
            {
                foreach (var item2 in item.unitSlots) temp.Add(item2);
            }
        }
    }

    /// <summary>
    /// True when no cached slot on a still-live unit is empty. Slots whose unit was destroyed in
    /// the meantime are ignored, and an empty cache yields true.
    /// </summary>
    private bool CheckCacheSlot()
    {
        foreach (var item in temp)
        {
            if (item.shipUnitController.destroyed == false &&
                item.shipUnitController.destroying == false &&
                item.powerData == null) return false;
        }

        return true;
    }

    /// <summary>
    /// Also skips units queued in shipUnitControllersRemove, and counts a slot as filled when it
    /// holds either real or preview power.
    /// </summary>
    private bool CheckCacheSlotPreview()
    {
        foreach (var item in temp)
        {
            if (item.shipUnitController.destroyed == false &&
                item.shipUnitController.destroying == false &&
                !shipController.shipUnitControllersRemove.Contains(item.shipUnitController) &&
                item.powerData == null && item.powerDataPreview == null) return false;
        }

        return true;
    }

    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.from.powerController == null) return;


        //扔掉的时候检测就足够了
        if (PowerManager.Instance().GetHandPowersNum() == 1 &&
            PowerManager.Instance().GetHandPowers()[0] == powerData.from)
        {
            // Disarms first. The scan re-arms only if it finds an empty slot, in which case the
            // bonus waits for OnPowerLoadedAfterOver.
            frameLoad = Time.frameCount - 1;
            foreach (var item in GetShipUnits())
            {
                if (item.unitSlots.Count != 0)
                    foreach (var item2 in item.unitSlots)
                    {
                        if (item2.powerData == null)
                        {
                            frameLoad = Time.frameCount;
                            CacheSlot();
                            return;
                        }
                    }
            }

            // Reached only when no slot was empty; each cannon gets the bonus.
            foreach (var shipUnitController in GetShipCannons())
                shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            Blink();
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.from.powerController == null) return;

        //扔掉的时候检测就足够了
        if (PowerManager.Instance().GetHandPowersNum() == 1 &&
            PowerManager.Instance().GetHandPowersPreview()[0] ==
            PowerManager.Instance().GetPreviewByEnergyData(powerData.from))
        {
            frameLoad = Time.frameCount - 1;
            foreach (var item in GetShipUnits())
            {
                if (item.unitSlots.Count != 0)
                    foreach (var item2 in item.unitSlots)
                    {
                        if (item2.powerData == null && item2.powerDataPreview == null)
                        {
                            frameLoad = Time.frameCount;
                            CacheSlot();
                            return;
                        }
                    }
            }

            foreach (var shipUnitController in GetShipCannons())
                shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
            Blink();
        }
    }

    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        // Runs only when armed in this same frame, then disarms, so each arming grants the bonus
        // at most once.
        if (frameLoad != Time.frameCount) return;
        if (!CheckCacheSlot()) return;
        frameLoad = Time.frameCount - 1;
        foreach (var shipUnitController in GetShipCannons())
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        Blink();
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {
        if (frameLoad != Time.frameCount) return;
        if (!CheckCacheSlotPreview()) return;
        frameLoad = Time.frameCount - 1;
        foreach (var shipUnitController in GetShipCannons())
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        Blink();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var shipUnitController in GetShipCannons()) action(shipUnitController);
    }
}
