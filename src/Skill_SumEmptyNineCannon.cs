/*
 * On a sum, loads args[0] blue energy into this unit and shows the skill text; the preview twin
 * loads the same amount through LoadEnergyPreview.
 */
using UnityEngine;
/// <summary>
/// 天堑炮：挑衅：吸收自身和右侧一位相邻炮灰后，补充空槽
/// </summary>


public class Skill_SumEmptyNineCannon : ShipUnitSkill, ISum
{
    public void OnSum()
    {
        shipUnitController.LoadEnergy(new EnergyData(args[0], PowerColor.Blue));

        SkillTextFlow();

    }

    public void OnSumPreview()
    {
        shipUnitController.LoadEnergyPreview(new EnergyData(args[0], PowerColor.Blue));
    }
}
