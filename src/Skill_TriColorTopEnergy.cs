/*
 * When the tri-color trigger runs, creates two blue powers of 7 and 2, with matching previews.
 */
using UnityEngine;

public class Skill_TriColorTopEnergy : ShipUnitSkill, ITriColor
{
    public void OnTriColor()
    {
        CreatePower(7, PowerColor.Blue, true, false);
        CreatePower(2, PowerColor.Blue, true, false);
        SkillTextFlow();
    }

    public void OnTriColorPreview()
    {
        CreatePowerPreview(7, PowerColor.Blue);
        CreatePowerPreview(2, PowerColor.Blue);
    }
}
