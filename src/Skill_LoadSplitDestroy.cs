/*
 * When this unit is loaded, splits the load into value-1 blocks of colour args[0], one for each
 * point of the loaded value, then removes this unit from the ship. The preview path mirrors this
 * with preview creation and preview removal.
 */
using UnityEngine;

/// <summary>
/// 搭载六
/// 搭载后，搭载值变为一，颜色为X，数量增加至本次搭载值，并自我摧毁
/// </summary>
public class Skill_LoadSplitDestroy : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // A value-4 load creates four value-1 blocks. A value of 0 creates none, but the unit is
        // still removed.
        for (int i = 0; i < powerData.power; i++)
        {
            CreatePower(1, (PowerColor)args[0], true);
        }
        SkillTextFlow();
        shipController.RemoveUnit(shipUnitController);
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        for (int i = 0; i < powerData.power; i++)
        {
            CreatePowerPreview(1, (PowerColor)args[0]);
        }
        shipController.RemoveUnitPreview(shipUnitController);
    }
}
