/*
 * On a sum, loads extra power equal to this unit's current total stored power, so a total of 6
 * adds another 6. The preview twin reads the same total.
 */
using UnityEngine;

/// <summary>
/// 反轰炮：机密：吸收自身和右侧一位相邻炮灰的暂封炮灰数值，并增加等量的暂封炮灰数值
/// </summary>
public class Skill_SumRateCannon : ShipUnitSkill, ISum
{
    public void OnSum()
    {
        var total = shipUnitController.powerDataContainer.TotalPower();

        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, total));
   
        SkillTextFlow();
    }

    public void OnSumPreview()
    {
        var total = shipUnitController.powerDataContainer.TotalPower();

        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, total));
    }
}
