/*
 * When power is loaded into this unit, loads an extra amount equal to twice that load, so a load
 * of 3 adds 6 for 9 in all; the preview twin mirrors this through LoadPowerPreview.
 */
using UnityEngine;

/// <summary>
/// 重力炮：余刃：两倍炮灰出现
/// </summary>
public class Skill_OverWeightTriple : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, 2 * powerData.power));


        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, 2 * powerData.power));
    }
}
