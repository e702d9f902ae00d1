/*
 * Loads args[0] of extra power into every cannon during the player's turn once the own ship has no
 * empty slot left. The flag is set by a destroyed unit that still had empty slots while every
 * other unit had none. It is also set by a finished load after which none of the slots captured
 * when the load began is empty. OnUpdater spends and clears the flags and drops the slot
 * snapshots, and preview hooks run the same path through checkPreview.
 */
using System;
using System.Collections.Generic;

public class TS_AllLoadedPowerUp : TreasureSkill, IRangeEffectUnit, IDestroyUnit, IUpdater, ILoadPower, IPowerLoadedAfterOver {

    private bool check;
    private bool checkPreview;
    /// <summary>
    /// Slot snapshot per load, keyed by its PowerData; the real and preview hooks share it.
    /// </summary>
    private Dictionary<PowerData, List<ShipUnitSlot>> checkDic = new(); 

    public void OnDestroyUnit(ShipUnitController target) {
        if (!IsSameFlag(target)) {
            return;
        }

        /// 每回合开始 会触发
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculatePre ||
            Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculateEnd ||
            Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate) {
            return;
        }

        /// 如果该终端没有空格子 则不触发
        if (target.GetEmptySlotNum() == 0) {
            return;
        }

        /// 检查目前是否有没有空格子的终端
        foreach (var item in GetShipUnits()) {
            if (item != target) {
                if (item.GetEmptySlotNum() != 0) {
                    return;
                }
            }
        }
        check = true;
    }
    
    public void OnDestroyUnitPreview(ShipUnitController target) {
        if (!IsSameFlag(target)) {
            return;
        }

        /// 如果该终端没有空格子 则不触发
        if (target.GetEmptySlotNumPreview() == 0) {
            return;
        }

        /// 检查目前是否有没有空格子的终端
        foreach (var item in GetShipUnits()) {
            if (item != target) {
                if (item.GetEmptySlotNumPreview() != 0) {
                    return;
                }
            }
        }
        checkPreview = true;
    }

    public void OnLoadPower(PowerData powerData) {
        if (!IsSameFlag(powerData.shipUnitController)) {
            return;
        }
        if (checkDic.ContainsKey(powerData)) {
            return;
        }
        // A repeated key is ignored, so the snapshot from the first load hook for that PowerData
        // is kept.
        checkDic.Add(powerData, CacheSlot());
    }

    /// <summary>
    /// Collects every slot of units that are neither destroyed nor destroying.
    /// </summary>
    private List<ShipUnitSlot> CacheSlot() {
        List<ShipUnitSlot> slots = new List<ShipUnitSlot>();
        foreach (var item in GetShipUnits()) {
            if (item.unitSlots.Count == 0) {
                continue;
            }
            if (item.destroyed || item.destroying) {
                continue;
            }
            foreach (var item1 in item.unitSlots) {
                slots.Add(item1);
            }
        }
        return slots;
    }
    public void OnLoadPowerPreview(PowerData powerData) {
        if (!IsSameFlag(powerData.shipUnitController)) {
            return;
        }
        if (checkDic.ContainsKey(powerData)) {
            return;
        }
        checkDic.Add(powerData, CacheSlot());
    }

    public void OnPowerLoadedAfterOver(PowerData powerData) {
        if (!IsSameFlag(powerData.shipUnitController)) {
            return;
        }

        // Without a snapshot from a load hook, this load cannot set the flag.
        if (!checkDic.ContainsKey(powerData)) {
            return;
        }
        // Slots of units destroyed since the snapshot are skipped, and one empty remaining slot
        // ends the check.
        foreach (var item in checkDic[powerData]) {
            if (item.shipUnitController.destroyed || item.shipUnitController.destroying) {
                continue;
            }
            /// 槽位存在有空
            if (item.powerData == null) {
                return;
            }
        }
        check = true;
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData) {
        if (!IsSameFlag(powerData.shipUnitController)) {
            return;
        }
        if (!checkDic.ContainsKey(powerData)) {
            return;
        }
        foreach (var item in checkDic[powerData]) {
            if (item.shipUnitController.destroyed || item.shipUnitController.destroying) {
                continue;
            }
            // Units queued for removal are ignored too, and a slot counts as filled when it holds
            // real or preview power.
            if (shipController.shipUnitControllersRemove.Contains(item.shipUnitController)) {
                continue;
            }
            /// 槽位存在有空
            if (item.powerData == null && item.powerDataPreview == null) {
                return;
            }
        }
        checkPreview = true;
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action) {
        foreach (var item in GetShipUnits()) {
            action.Invoke(item);
        }
    }

    public void OnUpdater() {
        // Snapshots are dropped every update, so an after-load hook finds one only if its load
        // hook ran since the last update.
        if (checkDic.Count > 0) {
            foreach (var item in checkDic.Values) {
                item.Clear();
            }
            checkDic.Clear();
        }
        

        // Outside the three player-turn statuses both flags are discarded unused, so triggers
        // raised then never carry into a player turn.
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn && 
            Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurnEnd && 
            Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurnPre) {
            check = false;
            checkPreview = false;
            return;
        }

        // The preview flag is used only while previewing; otherwise a pending real flag makes real
        // loads, and both flags are reset whichever branch ran.
        if (checkPreview && Singleton<PreviewManager>.Instance().isPreviewing) {
            foreach (var item in GetShipCannons()) {
                item.LoadPowerPreview( new PowerData(PowerDataType.PowerExtra, args[0]));
            }
            BlinkPreview();
        } else if (check) {
            foreach (var item in GetShipCannons()) {
                item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
            Blink();
        }
        check = false;
        checkPreview = false;
    }
}
