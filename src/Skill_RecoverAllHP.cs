/*
 * At the start of each player turn, sets the ship's HP to max and shows skill text; the yell plays
 * only when HP was below max.
 */
using System;
using DG.Tweening;

public class Skill_RecoverAllHP : ShipUnitSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if (shipData.currentHP < shipData.maxHP)
        {
            try
            {
                Yell(new string[] { "CustomYell/504_1", "CustomYell/504_2" });
            }
            catch (Exception)
            {
                throw;
            }
        }
        shipData.SetHP_Battle(shipData.maxHP);
        SkillTextFlow();
    }
}
