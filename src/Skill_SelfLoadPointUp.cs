/*
 * Adds args[0] to the power field of each load aimed at this unit, so a load of 2 with args[0] at
 * 3 reads 5 afterwards.
 */
using UnityEngine;

/// <summary>
/// 子母炮：乘龙　增加该炮的X点子炮数值（可溢出生命池）
/// </summary>
public class Skill_SelfLoadPointUp : ShipUnitSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {

        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
    
        powerData.power += args[0];

        SkillTextFlow();

    }

    public void OnLoadPowerPreview(PowerData powerData)
    {

        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        powerData.power += args[0];
    }
}
