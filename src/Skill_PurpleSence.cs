/*
 * When power is loaded into this unit and the load's source colours include purple, adds args[0]
 * as PowerAdded power; the preview twin does the same through LoadPowerPreview.
 */
using UnityEngine;

/// <summary>
/// 助势炮：紫色满格时，该炮灰+XX。每回合只生效1次
/// </summary>
public class Skill_PurpleSence : ShipUnitSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }


        // Loads that have no purple among their source colours leave the unit unchanged.
        if (powerData.GetFromPowerColors().HasColor(PowerColor.Purple))
        {


            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            SkillTextFlow();
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }


        if (powerData.GetFromPowerColors().HasColor(PowerColor.Purple))
        {


            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
    }
}
