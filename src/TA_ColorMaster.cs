/*
 * At pre-init, removes every power color weight that contains blue or purple from the player ship,
 * and falls back to a single white weight if none remain. It also drops event 2600 and treasure
 * 2301 from the pools. Each turn it adds color slots 3, 2 and 1 for the battle. A global value of
 * 1 for this talent moves that step from the end of turn calculation to the start of the player
 * turn.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;

public class TA_ColorMaster : TalentSkill, IProcessInitedPre, ITurnCaculateEnd, IPlayerTurnPre
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        EventCenter.Instance().AddEventListener(EventName.processInitedPre, OnProcessInitedPre);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        EventCenter.Instance().RemoveEventListener(EventName.processInitedPre, OnProcessInitedPre);
    }

    public void OnTurnCaculateEnd()
    {
        // OnPlayerTurnPre checks the same global value, so exactly one of the two hooks triggers
        // each turn.
        if (GetTalentGlobalValue(talent.id) == 1) return;
        Trigger();
    }

    private void Trigger()
    {
        shipData.AddColorSlotList_Battle(3);
        shipData.AddColorSlotList_Battle(2);
        shipData.AddColorSlotList_Battle(1);
        Blink();
    }

    public void OnProcessInitedPre()
    {
        // Matches are collected first and removed afterwards, so the weight list is not changed
        // while it is enumerated.
        var list = new List<PowerColorWeight>();
        foreach (var item in ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights)
            if (item.powerColors.HasColor(PowerColor.Blue) || item.powerColors.HasColor(PowerColor.Purple))
                if (!list.Contains(item))
                    list.Add(item);
        foreach (var item in list) ShipDatasManager.Instance().currentPlayerShipData.RemovePowerColorWeight(item);
        // Guarantees at least one weight remains.
        if (ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights.Count == 0)
            ShipDatasManager.Instance().currentPlayerShipData.AddPowerColorWeight(PowerColor.White);

        WantedManager.Instance().wantedProcess.eventPool.Remove(2600);
        WantedManager.Instance()
            .wantedProcess.RemoveTreasurePool(DataTreasureManager.Instance().GetDataByID(2301));
    }

    public void OnPlayerTurnPre()
    {
        if (GetTalentGlobalValue(talent.id) == 1) Trigger();
    }
}
