/*
 * When power is loaded into this unit, loads the same amount again as extra power, so a load of 4
 * ends as 8; the preview twin mirrors this.
 */
using UnityEngine;

/// <summary>
/// 碎钧炮：倍生：紫色倍增炮灰
/// </summary>
public class Skill_PurpleDouble : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power));
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
    }
}
