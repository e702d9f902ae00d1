/*
 * Turns purple the energy produced by units that share this skill's flag, both in real creation
 * and in preview. In preview the energy is also told to show its color. OnRangeEffectUnit applies
 * a given action to every ship unit returned by GetShipUnits.
 */
using System;

public class TA_UnitPowerColored : TalentSkill, ICreatePowerByUnit, IRangeEffectUnit
{
    public void OnCreatePowerByUnit(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            energyData.SetColor(PowerColor.Purple);
        }
    }

    public void OnCreatePowerByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            energyDataPreview.showPowerColor = true;
            energyDataPreview.SetColor(PowerColor.Purple);
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController s in GetShipUnits())
        {
            action.Invoke(s);
        }
    }
}
