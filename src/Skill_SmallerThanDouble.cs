/*
 * When a load into this unit is at most args[0], loads the same amount again as extra power,
 * doubling it. With args[0] at 5, a load of 5 becomes 10, while a load of 6 gets nothing.
 */
using UnityEngine;

/// <summary>
/// 灵动炮:灵动：当进行比较的炮灰小于或等于XX时，放大1倍（能量）
/// </summary>
public class Skill_SmallerThanDouble : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (powerData.power <= args[0])
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power));
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (powerData.power <= args[0])
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));

        }
    }
}
