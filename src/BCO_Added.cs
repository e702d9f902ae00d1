/*
 * Battle choice that loads an added-power value of args[0] into each enemy cannon, and reports
 * those same cannons as its range for effect previews.
 */
using Tool.Database;
using UnityEngine;
using Lean.Localization;

public class BCO_Added : BattleChoiceOption,IRangeEffectUnit
{
    public override void Do()
    {
        foreach (var item in GetEnemyShipCannons())
        {
            item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetEnemyShipCannons())
        {
            action(item);
        }
    }
}
