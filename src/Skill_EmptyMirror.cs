/*
 * When power is loaded into this unit, creates one less than the loaded amount in the source
 * colors: a load of 4 creates 3, and a load of 1 asks for 0.
 */
using UnityEngine;
using Tool;

/// <summary>
/// 充能扣除一个点数
/// </summary>
public class Skill_EmptyMirror : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePower(powerData.power - 1, powerData.GetFromPowerColors());
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePowerPreview(powerData.power - 1, powerData.GetFromPowerColors());
    }
}
