/*
 * Loads args[0] extra power into every enemy cannon from GetEnemyShipCannons. OnRangeEffectUnit
 * highlights those same cannons.
 */
using Lean.Localization;
using UnityEngine;
using Utils;

public class BCO_Order : BattleChoiceOption, IRangeEffectUnit
{
    public override void Do()
    {
        foreach (ShipUnitController item in GetEnemyShipCannons())
        {
            item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetEnemyShipCannons())
        {
            action(item);
        }
    }
}
