/*
 * When the sum trigger runs, creates two purple powers, one of args[0] and one of args[1], with
 * matching previews.
 */
using UnityEngine;

public class Skill_SumLoop : ShipUnitSkill, ISum
{
    public void OnSum()
    {
        CreatePower(args[0], PowerColor.Purple, true, false);
        CreatePower(args[1], PowerColor.Purple, true, false);
        SkillTextFlow();
    }

    public void OnSumPreview()
    {
        CreatePowerPreview(args[0], PowerColor.Purple);
        CreatePowerPreview(args[1], PowerColor.Purple);
    }
}
