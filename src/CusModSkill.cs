/*
 * Applies custom-mode options from a CusMod to the player ship through event listeners. Init
 * stores the options and ship data and subscribes to processInitedPre; OnInitController stores the
 * battle controller, reloads the ship data and subscribes to the turn-end and battle-end events.
 * Init must run before any handler fires, since every handler reads cusMod. ClearListener
 * unsubscribes all three handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using Lean.Localization;

[System.Serializable]
public class CusModSkill : BattleSkill
{
    private CusMod cusMod;
    public virtual void Init(CusMod cusMod, ShipData shipData)
    {
        this.cusMod = cusMod;
        this.shipData = shipData;
        InitNormalSkill();
    }

    public virtual void OnInitController(ShipController shipController)
    {
        this.shipController = shipController;
        // Replaces the ship data given to Init with the manager's current player ship, so the
        // battle handlers act on that ship.
        shipData = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        InitBattleSkill();
    }

    public override void InitNormalSkill()
    {
        Singleton<EventCenter>.Instance().AddEventListener(EventName.processInitedPre, ProcessInitedPre);
    }

    public override void RemoveNormalSkill()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.processInitedPre, ProcessInitedPre);
    }



    public void ClearListener()
    {
        RemoveNormalSkill();
        RemoveBattleListener();
    }

    public override void InitBattleSkill()
    {
        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculateEnd, TurnCaculateEnd);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleEnd, BattleEnd);
    }

    public void RemoveBattleListener()
    {
        RemoveBattleSkill();
    }

    protected override void RemoveBattleSkill()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculateEnd, TurnCaculateEnd);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleEnd, BattleEnd);
    }

    //====================普通事件注入===================

    /// <summary>
    /// 在处理stage初始化前
    /// 永久
    /// </summary>
    private void ProcessInitedPre()
    {
        if (cusMod.initOneHP)
        {
            // The argument is 1 minus the current maximum, for example -29 when the maximum is 30.
            shipData.SetMaxHP_Normal(1- shipData.maxHP);
            Singleton<ItemManager>.Instance().AddTreasure(3035);
        }

        // Copies the energy settings into the global values before the stage is set up.
        Define.defineValue.powerInitNum = cusMod.energyTurnFirst;
        Define.defineValue.powerNumEveryTurn = cusMod.energyTurn;

        if (cusMod.initCreditCard)
        {
            Singleton<WantedManager>.Instance().wantedProcess.eventPool.Remove(1790);
            Singleton<ItemManager>.Instance().AddTreasure(4013);
        }
    }

    //==================战斗事件注入=======================

    /// <summary>
    /// 在回合结束时，伤害的最后一个阶段
    /// 永久
    /// </summary>
    private void TurnCaculateEnd()
    {
        if (cusMod.hitSelfEveryTurn)        {
            // The ship is both the source and the target of a 1-damage hit at every turn end.
            DamageMaker damageMaker = new DamageMaker(shipController, shipController, 1, null);
            damageMaker.Damage(true);
        }
    }

    /// <summary>
    /// 在战斗阶段结束
    /// 永久
    /// </summary>
    private void BattleEnd()
    {
        if (cusMod.repair)        {
            // Refills HP and move to their maximums at every battle end.
            shipData.SetHP_Normal(shipData.maxHP);
            shipData.SetMove_Normal(shipData.maxMove);
        }
    }
}
