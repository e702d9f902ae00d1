/*
 * Stores damage the own ship takes in results passing IsBattleInfoLine. At the next player-turn
 * pre phase, that stored damage is loaded as extra power, shown on the text, and reset.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
public class Skill_StrikeBack : ShipUnitSkill, IPlayerTurnPre, ITurnCaculate_Damaged
{
    [CopyThis]
    int damage;

    TextMeshPro text;

    public override void InitControllerAfter()
    {
        text = this.FindModPartComponentByName<TextMeshPro>("Text");
        if (text != null)
            text.text = damage.ToString();
    }


    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        if (damageMaker.battleResultInfo != null)
        {
            if (damageMaker.target == shipController)
            {
                if (IsBattleInfoLine(damageMaker.battleResultInfo))
                {
                    this.damage += damage;
                    SkillTextFlow();
                }
            }
        }
    }

    public void OnPlayerTurnPre()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, damage));
        // The text shows the amount just loaded before the reset. For example, 5 stored damage
        // loads 5, shows "5" and leaves 0.
        if (text != null)
            text.text = damage.ToString();
        damage = 0;

    }
}
