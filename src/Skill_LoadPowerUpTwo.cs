/*
 * When this unit is loaded, creates one new block whose load value is the loaded value plus
 * args[0], keeping the source block's colours. For example, value 3 with args[0] = 2 gives 5. The
 * preview path creates the same block through the preview call.
 */
using UnityEngine;

/// <summary>
/// 搭载一
/// 搭载后创造一个搭载值增加的能源块
/// </summary>
public class Skill_LoadPowerUpTwo : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePower(powerData.power + args[0], powerData.GetFromPowerColors());
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePowerPreview(powerData.power + args[0], powerData.GetFromPowerColors());
    }
}
