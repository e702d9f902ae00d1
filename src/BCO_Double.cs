/*
 * Option that gives Buff_PowerRate to one random player cannon and one random enemy cannon, and is
 * refused during an enemy break turn. Only cannons without that buff qualify. On the enemy side,
 * they must also be on the centre row or the rows directly above and below it. The range query
 * reports every qualifying cannon rather than the two picked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

/// <summary>
/// 敌方和我方各随机一个炮台增幅
/// </summary>
public class BCO_Double : BattleChoiceOption, IRangeEffectUnit
{
    public override bool Check()
    {
        //裂甲回合不触发
        if ((enemy as EnemyShipController).breakSystem.breakTurn)
            return false;
        return true;
    }

    public override void Do()
    {
        List<ShipUnitController> playerTargets = new List<ShipUnitController>();
        foreach (var item in GetPlayerShipCannons())
        {
            if (item.GetBuff<Buff_PowerRate>() == null)
                playerTargets.Add(item);
        }
        int enemyCenter = enemy.shipData.shipCenter.y;
        List<ShipUnitController> enemyTargets = new List<ShipUnitController>();
        foreach (var item in GetEnemyShipCannons())
        {
            // With centre y 2, enemy rows 1, 2 and 3 qualify.
            if (item.GetBuff<Buff_PowerRate>() == null && (item.coor.y == enemyCenter || item.coor.y == enemyCenter + 1 || item.coor.y == enemyCenter - 1))
                enemyTargets.Add(item);
        }

        // Both draws use the same class-name key. Each side is buffed only when its pick is not
        // null, so one side can be buffed while the other is skipped.
        ShipUnitController playerTarget = playerTargets.GetRandom("key_" + GetType().Name);
        ShipUnitController enemyTarget = enemyTargets.GetRandom("key_" + GetType().Name);

        if(playerTarget!=null)
            playerTarget.AddBuff<Buff_PowerRate>().AddSourcePublic();
        if (enemyTarget != null)
            enemyTarget.AddBuff<Buff_PowerRate>().AddSourcePublic();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetPlayerShipCannons())
        {
            if (item.GetBuff<Buff_PowerRate>() == null)
                action.Invoke(item);
        }
        int enemyCenter = enemy.shipData.shipCenter.y;
        foreach (var item in GetEnemyShipCannons())
        {
            if (item.GetBuff<Buff_PowerRate>() == null && (item.coor.y == enemyCenter || item.coor.y == enemyCenter + 1 || item.coor.y == enemyCenter - 1))
                action.Invoke(item);
        }
    }
}
