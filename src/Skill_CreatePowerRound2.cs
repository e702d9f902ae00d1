/*
 * Only on the player turn of round two, creates a power of the color args[0] with the fixed
 * arguments shown.
 */
using UnityEngine;
public class Skill_CreatePowerRound2 : ShipUnitSkill, IPlayerTurn
{
    public void OnPlayerTurn()
    {
        if (IsBattleRoundEqualTo(2))
        {
            CreatePower(9, (PowerColor)args[0], true,false);
            SkillTextFlow();
        }
    }
}
