/*
 * At battle end it records whether the ship's currentMove is 0, and after battle end it grants one
 * normal move if so. The battleEndAfter listener is tied to the battle skill's lifetime.
 * OnBattleEnd must run before OnBattleEndAfter for trigger to reflect the current battle.
 */
using UnityEngine;
using Tool.Database;


public class TS_NoMoveAddMove : TreasureSkill, IBattleEnd, IBattleEndAfter
{
    bool trigger = false;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleEndAfter, OnBattleEndAfter);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleEndAfter, OnBattleEndAfter);
    }

    public void OnBattleEnd()
    {
        trigger = false;
        if (shipData.currentMove == 0)
        {
            trigger = true;
        }
    }

    public void OnBattleEndAfter()
    {
        if (trigger)
        {
            shipData.SetMove_Normal(1);
            Blink();
        }
    }
}
