/*
 * When the countdown ends, loads args[0] as PowerAdded onto this unit and shows the skill text.
 */
using UnityEngine;
/// <summary>
/// 瞬息炮：电刑：倒计时结束时，增加X力量（临时，可溢出生命池）
/// </summary>
public class Skill_SelfPowerUp : ShipUnitSkill, ICountDown
{
    void ICountDown.OnCountDown()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));

        SkillTextFlow();
    }
}
