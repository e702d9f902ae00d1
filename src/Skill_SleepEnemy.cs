/*
 * After player-turn-pre, picks one opposite unit at random and adds args[0] to the count of its
 * Buff_Sleep. Active opposite devices that have slots come first. Active opposite cannons are
 * considered only when no device qualifies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using static ResourcesManager;
using static UIManager;
using UnityEngine.Rendering;
using UnityEngine.VFX;
using static PowerData;
using static PowerManager;
using Utils;
using static BattleManager;
using static Utils.UtilsClass;

public class Skill_SleepEnemy : ShipUnitSkill, IPlayerTurnPreAfter,IRangeEffectUnit
{
    public void OnPlayerTurnPreAfter()
    {
        List<ShipUnitController> canList = new List<ShipUnitController>();

        foreach (var unit in OppositeShipDevices())
        {
            if (unit.shipUnitActive && unit.unitSlots.Count > 0)
            {
                canList.Add(unit);
            }
        }

        // Returning here keeps cannons out of the pool whenever a device qualifies: a single
        // eligible device is chosen even if five cannons are active.
        if (canList.Count > 0)
        {
            RandomSleep(canList);
            return;
        }

        foreach (var unit in OppositeShipCannons())
        {
            if (unit.shipUnitActive)
            {
                canList.Add(unit);
            }
        }

        if (canList.Count > 0)
        {
            RandomSleep(canList);
        }
    }

    private void RandomSleep(List<ShipUnitController> shipUnits)
    {
        var unit = shipUnits.GetRandom("key_" + GetType().Name);
        var buff = unit.AddBuff<Buff_Sleep>();

        // The amount is added to the buff's count rather than set, so repeated picks of one unit
        // stack.
        buff.count.Value += args[0];
        SkillTextFlowSpecial();

    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        // Outside battle the range is empty. In battle it lists every opposite unit, which is
        // wider than the set that can be picked.
        if (!Singleton<BattleManager>.Instance().inBattle)
        {
            return;
        }

        foreach (var unit in GetOppositeShipUnits())
        {
            action.Invoke(unit);
        }

    }
}
