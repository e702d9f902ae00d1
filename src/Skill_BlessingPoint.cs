/*
 * Adds one point to power created by other units. At level 2 this applies to any creator;
 * otherwise it applies only to creators that IsAround places next to this unit. The preview hook
 * does the same when the preview shows power, and the range hook highlights around units at level
 * 1 and every unit otherwise.
 */
using UnityEngine;
public class Skill_BlessingPoint : ShipUnitSkill, ICreatedPowerByUnit, IRangeEffectUnit
{
    public void OnCreatedPowerByUnit(EnergyData energyData, ShipUnitController shipUnitController)
    {
        // this.shipUnitController is the skill's own unit; the parameter with the same name is the
        // unit that created the power.
        if (this.shipUnitController.unitData.lv ==2)
        {
            energyData.power += 1;
            SkillTextFlow();
            return;
        }
        if (IsAround(this.shipUnitController, shipUnitController))
        {
            energyData.power += 1;
            SkillTextFlow();
        }
    }

    public void OnCreatedPowerByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitController)
    {
        // Nothing is added when the preview is not showing power.
        if (!energyDataPreview.showPower)
        {
            return;
        }
        if (this.shipUnitController.unitData.lv == 2)
        {
            energyDataPreview.power += 1;
            return;
        }
        if (IsAround(this.shipUnitController, shipUnitController))
        {
            energyDataPreview.power += 1;
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        if (shipUnitController.unitData.lv == 1)
        {
           GetAroundUnitsAction(unit => {action(unit);});
            return;
        }
        foreach (var unit in GetShipUnits())
        {
            action(unit);
        }
    }
}
