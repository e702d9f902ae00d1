/*
 * On a sum, calls CreatePower with args[0] and shows the skill text; the preview twin uses
 * CreatePowerPreview.
 */
using UnityEngine;

/// <summary>
/// 废料炮：废材：吸收自身和右侧一位相邻炮灰时的12暂封炮灰并移除，再以12暂封炮灰从右侧生成炮灰
/// </summary>
public class Skill_SumCreateLowerCannon : ShipUnitSkill, ISum
{
    public void OnSum()
    {
        CreatePower(args[0]);
   

        SkillTextFlow();
        
    }

    public void OnSumPreview()
    {
        CreatePowerPreview(args[0]);
    }
}
