/*
 * At the end of each turn's calculation, changes the rare of every slot on every opposing unit: +1
 * if the slot holds power data or any empty data, -1 otherwise. During battle, the range effect
 * covers the opposing units that have slots.
 */
using System;
using UnityEngine;

public class Skill_RevertSlot : ShipUnitSkill, IRangeEffectUnit,ITurnCaculateEnd
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        if (!Singleton<BattleManager>.Instance().inBattle)
            return;
        foreach (var shipUnit in GetOppositeShipUnits())
        {
            if (shipUnit.unitSlots.Count > 0)
                action.Invoke(shipUnit);
        }
    }

    public void OnTurnCaculateEnd()
    {
        foreach (var shipUnitController in GetOppositeShipUnits())
        {
            if (shipUnitController.unitSlots.Count > 0)
            {
                foreach (var unitSlot in shipUnitController.unitSlots)
                {
                    if (unitSlot.powerData != null || unitSlot.emptyDatas.Count > 0)
                    {
                        // Example: a filled slot at rare 2 becomes 3, and an empty one at rare 2
                        // becomes 1; any bounds are left to SetRare.
                        unitSlot.SetRare(unitSlot.rare + 1);
                    }
                    else
                    {
                        unitSlot.SetRare(unitSlot.rare - 1);
                    }
                }
            }
        }
        SkillTextFlow();
    }
}
