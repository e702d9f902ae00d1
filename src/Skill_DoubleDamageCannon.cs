/*
 * Counts the Grip buffs on opposite-ship units in the line this unit faces. At the end of turn
 * calculation it loads args[0] added power for each gripped unit. The same line scan picks the
 * units that the range display highlights.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class Skill_DoubleDamageCannon : ShipUnitSkill, ITurnCaculateEnd, IRangeEffectUnit
{
    private List<Buff_Grip> list = new List<Buff_Grip>();

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        // Range highlighting only applies during a battle.
        if (!BattleManager.Instance().inBattle)
        {
            return;
        }

        foreach (ShipUnitController unit in GetOppositeShipUnitsByLine(OppositeShipY()))
        {
            Buff_Grip buffGrip = unit.GetBuff<Buff_Grip>();
            if (buffGrip != null)
            {
                action(unit);
            }
        }
    }

    public void OnTurnCaculateEnd()
    {
        // The list is cleared before counting and again after use, so no buff from an earlier turn
        // is counted.
        list.Clear();
        foreach (ShipUnitController unit in GetOppositeShipUnitsByLine(OppositeShipY()))
        {
            Buff_Grip buffGrip = unit.GetBuff<Buff_Grip>();
            if (buffGrip != null)
            {
                list.Add(buffGrip);
            }
        }

        if (list.Count == 0)
        {
            return;
        }

        // Example: three gripped units with args[0] of 2 give 6 added power.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, list.Count * args[0]));
        SkillTextFlow();
        list.Clear();
    }
}
