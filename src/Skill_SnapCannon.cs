/*
 * When this cannon is destroyed, every cannon on the ship with the same unit id gains args[0]
 * added power. The range effect marks those same-id cannons other than itself. The preview handler
 * is empty, so previews show no gain.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
public class Skill_SnapCannon : ShipUnitSkill, IDestroyUnit, IRangeEffectUnit
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var VARIABLE in GetShipCannons())
        {
            if (VARIABLE != shipUnitController &&VARIABLE .unitData .id.Equals(shipUnitController .unitData .id ))
            {
                action(VARIABLE);
            }
        }
    }

    public void OnDestroyUnit(ShipUnitController target)
    {
        if (target == shipUnitController)
        {
            foreach (var VARIABLE in GetShipCannons())
            {
                if (VARIABLE.unitData.id.Equals(shipUnitController.unitData.id))
                {
                    VARIABLE.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
                }
            }
        }
    }
    public void OnDestroyUnitPreview(ShipUnitController target)
    {

    }
}
