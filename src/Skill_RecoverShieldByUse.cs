/*
 * On the playerTurnPre event of battle round 2, raises the player's battle max shield by args[0],
 * adds that amount to num, and sets the current shield to the ship's maxShield. OnBattleClear
 * undoes the raise by passing -num to SetMaxShield_Battle and then zeroes num. With
 * battleClearSelfRemoveListener set, the playerTurnPre listener is removed by
 * SelfRemoveListenerBeforeBattleClear.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Utils;
using UnityEngine.EventSystems;
using TMPro;

public class Skill_RecoverShieldByUse : ShipUnitSkill, IPlayerTurnPre , IBattleClear
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        num.Value = 0;

        battleClearSelfRemoveListener = true;
    }

    public void OnBattleClear()
    {
        if(num.Value>0)
        {
            (shipController.shipData as PlayerShipData).SetMaxShield_Battle(-num.Value);
            num.Value = 0;
        }
        NormalBattleDynamicRemoves();
    }

    protected override void SelfRemoveListenerBeforeBattleClear()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnPre , OnPlayerTurnPre);
    }

    public void OnPlayerTurnPre()
    {
        if(IsBattleRoundEqualTo(2))
        {
            num.Value+=args[0];
            (shipController.shipData as PlayerShipData).SetMaxShield_Battle(args[0]);
            shipData.SetCurrentShield_Battle(shipData.maxShield);
            SkillTextFlow();
        }
    }
}
