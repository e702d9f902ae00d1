/*
 * Adds up the damage dealt to this ship from battle results on this unit's line. At the start of
 * the player turn it loads that total as extra power, shows it on the Text label and resets it to
 * 0.
 */
using TMPro;
using UnityEngine;
/// <summary>
/// 噬能炮：汲能：我方回合开始时,额外加入相当于造成伤害数的力量
//  每次受击害累积至该技能计数器-我方回合开始时该技能移除计数器
/// </summary>


public class Skill_StrikeBackPlayer : ShipUnitSkill, IPlayerTurnPre, ITurnCaculate_Damaged
{

    [CopyThis]
    private int damage = 0;

    private TextMeshPro text;

    public override void InitControllerAfter()
    {
        text = this.FindModPartComponentByName<TextMeshPro>("Text");

        if (text != null)
        {
            text.text = damage.ToString();
        }
    }

    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        if (damageMaker.battleResultInfo != null && damageMaker.target == shipController && IsBattleInfoLine(damageMaker.battleResultInfo))
        {
            this.damage += damage;
            SkillTextFlow();
        }
    }

    public void OnPlayerTurnPre()
    {
        // A zero total still performs a load, of 0 power.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, damage));
        
        if(text != null)
        {
            text.text = damage.ToString();
        }

        damage = 0;
    }
}
