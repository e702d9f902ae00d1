/*
 * When the unit's load fills, creates a purple power of args[0], with a matching preview.
 */
using UnityEngine;

public class Skill_StableCore : ShipUnitSkill, ILoadFull
{
    public void OnLoadFull()
    {
        CreatePower(args[0], PowerColor.Purple, true, false);
        SkillTextFlow();
    }

    public void OnLoadFullPreview()
    {
        CreatePowerPreview(args[0], PowerColor.Purple);
    }
}
