/*
 * On each playerTurnPre, passes args[0] to the enemy ship's breakSystem.BreakCount when it is
 * positive. A value of zero or below does nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using Tool.Database;
using Utils;

public class Skill_RemoveBreak : ShipUnitSkill , IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if(args[0]>0)
        {
            Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(args[0]);
            SkillTextFlow();
        }
    }
}
