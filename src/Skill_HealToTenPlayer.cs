/*
 * Before the player turn, passes SetHP_Battle the gap to the next multiple of ten.
 */
using UnityEngine;

public class Skill_HealToTenPlayer : ShipUnitSkill, IPlayerTurnPreAfter
{
    public void OnPlayerTurnPreAfter()
    {
        int num = shipData.currentHP % 10;
        int num2 = shipData.currentHP / 10;
        int num3 = shipData.maxHP / 10;
        // For 37 of 50 HP, the remainder is 7 and the tens are 3 < 5, so 3 is passed. For 47 of
        // 50, the tens are equal and nothing happens.
        if (num > 0 && num3 > num2)
        {
            shipData.SetHP_Battle(10 - num);
            SkillTextFlow();
        }
    }
}
