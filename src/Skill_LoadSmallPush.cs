/*
 * When this unit is loaded, each unit to its left receives a new block worth the loaded value plus
 * args[0], with the source block's colours. The preview path does the same through the preview
 * load.
 */
using UnityEngine;
using System;


/// <summary>
/// 搭载五
/// 搭载时，将该次能源的搭载值增加后，移动给左边的搭载器
/// </summary>
public class Skill_LoadSmallPush: ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController!=shipUnitController)
        {
            return ;
        }
        GetDirUnitsAction(unit =>
        {
            // A new block is built for each target. For example, a value-2 load with args[0] = 1
            // gives each unit to the left a value-3 block.
            unit.LoadEnergy(new EnergyData(powerData.power+args[0], powerData.GetFromPowerColors()), null, true);
        }, ShipUnitTag.NoLimit, Vector2Int.left);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController!=shipUnitController)
        {
            return ;
        }
        GetDirUnitsAction(unit =>
        {
            unit.LoadEnergyPreview(new EnergyData(powerData.power + args[0], powerData.GetFromPowerColors()), null);
        }, ShipUnitTag.NoLimit, Vector2Int.left);
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            if (unit.unitSlots.Count > 0)
            {
                action.Invoke(unit);
            }
        }, ShipUnitTag.NoLimit, Vector2Int.left);
    }
}
