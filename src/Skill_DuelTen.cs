/*
 * Before each player turn, this calls CreatePower ten times and then shows the special skill text.
 */
using UnityEngine;

public class Skill_DuelTen : ShipUnitSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        for (int i = 0; i < 10; i++)
        {
            this.CreatePower();
        }
        this.SkillTextFlowSpecial();

    }
}
