/*
 * Whenever created energy has power exactly 1, this unit gains extra power of args[0]; the preview
 * does the same only when the power is shown.
 */
using UnityEngine;

public class Skill_CreateOnePowerExtra : ShipUnitSkill, ICreatedPower
{

    public void OnCreatedPower(EnergyData energyData)
    {
        if (energyData.power == 1)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            SkillTextFlow();
        }
    }

    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
        if (energyDataPreview.showPower && energyDataPreview.power == 1)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
}
