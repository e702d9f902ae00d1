/*
 * Adds White to energy being created by a unit on this unit's side, unless it already has White.
 * At level 1 the creating unit must also pass IsAound. At higher levels any same-side unit counts,
 * and OnRangeEffectUnit mirrors this split. The preview hook runs the same checks on
 * EnergyDataPreview, without skill text.
 */
using System;
using Utils;

public class Skill_AddWhiteWhenCreatePurple : ShipUnitSkill,ICreatePowerPreByUnit,IRangeEffectUnit
{
    public void OnCreatePowerPreByUnit(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }

        // The level is read from this skill's own unit, not from the creating unit passed in.
        if (this.shipUnitController.unitData.lv == 1)
        {
            if(!IsAound(shipUnitController))
            {
                return;
            }
        }

        // This check keeps White from being added twice, and the skill text only shows when a
        // colour was really added.
        if (!energyData.powerColors.HasColor(PowerColor.White))
        {
            energyData.AddColor(PowerColor.White);
            SkillTextFlow();
        }

    }

    public void OnCreatePowerPreByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (this.shipUnitController.unitData.lv == 1)
        {
            if (!IsAound(shipUnitController))
            {
                return;
            }
        }

        if (!energyDataPreview.powerColors.HasColor(PowerColor.White))
        {
            energyDataPreview.AddColor(PowerColor.White);
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction(
        (unit) =>
        {
            action.Invoke(unit);
        }
        , ShipUnitTag.NoLimit);
            return;
        }

        foreach (var unit in GetShipUnits())
        {
            action.Invoke(unit);
        }



    }
}
