/*
 * A click creates args[0] power, white while the unit is at level 1 and purple at any other level;
 * the preview creates the same through CreatePowerPreview.
 */
using UnityEngine;


public class Skill_FreePurple : ShipUnitSkill, IUse, IClick
{
    public void OnClick()
    {
        if (shipUnitController.unitData.lv == 1)
            CreatePower(args[0], PowerColor.White);
        else
            CreatePower(args[0], PowerColor.Purple);
        SkillTextFlow();
    }

    public void OnClickPreview()
    {
        if (shipUnitController.unitData.lv == 1)
            CreatePowerPreview(args[0], PowerColor.White);
        else
            CreatePowerPreview(args[0], PowerColor.Purple);
    }
}
