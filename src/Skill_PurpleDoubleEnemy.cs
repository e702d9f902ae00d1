/*
 * When power is loaded onto this unit itself, it loads an extra entry of the same value, so a load
 * of 3 adds 3 extra. The preview pair mirrors this without the skill text.
 */
using UnityEngine;

public class Skill_PurpleDoubleEnemy : ShipUnitSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power));
        SkillTextFlow();
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
    }
}
