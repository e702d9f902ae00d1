/*
 * At battle start, creates args[0] power: blue at level 1 and purple at any other level.
 */
using UnityEngine;

public class Skill_StartCreatPower : ShipUnitSkill, IBattleStart
{
    public void OnBattleStart()
    {
        CreatePower(args[0], shipUnitController.unitData.lv == 1 ? PowerColor.Blue : PowerColor.Purple);
        SkillTextFlow();
    }
}
