/*
 * All three numbered ISumTri callbacks add the same args[0] PowerAdded bonus and show the skill
 * text, and each has a preview twin. The plain ISum methods are empty, so a sum adds nothing
 * except through the numbered callbacks.
 */
using UnityEngine;

/// <summary>
/// 贯通炮：贯炮：吸收自身和右侧一位相邻炮灰时，如果以及被吸收左侧炮灰为3，则力量+XX
/// </summary>
public class Skill_SumTriCannon : ShipUnitSkill, ISumTri, ISum
{


    public void OnSum1()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));

        SkillTextFlow();
    }

    public void OnSum1Preview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }

    public void OnSum2()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));

        SkillTextFlow();
    }

    public void OnSum2Preview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }

    public void OnSum3()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));

        SkillTextFlow();
    }

    public void OnSum3Preview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }

    public void OnSum()
    {

    }

    public void OnSumPreview()
    {

    }
}
