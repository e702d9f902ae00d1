/*
 * Keeps a Buff_PowerRate source from this skill on its unit while the hand holds at least args[0]
 * powers and the unit is not being destroyed, and drops that source otherwise. The condition is
 * rechecked at the player's turn, whenever energy is created, and after power loads, so the buff
 * follows the hand size. Destroying this unit removes the source outright. Preview paths use the
 * preview hand count and treat units in the ship's removal list as destroyed.
 */
using System;
using UnityEngine;

public class Skill_DoubleByUseOnce : ShipUnitSkill, IPlayerTurn, ICreatedPower, IPowerLoadedAfter, IAuraBuffSource
    , IDestroyUnit
{
    public void OnCreatedPower(EnergyData energyData)
    {
        Check();
    }

    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
        CheckPreview();
    }

    public void OnPlayerTurn()
    {
        Check();
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        // Rechecks for loads on units that pass IsSameFlag, and for other loads only when the
        // PowerData came from a power controller.
        if (IsSameFlag(powerData.shipUnitController))
        {
            Check();
        }
        else if (powerData.from != null && powerData.from.powerController != null)
        {
            Check();
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            CheckPreview();
        }
        else if (powerData.from != null && powerData.from.powerController != null)
        {
            CheckPreview();
        }
    }

    private void Check()
    {
        // With args[0] = 3, a hand of 3 adds the source and a hand of 2 removes it.
        if (Singleton<PowerManager>.Instance().GetHandPowersNum() >= args[0] && !shipUnitController.destroying)
        {
            shipUnitController.AddBuff<Buff_PowerRate>().AddSource(this);
        }
        else
        {
            Buff_PowerRate buff = shipUnitController.GetBuff<Buff_PowerRate>();
            if (buff != null)
                buff.RemoveSource(this);
        }
    }

    private void CheckPreview()
    {
        // In preview, a unit listed in shipUnitControllersRemove counts as destroyed.
        if (Singleton<PowerManager>.Instance().GetHandPowersNumPreview() >= args[0] && !shipController.shipUnitControllersRemove.Contains(shipUnitController))
        {
            shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePreview(this);
        }
        else
        {
            // Removes only this skill's preview source; if the unit has no buff, nothing happens.
            Buff_PowerRate buff = shipUnitController.GetBuff<Buff_PowerRate>();
            if (buff != null)
                buff.RemoveSourcePreview(this);
        }
    }

    public void RemoveAllBuffs()
    {
        Buff_PowerRate buff = shipUnitController.GetBuff<Buff_PowerRate>();
        if (buff != null)
            buff.RemoveSource(this);
    }

    public void RemoveAllBuffsPreview()
    {
        Buff_PowerRate buff = shipUnitController.GetBuff<Buff_PowerRate>();
        if (buff != null)
            buff.RemoveSourcePreview(this);
    }

    public void OnDestroyUnit(ShipUnitController target)
    {
        if (shipUnitController == target)
        {
            RemoveAllBuffs();
        }
    }

    public void OnDestroyUnitPreview(ShipUnitController target)
    {
        if (shipUnitController == target)
        {
            RemoveAllBuffsPreview();
        }
    }
}
