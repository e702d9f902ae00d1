/*
 * At battle start, loads args[0] as PowerAdded into each ship cannon whose unit id IsInitCannon
 * accepts. OnRangeEffectUnit yields exactly that filtered cannon set.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Utils;

public class Skill_PowerBaseCannon : ShipUnitSkill , IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        OnRangeEffectUnit(cannon=>
        {
            cannon.LoadPower(new PowerData(PowerDataType.PowerAdded,args[0]));
        });
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannons())
        {
            if(IsInitCannon(unit.unitData.id))
            {
                action(unit);
            }
        }
    }
}
