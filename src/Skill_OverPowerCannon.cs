/*
 * Adds args[0] as extra power to this unit's own cell after power is loaded there, but only when
 * the battle result for the unit's row favours the unit's side. The live method applies the power
 * and shows the skill text, and its preview twin runs the same test through LoadPowerPreview
 * without the text. Both look up the result by the unit's y coordinate through BattleManager, so a
 * row with no result adds nothing.
 */
using UnityEngine;
/// <summary>
/// 爆点炮：若该回合战斗数值你方大于敌方，则：所在格子额外附加X能量
/// </summary>


public class Skill_OverPowerCannon : ShipUnitSkill, IPowerLoadedAfter
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        // Ignores loads aimed at other units.
        if (shipUnitController == powerData.shipUnitController)
        {
            var battleResultInfo = Singleton<BattleManager>.Instance().GetBattleResultInfosByPlayerShipY(shipUnitController.coor.y);

            if (battleResultInfo != null)
            {
                // Each side needs its own total to be strictly greater, so equal totals add
                // nothing for either side: totals of 5 and 5 skip both branches.
                if (isPlayer && battleResultInfo.playerTotal > battleResultInfo.enemyTotal)
                {
                    shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
                    SkillTextFlow();
                }
                else if (isPlayer == false && battleResultInfo.playerTotal < battleResultInfo.enemyTotal)
                {
                    shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
                    SkillTextFlow();
                }
            }
        }


    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (shipUnitController == powerData.shipUnitController)
        {
            var battleResultInfo = Singleton<BattleManager>.Instance().GetBattleResultInfosByPlayerShipY(shipUnitController.coor.y);

            if (battleResultInfo != null)
            {
                if (isPlayer && battleResultInfo.playerTotal > battleResultInfo.enemyTotal)
                {
                    shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));

                }
                else if (isPlayer == false && battleResultInfo.playerTotal < battleResultInfo.enemyTotal)
                {
                    shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
                }
            }
        }
    }
}
