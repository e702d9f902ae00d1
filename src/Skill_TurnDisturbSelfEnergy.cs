/*
 * Lets its unit disturb itself on click, and creates power whenever its own unit is disturbed; the
 * preview form does both steps but shows no skill text.
 */
using UnityEngine;
public class Skill_TurnDisturbSelfEnergy : ShipUnitSkill,ITimes,IClick,IDisturbUnit {
    public void OnClick()
    {
        SetDisturb(shipUnitController);
    }
    public void OnClickPreview()
    {
        SetDisturbPreview(shipUnitController);
    }
    public void OnDisturbUnit(ShipUnitController target)
    {
        // Disturbance of any other unit is ignored.
        if (target != shipUnitController)
        {
            return;
        }
        CreatePower();
        SkillTextFlow();
    }
    public void OnDisturbUnitPreview(ShipUnitController target)
    {
        if (target != shipUnitController)
        {
            return;
        }
        CreatePowerPreview();
    }
}
