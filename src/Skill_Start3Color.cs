/*
 * At battle start, creates a power of args[0] that carries purple, blue and white together.
 */
using UnityEngine;

public class Skill_Start3Color : ShipUnitSkill, IBattleStart
{
    public void OnBattleStart()
    {
        CreatePower(args[0], new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White));
        SkillTextFlow();
    }
}
