/*
 * On a win, loads args[0] onto this unit as PowerAdded rather than PowerExtra and shows the skill
 * text.
 */
using UnityEngine;

/// <summary>
/// 胜者炮：胜利时，该格子额外附加X能量（带入下回合）
/// </summary>
public class Skill_PowerUpByWin : ShipUnitSkill, IWin
{
    public void OnWin(DamageMaker damageMaker)
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));


        SkillTextFlow();
    }
}
