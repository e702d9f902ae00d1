/*
 * Battle choice that adds args[0] to the enemy's break system. Check refuses it during a break
 * turn, and also while a static slot already holds an active instance.
 */
using Tool.Database;
using UnityEngine;

public class BCO_AddBreak : BattleChoiceOption
{
    static BCO_AddBreak sign;
    public override bool Check()
    {
        if ((enemy as EnemyShipController).breakSystem.breakTurn)
            return false;
        if (sign != null)
            return false;
        return true;
    }

    public override void Do()
    {
        (enemy as EnemyShipController).breakSystem.BreakAdd(args[0]);
        AddListener();
    }

    public override void AddListener()
    {
        base.AddListener();
        // Holding the slot makes every later Check fail until OnBattleClear empties it.
        sign = this;
    }
    public override void OnBattleClear()
    {
        base.OnBattleClear();
        sign = null;
    }
}
