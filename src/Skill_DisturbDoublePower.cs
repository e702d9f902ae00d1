/*
 * When this unit itself receives power, it loads extra power equal to that amount and then
 * disturbs itself; a load of 4 adds another 4.
 */
using UnityEngine;

public class Skill_DisturbDoublePower : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power));
        SetDisturb(shipUnitController);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
        SetDisturbPreview(shipUnitController);
    }
}
