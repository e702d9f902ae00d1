/*
 * On charge, loads extra power equal to the container's current added-power total, so a total of 4
 * gives 4 extra. A total of zero or below does nothing.
 */
using UnityEngine;

public class Skill_ChargePowerNowPowerAdded : ShipUnitSkill, ICharge
{
    public void OnCharge()
    {
        var powerNow = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        if (powerNow > 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerNow));
            SkillTextFlow();
        }
    }

    public void OnChargePreview()
    {
        var powerNow = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        if (powerNow > 0)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerNow));
        }
    }
}
