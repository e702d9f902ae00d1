/*
 * At battle start, gives args[0] added power to every ship cannon whose unit id equals this unit's
 * id. The range query highlights the same set of cannons.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Skill_Collector : ShipUnitSkill,IBattleStart,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (ShipUnitController item in GetShipCannons())
        {
            if (item.unitData.id == shipUnitController.unitData.id)
            {
                item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            }
        }
        // The skill text is shown even when no cannon matches.
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetShipCannons())
        {
            if (item.unitData.id == shipUnitController.unitData.id)
            {
                action(item);
            }
        }
    }
}
